/*
 * Shows the team appeal board, filtered by play style, talk type and block, and lets the player
 * open a team or ask to join it. The list lives in the service's TeamAppealBoardState. InitAsync
 * fetches only when that state holds no boards, GetTeamAppealList refreshes it from the server,
 * and SetTeamAppealList rebuilds the rows from it while skipping team ids in
 * ignoreTeamAppealBoardIds. The reload and condition footer buttons both refetch and then rebuild,
 * and joining a team adds its id to the ignore list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Service;
using Obtero.Models.State;

public class TeamAppealBoardListScene : SceneRoot {
	[SerializeField]
	private ListContainer _listContainer;
	[SerializeField]
	private UIAtlas _buttonAtlas;

	private UserAppealBoardLargeData.PlayStyle _playStyle;
	private UserAppealBoardLargeData.TalkType _talkType;
	private int? _blockId;

	public override BgmId bgmId {
		get { return BgmId.Common;}
	}

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
		// The scene file filled the list's row prefab.
		_listContainer.SetListItemPrefab( Resources.Load<TeamAppealBoardListItem>( "TeamAppealBoardListItem" ) );
		// as the scene file wired
		WireTaps( "OnTapBack" );
	}

	public override void Init()
	{
		base.Init();
	}

	public override void InitAsync( System.Action onComplete ) {
		TeamAppealBoardState state = TeamAppealBoardServiceGenerated.New ().GetState ();
		List<TeamAppealBoardDetailData> teamAppealBoards = state.teamAppealBoards;
		// A cached list is reused, and the filter it was fetched with is restored. Only an empty
		// or missing list triggers a fetch, which uses the scene's current filter fields.
		if( teamAppealBoards == null || teamAppealBoards.Count == 0) {
			GetTeamAppealList(() => base.InitAsync (onComplete));
		} else {
			_playStyle = state.playStyle;
			_talkType = state.talkType;
			_blockId = state.blockId;
			base.InitAsync (onComplete);
		}
	}

	public override void StartScene()
	{
		// Rows are built only once the scene starts, from whatever the state holds at that point.
		base.StartScene();

		// 一覧表示
		SetTeamAppealList();
	}

	public override string GetHeader()
	{
		return Localization.instance.Get( "header_team_appeal_board_list" );
	}

	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}

	private void ExecuteTeamAppealBoard( TeamAppealBoardDetailData teamAppeal ) {
		// Private teams go through the member request process and public ones through transfer.
		// Both processes receive the league id, team id and full name.
		if (teamAppeal.team.isPrivate) {
			TeamMemberRequestProcess.Instanse.StartProcess (teamAppeal.team.GetLeagueId(), teamAppeal.teamId, teamAppeal.team.fullName, () => { OnRequest (teamAppeal.teamId); } );
		} else {
			TeamTransferProcess.Instanse.StartProcess(teamAppeal.team.GetLeagueId(), teamAppeal.teamId, teamAppeal.team.fullName, OnTransfer);
		}
	}



	private void OnTransfer(TeamLargeData teamData, TeamRankingMinimumData teamRanking, List<TeamPlayerMinimumData> players, ProfileService.TeamMemberRequestStatus teamMemberRequestStatus, int backgroundImageNumber, int? hasQuestionnaire) {
		ProfileState profileState = ProfileServiceGenerated.New().GetState();
		TeamAppealBoardState listState = TeamAppealBoardServiceGenerated.New().GetState();
		// The joined team is hidden from later rebuilds of the board, and the scene then moves to
		// the team top of the team recorded in MyUserData.
		listState.ignoreTeamAppealBoardIds.Add(teamData.id);
		profileState.ChangeSceneToTeamTop(MyUserData.Instance.team.id);
	}

	private void OnRequest( int teamId ) {
		TeamAppealBoardState listState = TeamAppealBoardServiceGenerated.New().GetState();
		// After a request, the requested team is hidden and the board is rebuilt in place.
		listState.ignoreTeamAppealBoardIds.Add(teamId);
		SetTeamAppealList();
	}

	private void PopupConditionWindow() {
		ScoutSearchConditionWindow.Param param = new ScoutSearchConditionWindow.Param( _playStyle, _blockId, _talkType, OnSetCondition );
		ScoutSearchConditionWindow.Open( param );
	}

	private void GetTeamAppealList( System.Action onComplete = null ) {
		_listContainer.NoItemRootSetActive ( false );
		var service = TeamAppealBoardServiceGenerated.New();
		// The list passed to onSuccess is not used here; callers rebuild from the service state
		// afterwards. On failure only the error is reported, and onComplete does not run.
		service.ListInfo(
			playStyle: _playStyle,
			talkType: _talkType,
			blockId: _blockId,
			onSuccess: (list) => {
				if (onComplete != null) {
					onComplete();
				}
			},
			onFailure: (Metadata metadata) => {
				Beltelio.Singleton<SystemMessageManager>.Instance.HandleError (metadata);
			}
		);
	}

	private void SetTeamAppealList() {
		_listContainer.Clear();
		TeamAppealBoardState state = TeamAppealBoardServiceGenerated.New ().GetState();
		// A null list shows the no-item view, while an empty one still goes through the coroutine.
		if (state.teamAppealBoards == null) {
			_listContainer.NoItemRootSetActive ( true );
			return;
		}
		StartCoroutine( CoSetTeamAppealList () );
	}

	private IEnumerator CoSetTeamAppealList() {
		_listContainer.NoItemRootSetActive ( false );
		yield return new WaitForEndOfFrame();
		List<ListItemParam> paramList = new List<ListItemParam>();
		TeamAppealBoardState state = TeamAppealBoardServiceGenerated.New ().GetState();
		List<TeamAppealBoardDetailData> teamAppealList = state.teamAppealBoards;
		foreach( var teamAppeal in teamAppealList ) {
			// Ignored ids are checked against each appeal's teamId, which is the same id that
			// OnTransfer and OnRequest add.
			if(state.ignoreTeamAppealBoardIds != null && state.ignoreTeamAppealBoardIds.Contains(teamAppeal.teamId)) {
				continue;
			}
			var param = new TeamAppealBoardListItem.Param( teamAppeal, OnListItemDetail, OnListItemExecute );
			paramList.Add( param );
		}
		_listContainer.NoItemRootSetActive ( true );
		_listContainer.Set<TeamAppealBoardListItem>(paramList, false );
		_listContainer.StartSlide(SlideObject.SlideDirection.Left, 3);
	}

	private void OnListItemDetail( TeamAppealBoardDetailData teamAppeal ) {
		ProfileState profileState = ProfileServiceGenerated.New().GetState();
		profileState.ChangeSceneToTeamTop(teamAppeal.teamId);
	}

	private void OnListItemExecute( TeamAppealBoardDetailData teamAppeal ) {
		ExecuteTeamAppealBoard (teamAppeal);
	}

	private void OnSetCondition(UserAppealBoardLargeData.PlayStyle playStyle, int? blockId, UserAppealBoardLargeData.TalkType talkType) {
		_playStyle = playStyle;
		_blockId = blockId;
		_talkType = talkType;
		// The new conditions replace the stored filter before the refetch, so the request uses
		// them.
		GetTeamAppealList(() => SetTeamAppealList());
	}

	private void OnTapBack() {
		Beltelio.Singleton<SceneManager>.Instance.BackScene();
	}

	private void OnTapShuffle() {
		// Refetches with the unchanged filter and rebuilds the rows.
		GetTeamAppealList (() => SetTeamAppealList ());
	}

	private void OnTapCondition() {
		PopupConditionWindow ();
	}

	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	public override CommonScene.NaviTab GetNaviTab()
	{
		return CommonScene.NaviTab.Town;
	}

	public override void OnGlobalNaviBack()
	{
		Beltelio.Singleton<SceneManager>.Instance.BackScene();
	}

	protected override SceneRoot.FooterParam GetFooterParam() {
		// Two footer buttons: reload runs OnTapShuffle and condition opens the search condition
		// window. Both take their labels from _buttonAtlas.
		return new SceneRoot.FooterParam(CommonScene.FooterType.Middle, true, new Button.ButtonParams( "btn_sub_txt_team_reload", OnTapShuffle, SeId.Button, labelAtlas: _buttonAtlas ), new Button.ButtonParams( "btn_sub_txt_input_condition", OnTapCondition, SeId.Button, labelAtlas: _buttonAtlas ));
	}
}
