/// <summary>
/// 点数チーム別順位報酬画面
/// </summary>
public class EventKnockDownPointTeamRankingRewardScene : EventTeamRankingRewardSceneBase<EventKnockDownTeamRankingScene>
{
	/// <summary>
	/// Supplies the localized title; the generic base provides the rest.
	/// </summary>
	public override string GetHeader()
	{
		return Localization.instance.Get("header_event_ranking_reward_team_knock_down_point");
	}
}
