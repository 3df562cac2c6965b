/*
 * Lists the team pickup boards held in the team service state, fetching them when that cache is
 * empty and rebuilding the list from the state. Each row gets callbacks for opening a team page,
 * requesting to join a private team or transferring to a public one, and toggling keep. Teams that
 * were joined or requested go into the state's ignorePickupBoardIds, and the list build skips
 * them. The footer's reload refetches with the current filter. Its condition button opens
 * TeamPickupConditionWindow, whose result goes into _isPrivate, is shown on the footer sprite and
 * is sent with every fetch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Logic;
using Obtero.Service;

public class TeamPickupBoardListScene : SceneRoot {

	[SerializeField] private ListContainer _listContainer;
	[SerializeField] private UIAtlas _buttonAtlas;
	[SerializeField] private UIAtlas _pickupAtlas;

	/// <summary>
	/// Visibility filter sent to the server: null for all, or the int of IsPrivate.True or
	/// IsPrivate.False.
	/// </summary>
	private int? _isPrivate;


	public override BgmId bgmId { get { return BgmId.Common; } }

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
		// The scene file filled the list's row prefab.
		_listContainer.SetListItemPrefab( Resources.Load<TeamPickupBoardListItem>( "TeamPickupBoardListItem" ) );
		// as the scene file wired
		WireTaps( "OnTapBack" );
	}

	public override void Init() {
		base.Init();
	}

	public override void InitAsync( System.Action onComplete ) {

		// The server is asked only when the cached list is null or empty; otherwise the cached
		// boards are reused. base.InitAsync runs inside the fetch callback, so completion waits
		// for the data.
		var state = Obtero.Service.TeamServiceGenerated.New().GetState();
		var pickups = state.teamPickupBoards;

		if( pickups == null || pickups.Count == 0 ) {
			GetTeamPickupBoardList( () => {
				base.InitAsync( onComplete );
			} );
		} else {
			base.InitAsync( onComplete );
		}
	}

	public override void StartScene() {
		base.StartScene();

		SetTeamPickupBoardList();
	}

	public override string GetHeader() {
		return Localization.instance.Get( "header_team_pickup_board_list" );
	}

	public override CommonScene.HeaderType GetHeaderType() {
		return CommonScene.HeaderType.Title;
	}

	private void ExecuteTeamPickupBoard( TeamPickupBoardDetailData pickupBoard ) {
		if( pickupBoard.team.isPrivate ) {
			// Private teams go through a member request; when it finishes, the team is hidden and
			// the list is rebuilt in place. Public teams go through the transfer flow, which ends
			// in OnTransfer leaving this scene.
			TeamMemberRequestProcess.Instanse.StartProcess( pickupBoard.team.GetLeagueId(), pickupBoard.teamId, pickupBoard.team.fullName, () => {
				OnRequest( pickupBoard.teamId );
			} );
		} else {
			TeamTransferProcess.Instanse.StartProcess( pickupBoard.team.GetLeagueId(), pickupBoard.teamId, pickupBoard.team.fullName, OnTransfer );
		}
	}

	private void OnTransfer( TeamLargeData teamData, TeamRankingMinimumData teamRanking, List<TeamPlayerMinimumData> players, ProfileService.TeamMemberRequestStatus teamMemberRequestStatus, int backgroundImageNumber, int? hasTeamQuestionnaire ) {
		var state = ProfileServiceGenerated.New().GetState();
		var teamState = TeamServiceGenerated.New().GetState();
		// The id is recorded before the scene change, so the board stays hidden whenever this list
		// is built again from the same state.
		teamState.ignorePickupBoardIds.Add( teamData.id );

		state.ChangeSceneToTeamTop( MyUserData.Instance.team.id );
	}

	private void OnRequest( int teamId ) {
		var state = TeamServiceGenerated.New().GetState();
		state.ignorePickupBoardIds.Add( teamId );
		SetTeamPickupBoardList();
	}

	private void PopupConditionWindow() {
		var param = new TeamPickupConditionWindow.Param( _isPrivate, OnSetCondition );
		TeamPickupConditionWindow.Open( param );
	}

	private void GetTeamPickupBoardList( System.Action onComplete = null ) {
		_listContainer.NoItemRootSetActive( false );
		// Hides the empty-list placeholder first. onComplete runs only on success; on an error the
		// handler reports it and the caller's continuation does not run.
		TeamServiceGenerated.New().PickupBoardListInfo( _isPrivate, () => {
			if( onComplete != null ) {
				onComplete();
			}
		}, ( metadata ) => {
			Beltelio.Singleton<SystemMessageManager>.Instance.HandleError( metadata );
		} );
	}

	private void SetTeamPickupBoardList() {
		_listContainer.Clear();

		var state = TeamServiceGenerated.New().GetState();
		// A null list shows the empty placeholder. An empty list still goes through the coroutine
		// and produces zero rows.
		if( state.teamPickupBoards == null ) {
			_listContainer.NoItemRootSetActive( true );
			return;
		}
		StartCoroutine( CoSetTeamPickupBoardList() );
	}

	private IEnumerator CoSetTeamPickupBoardList() {
		_listContainer.NoItemRootSetActive( false );
		yield return new WaitForEndOfFrame();

		var paramList = new List<ListItemParam>();

		var state = TeamServiceGenerated.New().GetState();
		var pickUpBoardList = state.teamPickupBoards;
		// Example: boards for teams 5, 7 and 9, with 7 in ignorePickupBoardIds, give two rows, 5
		// and 9. A null ignore list keeps every board.
		foreach( var pickUpBoard in pickUpBoardList ) {

			if( state.ignorePickupBoardIds != null && state.ignorePickupBoardIds.Contains( pickUpBoard.teamId ) ) {
				continue;
			}

			var param = new TeamPickupBoardListItem.Param( pickUpBoard, OnListItemDetail, OnListItemExecute, OnListItemKeep );
			paramList.Add( param );
		}
		_listContainer.NoItemRootSetActive( true );
		_listContainer.Set<TeamPickupBoardListItem>( paramList );
		_listContainer.StartSlide( SlideObject.SlideDirection.Left );
	}

	private void OnListItemDetail( TeamPickupBoardDetailData pickupBoard ) {
		var state = ProfileServiceGenerated.New().GetState();
		state.ChangeSceneToTeamTop( pickupBoard.teamId );
	}

	private void OnListItemExecute( TeamPickupBoardDetailData pickupBoard ) {
		ExecuteTeamPickupBoard( pickupBoard );
	}

	private bool OnListItemKeep( TeamPickupBoardDetailData pickupBoard ) {
		var state = Obtero.Service.TeamServiceGenerated.New().GetState();
		// The state's returned flag goes back to the row, which draws the keep button from it.
		return state.UpdateTeamPickupBoardKeepFlag( pickupBoard );
	}

	private void OnSetCondition( int? isPrivate ) {
		// _isPrivate is stored first because GetFooterParam reads it to pick the condition sprite
		// and the fetch sends it. The fetch runs even when the window hands back the unchanged
		// filter.
		_isPrivate = isPrivate;
		SetupFooter();
		GetTeamPickupBoardList( () => {
			SetTeamPickupBoardList();
		} );
	}

	// navi + footer ----

	private void OnTapBack() {
		Beltelio.Singleton<SceneManager>.Instance.BackScene();
	}

	private void OnTapShuffle() {
		// Refetches with the current _isPrivate and then rebuilds the rows from the state.
		GetTeamPickupBoardList( () => {
			SetTeamPickupBoardList();
		} );
	}

	private void OnTapCondition() {
		PopupConditionWindow();
	}

	protected override CommonScene.NaviType GetNaviType() {
		return CommonScene.NaviType.NaviWithBack;
	}

	public override CommonScene.NaviTab GetNaviTab() {
		return CommonScene.NaviTab.Town;
	}

	public override void OnGlobalNaviBack() {
		Beltelio.Singleton<SceneManager>.Instance.BackScene();
	}

	protected override SceneRoot.FooterParam GetFooterParam() {
		var conditionSpriteName = "pickup_fotter_btn_";
		// Example: a null _isPrivate gives pickup_fotter_btn_all, and the IsPrivate.True value
		// gives pickup_fotter_btn_private. Any value other than True or False also falls through
		// to all.
		if( _isPrivate.HasValue && _isPrivate.Value == (int)TeamMemberPickupBoardServiceGenerated.IsPrivate.True ) {
			conditionSpriteName += "private";
		} else if( _isPrivate.HasValue && _isPrivate.Value == (int)TeamMemberPickupBoardServiceGenerated.IsPrivate.False ) {
			conditionSpriteName += "public";
		} else {
			conditionSpriteName += "all";
		}
		return new FooterParam( CommonScene.FooterType.Left, true
			, new Button.ButtonParams( "btn_sub_txt_team_reload", OnTapShuffle, SeId.Button, false, _buttonAtlas )
			, new Button.ButtonParams( null, OnTapCondition, SeId.Button, false, null, conditionSpriteName, _pickupAtlas )
		);
	}
}
