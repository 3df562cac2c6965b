/*
 * Gives each sound id a pitch range and step: GaugeUp runs from 1 to 5 in steps of 0.04, and every
 * other id gets 1 for all three values.
 */
using UnityEngine;

public static class SeIdExt
{
	public static float GetMinPitch(this SeId self)
	{
		return 1f;
	}
	
	public static float GetMaxPitch(this SeId self)
	{
		switch (self) {
			case SeId.GaugeUp:
				return 5f;
		}
		return 1f;
	}
	
	public static float GetUpPitch(this SeId self)
	{
		switch (self) {
			case SeId.GaugeUp:
				return 0.04f;
		}
		return 1f;
	}
}
