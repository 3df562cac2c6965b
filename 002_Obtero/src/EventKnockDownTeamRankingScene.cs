/// <summary>
/// チーム別順位画面
/// </summary>
public class EventKnockDownTeamRankingScene : EventTeamRankingSceneBase<EventKnockDownPointTeamRankingRewardScene>
{
	#region SceneBase
	/// <summary>
	/// Title-style header whose text comes from GetHeader.
	/// </summary>
	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}

	public override string GetHeader()
	{
		return Localization.instance.Get("header_event_team_knock_down_point_ranking");
	}

	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	/// <summary>
	/// Back returns to the previous scene through the scene manager.
	/// </summary>
	public override void OnGlobalNaviBack()
	{
		Beltelio.Singleton<SceneManager>.Instance.BackScene();
	}
	#endregion
}
