/*
 * Team ranking scene paired with EventBPTeamRankingRewardScene through its generic base. It
 * overrides only its header and navigation: a localized title, a navi bar with a back button, and
 * returning to the previous scene on back.
 */
using Beltelio;
using static Obtero.Const;
using Obtero.Service;
using Obtero.Util;
using Obtero.Models.Data;
using UnityEngine;

public class EventBPTeamRankingScene : EventTeamRankingSceneBase<EventBPTeamRankingRewardScene>
{
	// ***********************Header*********************//
	public override CommonScene.HeaderType GetHeaderType ()
	{
		return CommonScene.HeaderType.Title;
	}
	public override string GetHeader ()
	{
		return Localization.instance.Get("header_event_team_ranking");
	}

	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	public override void OnGlobalNaviBack()
	{
		SceneManager.Instance.BackScene();
	}
}
