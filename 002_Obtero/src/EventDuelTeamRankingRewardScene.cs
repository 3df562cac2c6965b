/// <summary>
/// 決闘_チーム別順位報酬画面
/// </summary>
public class EventDuelTeamRankingRewardScene : EventTeamRankingRewardSceneBase<EventDuelTeamRankingScene>
{
	/// <summary>
	/// Supplies the localized title; the generic base provides everything else.
	/// </summary>
	public override string GetHeader()
	{
		return Localization.instance.Get("header_duel_team_ranking_reward");
	}
}
