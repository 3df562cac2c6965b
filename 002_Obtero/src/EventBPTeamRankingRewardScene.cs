/*
 * Team ranking reward scene paired with EventBPTeamRankingScene through its generic base,
 * overriding only the header text.
 */
using Beltelio;
using static Obtero.Const;
using Obtero.Service;
using Obtero.Util;
using Obtero.Models.Data;
using UnityEngine;

public class EventBPTeamRankingRewardScene : EventTeamRankingRewardSceneBase<EventBPTeamRankingScene>
{
	public override string GetHeader ()
	{
		return Localization.instance.Get("header_event_ranking_reward_team");
	}
}
