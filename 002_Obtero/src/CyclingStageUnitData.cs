/*
 * Asset holding one stage unit's hearts, platforms and things as saved by CyclingStageEditor, plus
 * a length defaulting to STAGE_UNIT_DEFAULT_LENGTH.
 */
using UnityEngine;
using System.Collections.Generic;

public class CyclingStageUnitData : ScriptableObject
{
	public const int STAGE_UNIT_DEFAULT_LENGTH = 2184;

	public List<CyclingStageHeartData> heartList = new List<CyclingStageHeartData>();
	public List<CyclingPlatformData> platformList = new List<CyclingPlatformData>();
	public List<CyclingThingData> thingList = new List<CyclingThingData>();
	public int length = STAGE_UNIT_DEFAULT_LENGTH;
}
