/*
 * Team event ranking scene that only supplies the header, navigation style and back behaviour,
 * leaving the list to its generic base, which is parameterised with the team reward scene. A
 * serializable pair links a number display to a point type and ignores SetNumber when no display
 * is assigned.
 */
using System;
using UnityEngine;
using Beltelio;
using Obtero.Common;
using Obtero.Service;
using static Obtero.Const;
using Obtero.Models.Data;

public class EventTeamRankingScene : EventTeamRankingSceneBase<EventTeamRankingRewardScene>
{
	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}

	public override string GetHeader()
	{
		return Localization.instance.Get("header_event_team_ranking");
	}

	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	public override void OnGlobalNaviBack()
	{
		SceneManager.instance.BackScene();
	}
}

/// <summary>
/// チーム対抗戦用ポイント項目設定
/// </summary>
[System.Serializable]
public class EventTeamRankingCategoryPointSet
{
	public NumberImage currentPoint;
	public EventPointType pointType = EventPointType.BP;

	public void SetNumber(long value)
	{
		if (currentPoint != null)
		{
			currentPoint.SetNumber(value);
		}
	}
}
