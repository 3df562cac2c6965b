/*
 * Team ranking reward scene, tied to EventTeamRankingScene through its generic base. It only
 * changes the localized header text.
 */
using Beltelio;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;
using Obtero.Util;
using UnityEngine;

public class EventTeamRankingRewardScene : EventTeamRankingRewardSceneBase<EventTeamRankingScene>
{

	public override string GetHeader()
	{
		return Localization.instance.Get("header_event_ranking_reward_team");
	}

}
