/*
 * Lists requests to join the user's team, filtered by a position tab and sorted by date or player
 * rank from the footer, with more pages loaded when the user drags to the bottom. UpdateList is
 * the only fetch path: it maps the current sort to a service column and requests _currentPage. Its
 * reply rebuilds _listItemPrams, starting over on page 1 and appending without repeated request
 * ids on later pages, and hands the whole list to the container. Tab, sort, init and closing an
 * accept or reject result dialog all request page 1 with a slide, while the drag handler only
 * advances the page. Accept and reject ask for confirmation first, then call the service.
 */
using UnityEngine;
using System.Collections;
using Obtero.Models.Data;
using System.Collections.Generic;
using Obtero.Common;
using Obtero.Service;

public class TeamMemberRequestListScene : SceneRoot
{
    [SerializeField]
    private ListContainer _requestListContainer;

    [SerializeField]
    private UILabel _memberNumLabel;

    [SerializeField]
    protected TabController _tabController;

    private int _currentTabIndex = 0;  //画面左右判定用
    private List<int> _teamMemberRequestIds = new List<int>();//取得済みのrequestIdを取得し、取得済みレコードを排除する
    /// <summary>
    /// Set when a reply is empty, which stops OnDragFinished from requesting more pages until a
    /// reply has rows again.
    /// </summary>
    private bool _isLastPage = false;
    private List<ListItemParam> _listItemPrams = new List<ListItemParam>();

    /// <summary>
    /// None means no position filter, which is tab 0.
    /// </summary>
    private Obtero.Const.FieldingPositionType _currentPosition = Obtero.Const.FieldingPositionType.None;
    /// <summary>
    /// Working sort, cloned from _defaultSort in Awake, so OnSelectSort can change it in place
    /// without altering the default; GetFooterParam hands this same object to the footer.
    /// </summary>
    private SortUtil.SortInfo _currentSort = null;
    /// <summary>
    /// Pages count from 1, and a page-1 reply discards the rows already gathered.
    /// </summary>
    private int _currentPage = 1;

    private readonly Obtero.Const.SortType[] _sortTypes = new Obtero.Const.SortType[] {
        Obtero.Const.SortType.Date,
        Obtero.Const.SortType.PlayerRank
    };

    private readonly SortUtil.SortInfo _defaultSort = new SortUtil.SortInfo(Obtero.Const.SortType.Date, Obtero.Const.SortOrder.Descending);

    /// <summary>
    /// Error ids in this set make HandleError show the server message and leave the scene instead
    /// of using the generic handler.
    /// </summary>
    private static readonly HashSet<int> _handledErrors = new HashSet<int>
    {
        8017
    };

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_team_member_request_list");
    }

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake();
        // The scene file filled the list's row prefab.
        _requestListContainer.SetListItemPrefab(Resources.Load<TeamMemberRequestListItem>("TeamMemberRequestListItem"));

        _currentSort = _defaultSort.Clone();
    }

    public override void Init()
    {
        base.Init();

        _tabController.ChangeTabView(0, true);

        // Removed again in Format; both must stay, or a reused scene would run the handler twice
        // per drag and skip pages.
        _requestListContainer.onDragFinished += OnDragFinished;

        _currentPage = 1;

        //メンバー数更新
        UpdateMemberNumLabel();
    }

    /// <summary>
    /// base.InitAsync runs once the first page replies, whether it succeeded or failed.
    /// </summary>
    public override void InitAsync(System.Action onComplete)
    {
        //リストの初期化
        UpdateList(true, () => { base.InitAsync(onComplete); });
    }

    public override void Format()
    {
        _teamMemberRequestIds.Clear();
        _requestListContainer.Clear();
        _listItemPrams.Clear();

        _requestListContainer.onDragFinished -= OnDragFinished;

        base.Format();
    }

    private void UpdateMemberNumLabel()
    {
        // The localized format gets the team's current member count and its limit as its two
        // arguments.
        _memberNumLabel.text = string.Format(Localization.instance.Get("team_member_request_list_member_num"), MyUserData.Instance.team.userNum, MyUserData.Instance.team.GetUserLimit());
    }

    protected virtual void OnSelectTab(int tabIndex)
    {
        // An unknown tab index keeps the current position, and the check below then returns
        // without doing anything.
        Obtero.Const.FieldingPositionType position = _currentPosition;

        //すべて
        if (tabIndex == 0)
        {
            position = Obtero.Const.FieldingPositionType.None;
        }
        //投手
        else if (tabIndex == 1)
        {
            position = Obtero.Const.FieldingPositionType.Pitcher;
        }
        //野手
        else if (tabIndex == 2)
        {
            position = Obtero.Const.FieldingPositionType.Fielder;
        }

        //現在のポジション選択と同じだった場合は処理しない
        if (position == _currentPosition)
        {
            // Reselecting the tab already shown does not request the list again.
            return;
        }
        _currentPosition = position;

        //スライドの方向(左から右はLeft→Right)
        SlideObject.slideDirection = (tabIndex > _currentTabIndex) ? SlideObject.SlideDirection.Left : SlideObject.SlideDirection.Right;
        // Stored after the direction is chosen, because the comparison needs the previous index:
        // going from 0 to 2 slides Left, and from 2 to 1 slides Right.
        _currentTabIndex = tabIndex;

        _currentPage = 1;
        _requestListContainer.Clear();
        _requestListContainer.NoItemRootSetActive(false);
        
        UpdateList(true);
    }

    void UpdateList(bool slideIn = false, System.Action onComplete = null)
    {
		// Sortの整形
        TeamMemberService.SortColumn column = TeamMemberService.SortColumn.CreatedAt;
        // Date maps to CreatedAt and PlayerRank maps to PlayerRank; any other sort type keeps the
        // CreatedAt default.
        switch (_currentSort.type)
        {
            case Obtero.Const.SortType.Date:
                column = TeamMemberService.SortColumn.CreatedAt;
                break;
            case Obtero.Const.SortType.PlayerRank:
                column = TeamMemberService.SortColumn.PlayerRank;
                break;
        }

		// Service生成
        var service = TeamMemberServiceGenerated.New();
        
        service.ListRequest(_currentPage, _currentPosition, _currentSort.order, column,
            list =>
            {
                // A destroyed Unity object compares equal to null, so a reply that arrives after
                // the scene is gone is dropped.
                if (this == null) { return; }
                if (onComplete != null) { onComplete(); }

                // Only an empty page marks the end; a page whose rows were all repeats does not.
                _isLastPage = (list.Count == 0);

                // Page 1 replaces everything gathered so far, including after tab, sort, accept or
                // reject.
                if (_currentPage == 1)
                {                    
                    _teamMemberRequestIds.Clear();
                    _listItemPrams.Clear();
                }

                // A request that comes back again on a later page is skipped, so it shows once; on
                // page 1 the id list was just cleared, so no check is needed.
                foreach (var request in list)
                {
                    //ListContainerの多重表示防止
                    if (_currentPage > 1 && _teamMemberRequestIds.Contains(request.id))
                    {
                        continue;
                    }

                    _teamMemberRequestIds.Add(request.id);
                    _listItemPrams.Add(new TeamMemberRequestListItem.TeamMemberRequestListItemParam(request, OnDetailClicked, OnRejectClicked, OnAcceptClicked));
                }

                // The container always gets the whole gathered list, not only the newest page.
                _requestListContainer.Set<TeamMemberRequestListItem>(_listItemPrams);

                // A fresh list slides in; page 1 without a slide scrolls to the top and lays out
                // the rows a frame later; later pages are only laid out again, so the scroll
                // position stays.
                if (slideIn)
                {
                    _requestListContainer.StartSlide();
                }
                else if (_currentPage == 1)
                {
                    StartCoroutine(CoRepositionList());
                }
                else
                {
                    _requestListContainer.Reposition();
                }
            },
            (metadata) =>
            {
                if (this == null) { return; }
                // Failure also runs onComplete, so the scene's init finishes before the error is
                // shown.
                if (onComplete != null) { onComplete(); }

                HandleError(metadata);
            });
    }

    private void HandleError(Metadata metadata)
    {
        // Null metadata, a null error or an id outside _handledErrors all go to the generic
        // handler.
        if (metadata != null && metadata.error != null && _handledErrors.Contains((int)metadata.error.errorId))
        {
            ShowErrorThenBackScene(metadata);
        }
        else
        {
            Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
        }
    }

    private void ShowErrorThenBackScene(Metadata metadata)
    {
        // Pressing OK closes the message and goes back to the previous scene.
        Beltelio.Singleton<SystemMessageManager>.Instance.OpenDialog(
                Localization.instance.Get("error_title"),
                metadata.message,
                SystemMessageManager.DialogButtonType.Ok,
                null, SeId.Button, SystemMessageManager.DialogButtonType.None, null, SeId.Button,
                () => { Beltelio.Singleton<SceneManager>.Instance.BackScene(); });
    }

    private IEnumerator CoRepositionList()
    {
        // Scrolls to the top first, then waits until the end of the frame before laying out the
        // rows.
        _requestListContainer.SetScrollValue(Vector2.zero);

        yield return new WaitForEndOfFrame();

        _requestListContainer.Reposition();
    }

    private void OnDetailClicked(TeamMemberRequestData teamMemberRequest)
    {
        Beltelio.Singleton<SceneManager>.Instance.AddScene<ProfileDialogWindow>(null, new ProfileDialogWindow.ProfileDialogSetting(0, teamMemberRequest.mainPlayer.id, ProfileDialogWindow.ProfileDialogButtonSet.Default));
    }

    private void OnRejectClicked(TeamMemberRequestData teamMemberRequest)
    {
        DialogWindow.Open(
            Localization.instance.Get("team_member_request_reject_confirm_title"),
            string.Format(Localization.instance.Get("team_member_request_reject_confirm_message"), teamMemberRequest.mainPlayer.name),
            new Button.ButtonParams("btn_txt_cancel", null, SeId.Cancel),
            new Button.ButtonParams("btn_txt_yes", () => { RejectRequest(teamMemberRequest); }, SeId.OK),
            // The request runs once this dialog has closed, so the result dialog it opens is not the closing one.
            isDelayButtonEvent: true);
    }

    private void RejectRequest(TeamMemberRequestData teamMemberRequest)
    {
		// Service生成
        var service = TeamMemberServiceGenerated.New();
        
        // Closing the result dialog reloads from page 1 with a slide, so the list shows the
        // requests as they stand after the reject.
        service.RejectRequest(teamMemberRequest.id,
            () =>
            {
                DialogWindow.Open(
                    Localization.instance.Get("team_member_request_reject_complete_title"),
                    Localization.instance.Get("team_member_request_reject_complete_message"),
                    new Button.ButtonParams("btn_txt_close", () => { _currentPage = 1; UpdateList(true); }));
            },
            (metadata) =>
            {
                Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
            });
    }

    private void OnAcceptClicked(TeamMemberRequestData teamMemberRequest)
    {
        DialogWindow.Open(
            Localization.instance.Get("team_member_request_accept_confirm_title"),
            string.Format(Localization.instance.Get("team_member_request_accept_confirm_message"), teamMemberRequest.mainPlayer.name),
            new Button.ButtonParams("btn_txt_cancel", null, SeId.Cancel),
            new Button.ButtonParams("btn_txt_yes", () => { AcceptRequest(teamMemberRequest); }, SeId.OK),
            // The request runs once this dialog has closed, so the result dialog it opens is not the closing one.
            isDelayButtonEvent: true);
    }

    private void AcceptRequest(TeamMemberRequestData teamMemberRequest)
    {
		// Service生成
        var service = TeamMemberServiceGenerated.New();
        
        // On success the member count label is read again from MyUserData, and closing the result
        // dialog reloads from page 1.
        service.AcceptRequest(teamMemberRequest.id,
            () =>
            {
                //メンバー数更新
                UpdateMemberNumLabel();

                DialogWindow.Open(
                    Localization.instance.Get("team_member_request_accept_complete_title"),
                    string.Format(Localization.instance.Get("team_member_request_accept_complete_message"), teamMemberRequest.mainPlayer.name),
                    new Button.ButtonParams("btn_txt_close", () => { _currentPage = 1; UpdateList(true); }));
            },
            (metadata) =>
            {
                // For an expired or cancelled request, OK on the server message reloads from page
                // 1, so the out-of-date row goes away; every other error uses the generic handler.
                switch ((ErrorData.ErrorId)metadata.error.id)
                {
                    //リクエスト期限切れ or リクエストキャンセル
                    case ErrorData.ErrorId.MemberRequestOutOfDate:
                    case ErrorData.ErrorId.MemberRequestIsCancelled:
                        Beltelio.Singleton<SystemMessageManager>.Instance.OpenDialog(
                            Localization.instance.Get("error_title"),
                            metadata.message,
                            SystemMessageManager.DialogButtonType.Ok,
                            () => { _currentPage = 1; UpdateList(true); }, SeId.Button);
                        break;

                    default:
                        Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
                        break;
                }
            });
    }

    //下までスクロールしたら次のページを取得する 
    void OnDragFinished(float verticalScrollValue, float horizontalScrollValue)
    {
        // Drags that finish while a scene change is running are ignored.
        if (Beltelio.Singleton<SceneManager>.Instance.isChanging) { return; }

        // A value of at least 1.0 means the list was dragged to its bottom end: on page 1 with
        // _isLastPage false, page 2 is requested and appended without a slide.
        if (verticalScrollValue >= 1.0f && !_isLastPage)
        {
            _currentPage = _currentPage + 1;
            UpdateList();
        }
    }

    private void OnSelectSort(SortUtil.SortInfo sortInfo)
    {
        // Copies the choice into the working sort object the footer also holds, rather than
        // replacing it, and then reloads from page 1.
        _currentSort.Set(sortInfo);

        //リストの初期化
        _currentPage = 1;
        _requestListContainer.Clear();
        _requestListContainer.NoItemRootSetActive(false);

        UpdateList(true);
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
        // The footer offers the two sort types in _sortTypes and shows the current sort.
        return new SceneRoot.FooterParam(CommonScene.FooterType.High, false, new CommonFooter.SortParam(_sortTypes, OnSelectSort, _currentSort));
    }
}
