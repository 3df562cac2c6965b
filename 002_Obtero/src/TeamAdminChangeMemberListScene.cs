/*
 * Lists the team's members, except the current user, so one can be picked to take over the team
 * admin role. InitAsync fetches the team profile, CoSetUpMemberList turns the players into row
 * params held in _allList, and CoUpDateMemberList sorts that list, filters it by the selected
 * tab's position and hands the remaining rows to the container. Tab changes and footer sort
 * changes both rerun that update, sharing _currentTabIndex, _currentPosition and _currentSort as
 * state. Picking a row opens a profile dialog, whose admin-change action leads to a confirmation
 * and then to the server call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Service;

/// <summary>
/// チームメンバー一覧
/// </summary>
public class TeamAdminChangeMemberListScene : SceneRoot {
	[SerializeField] private FilterableListContainer _teamMemberListContainer;
	[SerializeField] protected TabController _tabController;

	private int _currentTabIndex; // 現在のタブのindex
	private List<ListItemParam> _allList = new List<ListItemParam>();
	private FieldingPositionType _currentPosition; // 現在選択してるポジション
	private readonly SortType[] _sortTypes = {
		SortType.Login,
		SortType.PlayerRank
	};
	/// <summary>
	/// Login time, newest first. It is the starting sort and also the tie-breaker that
	/// CoUpDateMemberList applies whenever the current sort rates two members equal.
	/// </summary>
	private readonly SortUtil.SortInfo _defaultSort = new SortUtil.SortInfo( SortType.Login, SortOrder.Descending );
	private SortUtil.SortInfo _currentSort;
	/// <summary>
	/// Holds the scene's InitAsync completion until the member list is built, so the fetch
	/// callbacks can pass it to base.InitAsync; Format clears it.
	/// </summary>
	private System.Action _onCompleteInitAsync;

	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}

	public override string GetHeader()
	{
		return Localization.instance.Get( "header_team_admin_change_member_list" );
	}

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake ();
		// The scene file held the all, pitcher and fielder tabs, reporting to OnSelectTab, and the list's row prefab.
		_tabController.AddLabelTabs("_allTab", "_pitcherTab", "_fielderTab");
		_tabController.SetReceiver(gameObject, "OnSelectTab");
		_teamMemberListContainer.SetListItemPrefab(Resources.Load<TeamAdminChangeMemberListItem>("TeamAdminChangeMemberListItem"));
		// Starts from the default sort through Clone; OnSelectSort later changes _currentSort
		// through Set, while CoUpDateMemberList still reads _defaultSort as the tie-breaker.
		_currentSort = _defaultSort.Clone();
	}

	public override void Init()
	{
		base.Init();
		// Shows the all tab first; index 0 maps to FieldingPositionType.None, which means no
		// position filter.
		_tabController.ChangeTabView(0, true);
	}

	public override void InitAsync( System.Action onComplete ) {
		_onCompleteInitAsync = onComplete;
		var service = ProfileServiceGenerated.New();
		service.Team(null,
			onSuccess: OnSuccessGetTeamProfile,
			onFailure: OnFailedGetTeamProfile );
	}

	private void OnSuccessGetTeamProfile(TeamLargeData teamData, TeamRankingMinimumData teamRanking, List<TeamPlayerMinimumData> players, ProfileService.TeamMemberRequestStatus teamMemberRequestStatus, int backgroundImageNumber, int? hasTeamQuestionnaire) {
		// base.InitAsync waits until the list coroutine has sorted, filtered and repositioned the
		// rows.
		SetUpMemberList (players, () => base.InitAsync (_onCompleteInitAsync));
	}

	private void OnFailedGetTeamProfile( Metadata metadata ) {
		// On failure the scene still completes its init, without building any rows, and then the
		// error is handled.
		base.InitAsync (_onCompleteInitAsync);
		Beltelio.Singleton<SystemMessageManager>.Instance.HandleError (metadata);
	}

	/// <summary>
	/// Rebuilds the list after a failed admin change. The container is emptied and its no-item view
	/// hidden before the profile is fetched again, and unlike InitAsync there is no completion to
	/// call.
	/// </summary>
	private void ReSetUpMemberList() {
		_teamMemberListContainer.Clear ();
		_teamMemberListContainer.NoItemRootSetActive ( false );
		var service = ProfileServiceGenerated.New();
		service.Team(null,
			onSuccess: (TeamLargeData teamData, TeamRankingMinimumData teamRanking, List<TeamPlayerMinimumData> players, ProfileService.TeamMemberRequestStatus teamMemberRequestStatus, int backgroundImageNumber, int? hasTeamQuestionnaire) => {
				SetUpMemberList(players);
			},
			onFailure: (Metadata metadata) => {
				Beltelio.Singleton<SystemMessageManager>.Instance.HandleError (metadata);
			});
	}

    private void SetUpMemberList(List<TeamPlayerMinimumData> players, System.Action onComplete = null) {
        StartCoroutine(CoSetUpMemberList(players, onComplete));
    }
    
	private IEnumerator CoSetUpMemberList(List<TeamPlayerMinimumData> players, System.Action onComplete = null) {
        // The current user is skipped, so they never appear as a choice.
        long userID = MyUserData.Instance.id;
        // With null players, _allList and the rows keep their previous contents, but onComplete
        // still runs so init is not left waiting.
        if (players != null) {
			_allList.Clear();
			foreach (TeamPlayerMinimumData p in players) {
				if (p.userId == userID) {
					continue;
				}
				TeamAdminChangeMemberListItem.TeamMemberListItemParam param = new TeamAdminChangeMemberListItem.TeamMemberListItemParam (p, OnSelect);
				// Each param's val is the param itself, and OnSelect casts the object it receives
				// back to this type.
				param.val = param;
				_allList.Add(param);
			}
			// Rebuilds with the tab already shown, so a refetch keeps the user's tab; the
			// reposition happens a frame after that.
			yield return StartCoroutine (CoUpDateMemberList (_currentTabIndex, GetCurrentSelectedPosition (_currentTabIndex)));
			yield return StartCoroutine (CoDelayReposition ());
		}
        if (onComplete != null) {
            onComplete();
        }
	}

	public override void Format()
	{
		// Dropping the stored callback means no InitAsync completion is held once the scene is
		// formatted.
		_onCompleteInitAsync = null;
		base.Format();
	}

	protected virtual void OnSelectTab(int tabIndex) {
		FieldingPositionType position = GetCurrentSelectedPosition (tabIndex);
		// A tab whose position equals the one already displayed causes no rebuild.
		if (position == _currentPosition) {
			return;
		}
		StartCoroutine (CoUpDateMemberList (tabIndex, position));
	}

	private FieldingPositionType GetCurrentSelectedPosition(int tabIndex) {
		// Tab 1 is pitchers and tab 2 fielders. Index 0, and any other index, falls through to
		// None, which the update treats as showing everyone.
		FieldingPositionType position = FieldingPositionType.None;
		switch (tabIndex) {
		case 1:
			position = FieldingPositionType.Pitcher;
			break;
		case 2:
			position = FieldingPositionType.Fielder;
			break;
		}
		return position;
	}

	/// <summary>
	/// Waits one frame at a time while the container's SpringPanel is still moving, so the rows are
	/// not replaced mid-scroll. With no panel, or an inactive one, it finishes at once.
	/// </summary>
	private IEnumerator CoWaitForStopDraggable() {
		SpringPanel panel = _teamMemberListContainer.GetComponent<SpringPanel>();
		if (panel != null && panel.gameObject.activeSelf) {
			while (panel.enabled) {
				yield return 0;
			}
		}
	}

	private IEnumerator CoUpDateMemberList(int tabIndex, FieldingPositionType position) {
		yield return StartCoroutine (CoWaitForStopDraggable ());

		SortDelegate currentDelegate = GetSortDelegate(_currentSort.type);
		SortDelegate defaultDelegate = GetSortDelegate(_defaultSort.type);
		SortOrder currentOrder = _currentSort.order;
		SortOrder defaultOrder = _defaultSort.order;
		// Sorts by the current sort and falls back to the default login-descending sort on ties.
		// For example, with rank sort chosen, two members of equal rank are ordered by newest
		// login. The delegates and orders are captured before sorting, so one fixed rule applies
		// to every comparison.
		_allList.Sort((aParam, bParam) => {
			TeamAdminChangeMemberListItem.TeamMemberListItemParam a = (TeamAdminChangeMemberListItem.TeamMemberListItemParam)aParam;
			TeamAdminChangeMemberListItem.TeamMemberListItemParam b = (TeamAdminChangeMemberListItem.TeamMemberListItemParam)bParam;
			int sortValue = currentDelegate(a, b, currentOrder);
			if (sortValue == 0) {
				sortValue = defaultDelegate(a, b, defaultOrder);
			}
			return sortValue;
		});

		List<ListItemParam> selectedMemberList = new List<ListItemParam>();
		foreach (TeamAdminChangeMemberListItem.TeamMemberListItemParam member in _allList) {
			// Members that don't match stay in _allList with hideFlag set but are left out of the
			// list handed to the container; None keeps every member.
			if (position != FieldingPositionType.None) {
				if (position != member.fieldingPositionType) {
					member.hideFlag = true;
				} else {
					member.hideFlag = false;
					selectedMemberList.Add (member);
				}
			} else {// 全ポジを表示
				member.hideFlag = false;
				selectedMemberList.Add (member);
			}
		}

		// Moving to a higher or equal tab index slides left, and to a lower one slides right. For
		// example, going from tab 2 back to tab 0 slides right. A sort change passes the same
		// index, so it slides left.
		SlideObject.slideDirection = (tabIndex >= _currentTabIndex) ? SlideObject.SlideDirection.Left : SlideObject.SlideDirection.Right;
		_teamMemberListContainer.Set<TeamAdminChangeMemberListItem> (selectedMemberList, false);
		_teamMemberListContainer.StartSlide (10, false);
		// These are updated only after the rows are set, so the slide-direction check above
		// compared against the tab shown before.
		_currentPosition = position;
		_currentTabIndex = tabIndex;
	}

	private SortDelegate GetSortDelegate(SortType type) {
		switch(type) {
		case SortType.Login:
			return SortDate;
		case SortType.PlayerRank:
			return SortPlayerRank;
		}
		// An unrecognised sort type gives 0 for every pair, which leaves the order to the default
		// tie-breaker.
		return SortDummy;
	}

	private int SortDate(TeamAdminChangeMemberListItem.TeamMemberListItemParam a, TeamAdminChangeMemberListItem.TeamMemberListItemParam b, SortOrder order) {
		return SortUtil.CompareDate(a.lastLoginTime, b.lastLoginTime, order);
	}

	private int SortPlayerRank(TeamAdminChangeMemberListItem.TeamMemberListItemParam a, TeamAdminChangeMemberListItem.TeamMemberListItemParam b, SortOrder order) {
		return SortUtil.CompareInt(a.playerRank, b.playerRank, order);
	}

	private int SortDummy(TeamAdminChangeMemberListItem.TeamMemberListItemParam a, TeamAdminChangeMemberListItem.TeamMemberListItemParam b, SortOrder order) {
		return 0;
	}

	private delegate int SortDelegate(TeamAdminChangeMemberListItem.TeamMemberListItemParam a, TeamAdminChangeMemberListItem.TeamMemberListItemParam b, SortOrder order);

	private void OnSelectSort(SortUtil.SortInfo sortInfo) {
		// The footer's choice is applied to _currentSort through Set, and the list is then
		// resorted for the tab already shown.
		_currentSort.Set(sortInfo);
		StartCoroutine (CoUpDateMemberList (_currentTabIndex, _currentPosition));
	}

	private IEnumerator CoDelayReposition() {
		yield return new WaitForEndOfFrame ();//ソートした感触を出したいので位置修正
		_teamMemberListContainer.Reposition (true, true,0);
	}

	private void OnSelect( object obj ) {
        TeamAdminChangeMemberListItem.TeamMemberListItemParam param = obj as TeamAdminChangeMemberListItem.TeamMemberListItemParam;
        {
            // The profile dialog's admin-change callback ignores the id it is given and opens the
            // confirmation for the selected row's param.
            Beltelio.Singleton<SceneManager>.Instance.AddScene<ProfileDialogWindow>(sceneParam: new ProfileDialogWindow.ProfileDialogSetting(targetPlayerId: param.playerID, buttonSet: ProfileDialogWindow.ProfileDialogButtonSet.AdminChange, onAdminChange: (targetId) => {
                OpenAdminChangeComfirmDialog(param);
            }));   
        }
	}

	private void OpenAdminChangeComfirmDialog( TeamAdminChangeMemberListItem.TeamMemberListItemParam data ) {
		// The Back button has no action; only Yes calls AdminChange. The member's name is filled
		// into the message.
		DialogWindow.Open (
			Localization.instance.Get ("team_admin_change_title_confirm"),
			string.Format (Localization.instance.Get ("team_admin_change_confirm_message"), data.name),
			new Button.ButtonParams (Button.CommonButtonSpriteName.Back, null, SeId.Cancel),
			new Button.ButtonParams (Button.CommonButtonSpriteName.Yes, () => {
				AdminChange (data); 
			}, 
			SeId.OK, 
			true),
			// The change runs once this dialog has closed, so the result dialog it opens is not the closing one.
			isDelayButtonEvent: true,
			note: Localization.instance.Get ("team_admin_change_confirm_note"));
	}

	private void AdminChange( TeamAdminChangeMemberListItem.TeamMemberListItemParam data ) {
		var service = TeamMemberServiceGenerated.New ();
		// Sends the chosen member's user id, not the player id that the profile dialog was opened
		// with.
		service.ChangeAdminUser (
			userId: data.userId,
            onSuccess: () => {
				// After a success, closing the completion dialog returns to the previous scene.
				DialogWindow.Open (
					Localization.instance.Get ("team_admin_change_title_complete"),
					string.Format (Localization.instance.Get ("team_admin_change_complete_message"), data.name),
					new Button.ButtonParams (Button.CommonButtonSpriteName.Close, null, SeId.Button),
					onCloseComplete: () => { OnGlobalNaviBack ();}
				);
			},
			onFailure: (Metadata metadata) => {
				// If the member no longer belongs to the team, the server's message is shown and
				// the list is refetched when that dialog closes; every other error goes to the
				// general handler.
				if (metadata.error.errorId == ErrorData.ErrorId.MemberNotBelongInTeam) {
					DialogWindow.Open (
						title: Localization.instance.Get ("error_title"),
						body: metadata.message,
						onCloseComplete: ReSetUpMemberList);
				}	else {
					Beltelio.Singleton<SystemMessageManager>.Instance.HandleError (metadata);
				}
			}
		);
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

	protected override SceneRoot.FooterParam GetFooterParam()
	{
		// The footer offers the two sort types, reports choices to OnSelectSort and shows
		// _currentSort as the active sort.
		return new SceneRoot.FooterParam(CommonScene.FooterType.High, true, new CommonFooter.SortParam(_sortTypes, OnSelectSort, _currentSort));
	}
}
