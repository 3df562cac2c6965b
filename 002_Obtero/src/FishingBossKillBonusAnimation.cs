/*
 * Shows the boss kill bonus as a number image when Setup is given the value.
 */
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using SmoothMoves;
using UnityEngine;

public class FishingBossKillBonusAnimation : BaseScript
{
	[SerializeField]
	private NumberImage _bonusNumber;

	public void Setup(long bonusPoint)
	{
		this._bonusNumber.number = bonusPoint;
	}
}
