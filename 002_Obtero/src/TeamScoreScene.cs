/*
 * Shows a team's newest season score row and its trophy titles, and opens the full history or the
 * trophy list for the same team. InitWithParam stores the team id. InitAsync always asks the
 * profile service for team scores, with no cache check. On success the first returned season fills
 * the single row, built with the team-score-scene flag set, and the trophies fill the titles
 * before completion is reported; a failure reports completion and then hands the error on.
 */
using UnityEngine;
using Obtero.Service;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using System.Collections.Generic;
using Beltelio;
using Obtero.Common;

public class TeamScoreScene : SceneRoot
{
	private System.Action _onComplete;
	private int _teamId;

//-----------------------------------------------------------------
// Initial
//-----------------------------------------------------------------
	public override BgmId bgmId {
		get {
			return BgmId.Common;
		}
	}

	[SerializeField]
	private TeamScoreListItem _newestTeamScore;

    [SerializeField]
    private PersonalScoreTitles _titles;

	public override void Awake ()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake ();
		// The scene file wired the history and trophy list taps.
		WireTaps("OnTapHistoryButton", "OnTapTeamTrophyListButton");
	}

//-----------------------------------------------------------------
// NAVIGATION BOTTOM
//-----------------------------------------------------------------
	public override CommonScene.HeaderType GetHeaderType ()
	{
		return CommonScene.HeaderType.Title;
	}
	
	public override string GetHeader ()
	{
		return Localization.instance.Get("header_team_score");
	}


//-----------------------------------------------------------------
// INITIAL
//-----------------------------------------------------------------
	public override void InitWithParam (object sceneParam)
	{
		base.InitWithParam (sceneParam);
		if (sceneParam is int)
		{
			// A non-int parameter leaves the earlier team id in place, and both buttons pass that
			// id on.
			_teamId = (int)sceneParam;
		}

	}

	public override void InitAsync (System.Action onComplete)
	{
		_onComplete = onComplete;
        var service = ProfileServiceGenerated.New ();
        service.TeamScore (_teamId, OnSuccessGetTeamScore, OnFailureGetTeamScore);
	}

	public override void Format ()
	{
		_onComplete = null;
		base.Format ();
	}

//-----------------------------------------------------------------
// UI
//-----------------------------------------------------------------
	
//-----------------------------------------------------------------
// MESSAGE (dispatchEvent receive)
//-----------------------------------------------------------------

//-----------------------------------------------------------------
// PRIVATE
//-----------------------------------------------------------------
	private void OnSuccessGetTeamScore (List<TeamSeasonScoreDetailData> teamScores, List<TeamTrophyLargeData> teamTrophies, int totalTeamTrophiesNum, BlockMinimumData blockData , LeagueMinimumData leagueData)
	{
		// Requires the reply to hold at least one season and uses its first entry as the newest;
		// the true flag selects the team-score-scene block-name format.
		TeamScoreListItem.TeamScoreListItemParam param = new TeamScoreListItem.TeamScoreListItemParam(teamScores[0], blockData, leagueData, true);
		// val points back to the parameter itself, as in the history list rows.
		param.val = param;
		_titles.SetData (teamTrophies , totalTeamTrophiesNum);
		_newestTeamScore.SetUp(param);
		base.InitAsync(_onComplete);
	}

	private void OnFailureGetTeamScore (Metadata metadata)
	{
		// Completion is reported before the error is handled, so scene start-up still finishes on
		// failure.
		base.InitAsync (_onComplete);
		SystemMessageManager.Instance.HandleError(metadata);
	}
	
//-----------------------------------------------------------------
// BUTTON
//-----------------------------------------------------------------
	public void OnTapHistoryButton()
	{
		// The team id becomes the history scene's int parameter, and that scene then reuses any
		// scores cached in the profile state.
		SceneManager.Instance.ChangeScene<TeamScoreHistoryScene> (_teamId, true);
	}

    private void OnTapTeamTrophyListButton()
    {
		// Passes the same team id to the trophy scene.
		SceneManager.Instance.ChangeScene<TeamTrophyScene>(_teamId, true);
    }

	//-----------------------------------------------------------------
	// EVENT
	//-----------------------------------------------------------------
	protected override CommonScene.NaviType GetNaviType ()
	{
		return CommonScene.NaviType.NaviWithBack;
	}
	
	public override CommonScene.NaviTab GetNaviTab ()
	{
		return CommonScene.NaviTab.Town;
	}
	
	public override void OnGlobalNaviBack ()
	{
		SceneManager.Instance.BackScene ();
	}
}
