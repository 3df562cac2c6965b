/*
 * Shows a team's season score history as a sliding list with one row per season. InitWithParam
 * stores the team id. InitAsync first looks for team scores cached in the profile state and asks
 * the profile service for them only when none are cached. Either path ends in a coroutine that
 * rebuilds the rows, waits one frame, starts a left slide and then reports completion through the
 * saved callback. A failed request still reports completion and then hands the error to the system
 * message manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Obtero.Service;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Beltelio;

public class TeamScoreHistoryScene : SceneRoot
{
	[SerializeField]
	private ListContainer _teamScoreListContainer;

	/// <summary>
	/// Set only when the scene parameter is an int, so any other parameter leaves the earlier
	/// value, or 0 on first use.
	/// </summary>
	private int _teamId;

	public override BgmId bgmId {
		get {
			return BgmId.Common;
		}
	}

	/// <summary>
	/// Saved by InitAsync and passed to base.InitAsync once the rows are built or the request
	/// fails; Format clears it.
	/// </summary>
	private System.Action _onComplete;
	/// <summary>
	/// Kept across loads and cleared at the start of each setup, so loading again replaces the rows
	/// instead of appending to them.
	/// </summary>
	private List<ListItemParam> _scoreHistoryList = new List<ListItemParam>();

	public override void Awake ()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake ();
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
		return Localization.instance.Get("header_team_score_history");
	}


//-----------------------------------------------------------------
// INITIAL
//-----------------------------------------------------------------
	public override void InitWithParam (object sceneParam)
	{
		base.InitWithParam (sceneParam);
		if (sceneParam is int)
		{
			_teamId = (int)sceneParam;
		}
	}

	public override void InitAsync (System.Action onComplete)
	{
		_onComplete = onComplete;
		var service = ProfileServiceGenerated.New ();
		ProfileState state = service.GetState();
		ProfileState.TeamScoreInfo scoreInfo = state.GetTargetTeamScore(_teamId);
		// Cached scores skip the network request entirely; the service call below runs only when
		// the state has nothing for this team.
		if(scoreInfo != null){
			SetUpScoreHistory(scoreInfo.scoreDatas, scoreInfo.blockData, scoreInfo.leagueData);
		} else {
			service.TeamScore (_teamId, OnSuccessGetTeamScore, OnFailureGetTeamScore);
		}
	}

	public override void Init ()
	{
		base.Init ();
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
	private void OnSuccessGetTeamScore (List<TeamSeasonScoreDetailData> teamScoreDatas, List<TeamTrophyLargeData> trophyDatas, int totalTeamTrophiesNum, BlockMinimumData blockData , LeagueMinimumData leaguData)
	{
		SetUpScoreHistory(teamScoreDatas, blockData, leaguData);
	}

	private void OnFailureGetTeamScore (Metadata metadata)
	{
		// Completion is reported before the error is handled, so scene start-up still finishes
		// when the request fails.
		base.InitAsync (_onComplete);
		SystemMessageManager.Instance.HandleError(metadata);
	}

	private void SetUpScoreHistory(List<TeamSeasonScoreDetailData> teamScores, BlockMinimumData blockData , LeagueMinimumData leagueData)
	{
		StartCoroutine (CoSetUpScoreHistory (teamScores, blockData , leagueData));
	}
	
	private IEnumerator CoSetUpScoreHistory(List<TeamSeasonScoreDetailData> teamScores, BlockMinimumData blockData , LeagueMinimumData leagueData){
		_scoreHistoryList.Clear ();

		foreach (TeamSeasonScoreDetailData ScoreDetail in teamScores)
		{
			// The false flag selects the history-list block-name format in
			// TeamScoreListItem.SetUp.
			TeamScoreListItem.TeamScoreListItemParam param = new TeamScoreListItem.TeamScoreListItemParam(ScoreDetail, blockData, leagueData, false);
			// Each row's val points back to the row parameter itself, so anything that reads val
			// gets the full parameter.
			param.val = param;
			_scoreHistoryList.Add(param);
		}

		_teamScoreListContainer.Set<TeamScoreListItem>(_scoreHistoryList, false);
		// Waits one frame after setting the rows, so the slide starts a frame later than the list
		// contents.
		yield return 0;
		// Subscribes before starting the slide so the end event is caught; the handler
		// unsubscribes itself after one call.
		_teamScoreListContainer.onSlideComplete += OnSlideComplete;
		_teamScoreListContainer.StartSlide(SlideObject.SlideDirection.Left, 10, false);

		// Completion is reported as soon as the slide starts, not when it ends.
		base.InitAsync(_onComplete);
	}

	private void OnSlideComplete()
	{
		_teamScoreListContainer.onSlideComplete -= OnSlideComplete;
		// Marks the list's table for repositioning once the slide has finished.
		_teamScoreListContainer.table.repositionNow = true;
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
