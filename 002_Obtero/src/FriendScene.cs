/*
 * Shows the player's friends and their received and sent friend requests as three tabs over one
 * paged, scrolling list. Opening the scene, changing tabs, or changing the sort or filter loads
 * page 1 through ShowList. Dragging to the bottom loads the next page and appends it. Each server
 * reply is dropped if its tab is no longer shown; otherwise it is merged into _paramList, which
 * feeds the list view and keeps the same row order, so removals by index line up. Row buttons open
 * confirm dialogs whose Yes sends the matching server call, and a success removes the row or
 * updates it in place.
 */
using System.Collections;
using System.Collections.Generic;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

public class FriendScene : SceneRoot
{
    /// <summary>
    /// Tab order is fixed by GetTabIndex and GetTabListType: Friend is 0, OtherRequest is 1,
    /// MyRequest is 2. The numeric values here are what an int scene parameter selects, not tab
    /// indexes.
    /// </summary>
    enum FriendListType
    {
        None = 0,
        Friend,  // 友達
        MyRequest,  // 自分から
        OtherRequest,   // 相手から
    }

    [SerializeField]
    private ListContainer _friendList = null;
    [SerializeField]
    protected TabController _tabController = null;
    [SerializeField]
    private GameObject _noFriendLabelObj = null;
    [SerializeField]
    private GameObject _noReceivedRequestObj = null;
    [SerializeField]
    private GameObject _noSendRequestObj = null;
    [SerializeField]
    private GameObject _filterNoResultLabelObj = null;
    [SerializeField]
    private SortMenuButton _sortMenuButton = null;
    [SerializeField]
    private SortInfoButton _sortInfoButton = null;
    [SerializeField]
    private UILabel _friendNum = null;
    [SerializeField]
    private GameObject _filterButton = null; 
    

    public override BgmId bgmId
    {
        get
        {
            return BgmId.Common;
        }
    }

    public override bool triggerGC
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Tab whose rows are held in _paramList. Server replies compare against it to drop answers
    /// meant for a tab the user has already left.
    /// </summary>
    private FriendListType _currentListType = FriendListType.Friend;

    /// <summary>
    /// One-based page of the current tab that was last requested. ShowList resets it to 1 or
    /// increments it, and OnListFailure steps it back.
    /// </summary>
    private int _currentPage = 1;
    /// <summary>
    /// Comes from the last reply's pager. While it is true, a drag to the bottom requests nothing
    /// more.
    /// </summary>
    private bool _isLastPage = false;

    /// <summary>
    /// Rows of every page loaded so far for the current tab, kept in the same order as the list
    /// view's items. DeleteSelectedItem relies on this to remove both at one index.
    /// </summary>
    private List<FriendListItem.FriendListItemParam> _paramList = new List<FriendListItem.FriendListItemParam>();

    /// <summary>
    /// Set from each list reply and adjusted locally after an accept or a remove, so the counter
    /// changes without reloading the list.
    /// </summary>
    private int _currentFriendNum;              // 今いる友達数
    private int _friendLimit;                   // 友達リストの上限数
    
    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        // The scene file's list held a FriendListItem prefab.
        _friendList.SetListItemPrefab(Resources.Load<FriendListItem>("FriendListItem"));
        // It held the three tabs (friends, received and sent requests), wired to OnSelectTab.
        for (int i = _tabController.tabsCount; i < 3; i++)
        {
            GameObject tab = new GameObject("_tab" + GetTabListType(i)); tab.transform.parent = _tabController.transform;
            _tabController.Add(tab.AddComponent<TabItemLabel>());
        }
        _tabController.SetReceiver(gameObject, "OnSelectTab");
        base.Awake();
        WireTaps(new GameObject[] { _sortMenuButton.gameObject, _filterButton }, new string[] { "OnTapSort", "OnTapFilter" }); // as the scene file wired
    }

    public override void Init()
    {
        // Runs before the checks below so the base scene is set up before the explanation board
        // may open.
        base.Init();

        InitSort();

        TutorialManager.Explanation explanationType = TutorialManager.Explanation.Friend;
        bool isRead = Beltelio.Singleton<TutorialManager>.Instance.HasReadExplanation(explanationType);
        if (!isRead)
        {
            ExplanationBoardScene.Open(explanationType);
        }

        // Every open starts on the friends tab at page 1. InitWithParam can still pick another
        // tab.
        _currentPage = 1;
        _isLastPage = false;
        _currentListType = FriendListType.Friend;

        // Placeholder until the first reply calls SetFriendNum.
        _friendNum.text = "--/--";

        // Both handlers are removed again in Format. Without that, each reopening would subscribe
        // once more and every drag or filter change would trigger several loads.
        _friendList.onDragFinished += OnDragFinished;
        MyUserData.Instance.friendListFilterParam.onChangeFilter += OnChangeFilter;
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        // An int parameter is read as a FriendListType value: 2 opens sent requests and 3 opens
        // received requests. Any other parameter type keeps the Friend default.
        if (sceneParam is int)
        {
            _currentListType = (FriendListType)sceneParam;
        }
    }

    public override void InitAsync(System.Action onComplete)
    {
        // Selects the tab that matches the list type chosen in Init or InitWithParam, before the
        // base finishes loading.
        _tabController.ChangeTabView(GetTabIndex(_currentListType), isSet: true);
        base.InitAsync(onComplete);
    }

    public override void StartScene()
    {
        // Requests page 1 of the current tab. Rows appear only when the reply arrives.
        ShowList(false);

        base.StartScene();
    }

    public override void Format()
    {
        _friendList.Clear();
        _paramList.Clear();

        _friendList.onDragFinished -= OnDragFinished;
        MyUserData.Instance.friendListFilterParam.onChangeFilter -= OnChangeFilter;
        
        base.Format();
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_friend_list");
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    private void OnSelectTab(int tabIndex)
    {
        // Any index other than 0 or 1 maps to sent requests.
        FriendListType nextListType = GetTabListType(tabIndex);
        ShowList(nextListType, false);

        //「友達」なら絞り込みボタンを表示する (自分からと相手からのリクエストは絞り込みできないので)
        _filterButton.SetActive(nextListType == FriendListType.Friend);
    }

    /// <summary>
    /// リストの表示を切り替え
    /// </summary>
    /// <param name="isAdditive">デフォルトのリストに追加して表示するか</param>
    private void ShowList(bool isAdditive = false)
    {
        ShowList(_currentListType, isAdditive);
    }

    /// <summary>
    /// リストの表示を切り替え
    /// </summary>
    /// <param name="listType">リスト表示の種類</param>
    /// <param name="isAdditive">listTypeに指定したリストに追加して表示するか</param>
    private void ShowList(FriendListType listType, bool isAdditive)
    {
        // Hides every empty-state label first; SetList shows the right one again if the reply has
        // no rows.
        _noFriendLabelObj.SetActive(false);
        _noSendRequestObj.SetActive(false);
        _noReceivedRequestObj.SetActive(false);
        _filterNoResultLabelObj.SetActive(false);

        // Compares the old and new tab indexes. From Friend (0) to MyRequest (2) the slide goes
        // Right, from MyRequest back to Friend it goes Left, and reloading the same tab also goes
        // Right.
        SlideObject.slideDirection = GetTabIndex(_currentListType) <= GetTabIndex(listType) ? SlideObject.SlideDirection.Right : SlideObject.SlideDirection.Left;

        _currentListType = listType;

        // Additive loading keeps the rows already shown and asks for the next page. Otherwise both
        // the view and _paramList are emptied and loading restarts at page 1.
        if (isAdditive)
        {
            _currentPage++;
        }
        else
        {
            _currentPage = 1;

            _friendList.Clear();
            _paramList.Clear();
        }

        // FriendListType.None has no case, so it clears the list without sending a request.
        switch (_currentListType)
        {
            case FriendListType.Friend:
                SetFriendList();
                break;
            case FriendListType.OtherRequest:
                SetReceivedRequestList();
                break;
            case FriendListType.MyRequest:
                SetSendRequestList();
                break;
        }
    }

    private void SetFriendList()
    {
        // Sends the stored filter and sort with the page number, so every page of one load uses
        // the same criteria until a sort or filter change reloads from page 1.
        FriendServiceGenerated.New().List(
                _currentPage,
                (int)MyUserData.Instance.friendListFilterParam.positionFilter,
                (int)MyUserData.Instance.friendListFilterParam.trainingAndCollectionFilter,
                (int)MyUserData.Instance.friendListFilterParam.favoriteFilter,
                MyUserData.Instance.friendListFilterParam.leagueId,
                MyUserData.Instance.friendListFilterParam.blockId,
                MyUserData.Instance.friendListSort.order,
                GetCurrentSortColumn(),
                (friendNumInfo, dataList, pager) =>
                {
                    // The user may have switched tabs while this request was pending. Its rows
                    // would then land in another tab's list, so they are dropped.
                    if (_currentListType != FriendListType.Friend)
                    {
                        return;
                    }
                    _isLastPage = pager.isLastPage;

                    foreach (var data in dataList)
                    {
                        // Skips ids already held, so a row that appears on two neighboring pages
                        // shows only once.
                        if (!_paramList.Exists((param) =>
                                {
                                    return param.id == data.id;
                                })
                           )
                        {
                            _paramList.Add(
                                    new FriendListItem.FriendListItemParam(
                                        data,
                                        OpenProfileDialog,
                                        OpenSendMailDialog,
                                        OpenRemoveComfirmDialog,
                                        OpenChangeTrainingAndCollectionStatusComfirmDialog,
                                        ChangeFavoriteStatus,
                                        null,
                                        data
                                    )
                                );
                        }
                    }

                    // Rebuilds the view from all held rows, not only this page's, then updates the
                    // friend counter from the same reply.
                    SetList();
                    SetFriendNum(friendNumInfo);
                }, 
                (metadata) => OnListFailure(FriendListType.Friend, metadata)
        );
    }

    private void SetSendRequestList()
    {
        // Sent requests are not filtered; only the page and sort go to the server.
        FriendServiceGenerated.New().SendRequestList(
                _currentPage,
                MyUserData.Instance.friendListSort.order,
                GetCurrentSortColumn(),
                (friendNumInfo, dataList, pager) =>
                {
                    if (_currentListType != FriendListType.MyRequest)
                    {
                        return;
                    }
                    _isLastPage = pager.isLastPage;

                    foreach (var data in dataList)
                    {
                        if (!_paramList.Exists((param) =>
                                {
                                    return param.id == data.id;
                                })
                           )
                        {
                            _paramList.Add(
                                    new FriendListItem.FriendListItemParam(
                                        data,
                                        OpenProfileDialog,
                                        OpenCancelComfirmDialog,
                                        null,
                                        data
                                    )
                                );
                        }
                    }

                    SetList();
                    SetFriendNum(friendNumInfo);
                },
                (metadata) => OnListFailure(FriendListType.MyRequest, metadata)
        );
    }

    private void SetReceivedRequestList()
    {
        // Received requests are not filtered; only the page and sort go to the server.
        FriendServiceGenerated.New().ReceivedRequestList(
                _currentPage,
                MyUserData.Instance.friendListSort.order,
                GetCurrentSortColumn(),
                (friendNumInfo, dataList, pager) =>
                {
                    if (_currentListType != FriendListType.OtherRequest)
                    {
                        return;
                    }
                    _isLastPage = pager.isLastPage;

                    foreach (var data in dataList)
                    {
                        if (!_paramList.Exists((param) =>
                                {
                                    return param.id == data.id;
                                })
                           )
                        {
                            _paramList.Add(
                                    new FriendListItem.FriendListItemParam(
                                        data,
                                        OpenProfileDialog,
                                        OpenRejectConfirmDialog,
                                        OpenAcceptComfirmDialog,
                                        null,
                                        data
                                    )
                                );
                        }
                    }

                    SetList();
                    SetFriendNum(friendNumInfo);
                },
                (metadata) => OnListFailure(FriendListType.OtherRequest, metadata)
            );
    }

    /// <summary>
    /// A failed page of the list still shown: a later page keeps the rows already shown and steps
    /// the page back; on a first-page failure the list is emptied so the matching empty-state label
    /// shows instead of stale rows. A reply for a tab no longer shown changes no list.
    /// </summary>
    private void OnListFailure(FriendListType listType, Metadata metadata)
    {
        Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
        // The error is reported even for a tab the user has left, but only the shown tab's list is
        // changed.
        if (_currentListType != listType)
        {
            return;
        }
        // If page 3 fails, the page steps back to 2, so the next drag to the bottom asks for page
        // 3 again.
        if (1 < _currentPage)
        {
            _currentPage--;
            return;
        }
        _paramList.Clear();
        SetList();
    }

    private void OnDragFinished(float verticalScrollValue, float horizontalScrollValue)
    {
        // Ignores drags while a scene change is under way, so no page request starts for a scene
        // that is leaving.
        if (Beltelio.Singleton<SceneManager>.Instance.isChanging)
        {
            return;
        }

        // Loads the next page once the vertical scroll value reaches 1 and the server has not
        // reported the last page.
        if (
                1 <= verticalScrollValue 
                && !_isLastPage
           )
        {
            ShowList(true);
        }
    }

    private void SetList()
    {
        if (_paramList.Count == 0)
        {
            // On the friends tab, an empty result shows the no-match label when a filter is active
            // and the no-friends label when it is not. Each request tab has its own label.
            _filterNoResultLabelObj.SetActive(_currentListType == FriendListType.Friend 
                                              && MyUserData.Instance.friendListFilterParam.IsFiltering());
            _noFriendLabelObj.SetActive(_currentListType == FriendListType.Friend 
                                        && !MyUserData.Instance.friendListFilterParam.IsFiltering());
            _noSendRequestObj.SetActive(_currentListType == FriendListType.MyRequest);
            _noReceivedRequestObj.SetActive(_currentListType == FriendListType.OtherRequest);

            return;
        }
        
        // Copies the rows into a list of the base type, because a List of FriendListItemParam
        // cannot be passed where a List of ListItemParam is expected. The copy also stays
        // unchanged if _paramList changes before the coroutine runs.
        List<ListItemParam> itemParams = new List<ListItemParam>();
        foreach (var param in _paramList)
        {
            itemParams.Add(param);
        }

        StartCoroutine(CoSetList(itemParams));
    }

    private IEnumerator CoSetList(List<ListItemParam> items)
    {
        // Waits for the end of the frame before filling the view, so the whole accumulated list is
        // set in one go.
        yield return new WaitForEndOfFrame();
        _friendList.Set<FriendListItem>(items, reposition: false);
        // A first page slides in. A later page only repositions without resetting the scroll view,
        // so the user stays where they were.
        if (_currentPage == 1)
        {
            _friendList.StartSlide(10);
        }
        else
        {
            _friendList.Reposition(isResetScrollView: false);
        }
    }

    private void OpenAcceptComfirmDialog(ReceivedUserFriendRequestData data)
    {
        // No closes without action; only Yes sends the accept. The sender's name fills the
        // message.
        DialogWindow.Open(
                Localization.instance.Get("friend_accept_confirm_title"),
                string.Format(Localization.instance.Get("friend_accept_confirm_message"), data.fromPlayer.name),
                new Button.ButtonParams(Button.CommonButtonSpriteName.No, null, SeId.Cancel, false),
                new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, () => AcceptRequest(data), SeId.OK, true),
                null,
                true
        );
    }

    private void OpenRejectConfirmDialog(ReceivedUserFriendRequestData data)
    {
        DialogWindow.Open(
                Localization.instance.Get("friend_reject_confirm_title"),
                string.Format(Localization.instance.Get("friend_reject_confirm_message"), data.fromPlayer.name),
                new Button.ButtonParams(Button.CommonButtonSpriteName.No, null, SeId.Cancel, false),
                new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, () => RejectRequest(data), SeId.OK, true),
                null,
                true
        );
    }

    private void OpenCancelComfirmDialog(SendUserFriendRequestData data)
    {
        // A missing request opens no dialog.
        if (data == null)
        {
            return;
        }

        DialogWindow.Open(
                Localization.instance.Get("friend_cancel_confirm_title"),
                string.Format(Localization.instance.Get("friend_cancel_confirm_message"), data.targetPlayer.name),
                new Button.ButtonParams(Button.CommonButtonSpriteName.No, null, SeId.Cancel, false),
                new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, () => CancelRequest(data), SeId.OK, true),
                null,
                true
        );
    }

    private void OpenRemoveComfirmDialog(UserFriendData data)
    {
        // A missing friend opens no dialog.
        if (data == null)
        {
            return;
        }

        DialogWindow.Open(
                Localization.instance.Get("friend_remove_confirm_title"),
                string.Format(Localization.instance.Get("friend_remove_confirm_message"), data.targetPlayer.name),
                new Button.ButtonParams(Button.CommonButtonSpriteName.No, null, SeId.Cancel, false),
                new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, () => RemoveFriend(data), SeId.OK, true),
                null,
                true
        );
    }

    private void AcceptRequest(ReceivedUserFriendRequestData data)
    {
        // The request is identified by the sending user's id.
        FriendServiceGenerated.New().Accept(
                data.fromUser.id,
                () =>
                {
                    DialogWindow.Open(
                            Localization.instance.Get("friend_accept_success_title"),
                            Localization.instance.Get("friend_accept_success_message"),
                            new Button.ButtonParams(Button.CommonButtonSpriteName.Ok, null, SeId.Button, false),
                            null,
                            () =>
                            {
                                // The local count is raised without refetching: 12/50 becomes
                                // 13/50. The row is removed only after the success dialog closes.
                                _currentFriendNum++;
                                SetFriendNum(_currentFriendNum, _friendLimit);
                                DeleteSelectedItem(data.fromUser);
                            },
                            false
                    );
                },
                (metadata) =>
                {
                    // The sender withdrew the request before it was accepted. After the error
                    // dialog closes, the list reloads from page 1 so the withdrawn row disappears.
                    if (metadata.error.errorId == Obtero.Models.Data.ErrorData.ErrorId.UserFriendNotFoundRequest)
                    {
                        // すでに受けた友達リクエストが取り消された
                        Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.Error, 0);
                        DialogWindow.Open(
                                Localization.instance.Get("error_title"),
                                metadata.message,
                                null,
                                null,
                                () =>
                                {
                                    ShowList(false);
                                },
                                false
                            );
                    }
                    else
                    {
                        Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
                    }
                }
        );
    }

    private void RejectRequest(ReceivedUserFriendRequestData data)
    {
        FriendServiceGenerated.New().Reject(
                data.fromUser.id,
                () =>
                {
                    DialogWindow.Open(
                            Localization.instance.Get("friend_reject_success_title"),
                            Localization.instance.Get("friend_reject_success_message"),
                            new Button.ButtonParams(Button.CommonButtonSpriteName.Ok, null, SeId.Button, false),
                            null,
                            () =>
                            {
                                // Rejecting does not change the friend count, so only the row is
                                // removed.
                                DeleteSelectedItem(data.fromUser);
                            },
                            false
                    );
                },
                (metadata) =>
            {
                Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
            }
        );
    }

    private void CancelRequest(SendUserFriendRequestData data)
    {
        FriendServiceGenerated.New().Cancel(
                data.targetUser.id,
                () =>
                {
                    DialogWindow.Open(
                            Localization.instance.Get("friend_cancel_success_title"),
                            Localization.instance.Get("friend_cancel_success_message"),
                            new Button.ButtonParams(Button.CommonButtonSpriteName.Ok, null, SeId.Button, false),
                            null,
                            () =>
                            {
                                // Cancelling a sent request does not change the friend count, so
                                // only the row is removed.
                                DeleteSelectedItem(data.targetUser);
                            },
                            false
                    );
                },
                (metadata) =>
                {
                    Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
                }
        );
    }

    private void RemoveFriend(UserFriendData data)
    {
        FriendServiceGenerated.New().Remove(
                data.targetUser.id,
                () =>
                {
                    DialogWindow.Open(
                            Localization.instance.Get("friend_remove_success_title"),
                            Localization.instance.Get("friend_remove_success_message"),
                            new Button.ButtonParams(Button.CommonButtonSpriteName.Ok, null, SeId.Button, false),
                            null,
                            () =>
                            {
                                // Lowers the local count to match the removal, for example 13/50
                                // becomes 12/50, before dropping the row.
                                _currentFriendNum--;
                                SetFriendNum(_currentFriendNum, _friendLimit);
                                DeleteSelectedItem(data.targetUser);
                            },
                            false
                    );
                },
                (metadata) =>
                {
                    Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
                }
        );
    }

    private void OpenProfileDialog(long playerId)
    {
        Beltelio.Singleton<SceneManager>.Instance.AddScene<ProfileDialogWindow>(null,
                                                                             new ProfileDialogWindow.ProfileDialogSetting(
                                                                                 0,
                                                                                 playerId,
                                                                                 ProfileDialogWindow.ProfileDialogButtonSet.Default));
    }

    private void OpenSendMailDialog(long userId, string userName)
    {
        SendMailWindow.Open(userId, userName);
    }

    private FriendListType GetTabListType(int tabIndex)
    {
        switch (tabIndex)
        {
            case 0:
                return FriendListType.Friend;
            case 1:
                return FriendListType.OtherRequest;
        }

        // Any index above 1 maps to sent requests; GetTabIndex maps them back to 2.
        return FriendListType.MyRequest;
    }

    private int GetTabIndex(FriendListType listType)
    {
        switch (listType)
        {
            case FriendListType.Friend:
                return 0;
            case FriendListType.OtherRequest:
                return 1;
        }

        // Sent requests and None both map to index 2.
        return 2;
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

    //ソートメニューのラベルを表示します
    protected void ShowSortButtonLabelSprite()
    {
        _sortInfoButton.SetSprite(MyUserData.Instance.friendListSort);
    }

    public virtual void InitSort()
    {
        ShowSortButtonLabelSprite();
    }

    protected virtual SortType[] GetSortTypes()
    {
        // Only login time and school name are offered in the menu, although GetCurrentSortColumn
        // also maps a name sort.
        return new SortType[2]{ SortType.Login, SortType.SchoolName};
    }

    protected virtual void OnTapSort()
    {
        Beltelio.Singleton<SceneManager>.Instance.AddScene<SortSettingMenuWindow>(
            null,
            new SortSettingMenuWindow.Param(
                GetSortTypes(),
                OnSelectSort,
                MyUserData.Instance.friendListSort
            )
        );
    }

    //ソートを選択した時の処理
    private void OnSelectSort( SortUtil.SortInfo sortInfo)
    {
        MyUserData.Instance.friendListSort.Set(sortInfo);
        ShowSortButtonLabelSprite();
        // A new sort reloads from page 1, because pages already loaded were ordered by the old
        // sort.
        ShowList(false);
    }

    private FriendService.SortColumn GetCurrentSortColumn()
    {
        switch (MyUserData.Instance.friendListSort.type)
        {
            case SortType.Login:
                return FriendService.SortColumn.Login;
            case SortType.Name:
                return FriendService.SortColumn.Name;
            case SortType.SchoolName:
                return FriendService.SortColumn.SchoolName;
        }
        // Any sort type without its own case is sent as a login sort.
        return FriendService.SortColumn.Login;
    }

    /// <summary>
    /// 対象の要素を削除する
    /// </summary>
    private void DeleteSelectedItem(UserMinimumData userData)
    {
        // Matches rows by user id. If no row matches, for example because the list reloaded
        // meanwhile, nothing changes.
        int index = _paramList.FindIndex((item) => item.user.id == userData.id);
        if (index != -1)
        {
            _paramList.RemoveAt(index);
            // Removes the view item at the same index, which relies on _paramList and the view
            // items being in the same order.
            _friendList.RemoveItemAt(index, true, reposition: true, isResetScrollView: false);
            // Pulls the scroll view back inside its content, which is now shorter.
            _friendList.GetScrollView().RestrictWithinBounds(false);
            Vector2 scrollValues = _friendList.GetScrollValues();
            // Repeats the drag check at the new position, so a list shortened to its bottom loads
            // the next page if there is one.
            OnDragFinished(scrollValues.y, scrollValues.x);
        }
    }

    private void SetFriendNum(FriendNumInfoData friendNumInfo)
    {
        // A reply without count data leaves the previous counter shown.
        if (friendNumInfo != null)
        {
            SetFriendNum(friendNumInfo.friend, friendNumInfo.limit);
        }
    }

    private void SetFriendNum(int friendNum, int friendLimit)
    {
        if (_friendNum != null)
        {
            // The stored count and limit change only while the label exists, so the local
            // adjustments after accept or remove build on the last shown value.
            _currentFriendNum = friendNum;
            _friendLimit = friendLimit;
            _friendNum.text = string.Format("{0}/{1}", friendNum, friendLimit);
        }
    }

    /// <summary>
    /// 絞り込みメニューを開く
    /// </summary>
    private void OnTapFilter()
    {
        FriendListFilterWindow.Open(MyUserData.Instance.friendListFilterParam);
    }

    /// <summary>
    /// 絞り込みを変更した
    /// </summary>
    private void OnChangeFilter(FriendListFilterWindow.Param param)
    {
        // Copies each filter field into the stored filter, which the next SetFriendList request
        // reads, then reloads from page 1.
        MyUserData.Instance.friendListFilterParam.positionFilter = param.positionFilter;
        MyUserData.Instance.friendListFilterParam.trainingAndCollectionFilter = param.trainingAndCollectionFilter;
        MyUserData.Instance.friendListFilterParam.favoriteFilter = param.favoriteFilter;
        MyUserData.Instance.friendListFilterParam.leagueId = param.leagueId;
        MyUserData.Instance.friendListFilterParam.blockId = param.blockId;

        ShowList(false);
    }

    private void OpenChangeTrainingAndCollectionStatusComfirmDialog(FriendListItem friendItem)
    {
        // A true status means the feature is on now, so the message asks to turn it off, and false
        // asks to turn it on.
        string confirmMessage = friendItem.itemParam.trainingAndCollectionStatus 
            ? Localization.instance.Get("friend_training_and_collection_off_confirm_message") 
            : Localization.instance.Get("friend_training_and_collection_on_confirm_message");

        DialogWindow.Open(
                Localization.instance.Get("friend_change_training_and_collection_status_confirm_title"),
                string.Format(confirmMessage, friendItem.itemParam.player.name),
                new Button.ButtonParams(Button.CommonButtonSpriteName.No, null, SeId.Cancel, false),
                new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, () => ChangeTrainingAndCollectionStatus(friendItem), SeId.OK, true),
                null,
                true
        );
    }

    private void ChangeTrainingAndCollectionStatus(FriendListItem friendItem)
    {
        // Sends the opposite of the current status. The local flag and sprite change only after
        // the server succeeds, so a failure leaves the row unchanged.
        FriendServiceGenerated.New().ChangePairTrainingAndCollectionStatus(
                friendItem.itemParam.user.id,
                !friendItem.itemParam.trainingAndCollectionStatus,
                () =>
                {
                    friendItem.itemParam.trainingAndCollectionStatus = !friendItem.itemParam.trainingAndCollectionStatus;
                    friendItem.UpdateTrainingAndCollectionButtonSprite();
                },
                (meta) =>
                {
                    Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(meta);
                });
    }

    private void ChangeFavoriteStatus(FriendListItem friendItem)
    {
        // A clear shield blocks other input and the favorite button is disabled, so repeated taps
        // cannot send a second toggle while this one is pending.
        DisplayClearShield();
        friendItem.DisableFavoriteButton();
        FriendServiceGenerated.New().ChangeFavoriteStatus(
            friendItem.itemParam.user.id,
            !friendItem.itemParam.isFavoriteFriend,
            () =>
            {
                friendItem.itemParam.isFavoriteFriend = !friendItem.itemParam.isFavoriteFriend;
                //0.25秒遅らせてシールドを消す
                Invoke("HideClearShield",0.25f);
                friendItem.EnableFavoriteButtonWithDelay();
                friendItem.UpdateFavoriteButtonSprite();
            },
            (meta) =>
            {
                // On failure the shield is removed and the button re-enabled right away, and the
                // favorite flag is not changed.
                HideClearShield();
                friendItem.EnableFavoriteButtonImmediate();
                Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(meta);
            });
    }

    private void DisplayClearShield()
    {
        Beltelio.Singleton<ShieldManager>.Instance.DisplayClearShield();
    }

    private void HideClearShield()
    {
        Beltelio.Singleton<ShieldManager>.Instance.HideClearShield();
    }
}
