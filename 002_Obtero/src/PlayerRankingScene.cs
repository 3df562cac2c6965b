/*
 * Shows a player ranking for batters or pitchers, holding a window of consecutive pages in a
 * scrolling list. AddRanking is the entry point: it reads a page from the service state cache,
 * asks the server when the page is missing, and on the response calls itself again so the cached
 * page is merged at the head, at the tail or as a fresh list. Edge drags, the rank jumper and tab
 * or player-type changes all end in AddRanking, and type changes first wipe cache and list through
 * ApplyRankingType. The head and tail page numbers, at most _numMaxPages apart, are what every
 * merge reads and rewrites.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Obtero.Service;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero;

public class PlayerRankingScene : SceneRoot
{
    [SerializeField]
    private PlayerRankingList _rankList = null;
    [SerializeField]
    private UILabel _rankingTargetName = null;
    [SerializeField]
    private TabController _batterTabController = null;
    [SerializeField]
    private TabController _pitcherTabController = null;
    [SerializeField]
    private UILabel _ownRankUnit = null;
    [SerializeField]
    private NumberImage _ownRank = null;
    [SerializeField]
    private UILabel _ownLeague = null;
    [SerializeField]
    private UILabel _ownBlock = null;
    [SerializeField]
    private UILabel _lastUpdateDate = null;
    [SerializeField]
    private UISprite _changeButtonLabel;
    [SerializeField]
    private Button _rankSelectorButton;

    /// <summary>
    /// Largest number of pages the list holds at once; a merge that would exceed it drops pages
    /// from the far end. With 50, head 1 and tail 50, loading page 51 drops page 1.
    /// </summary>
    [Range(1, 1000)]
    [SerializeField]
    private int _numMaxPages = 50;

    /// <summary>
    /// The ranking type picks both the batter or pitcher side and its tab; playerId is sent with
    /// every ranking request.
    /// </summary>
    public class SceneParam
    {
        public PlayerRankingType playerRankingType;
        public long playerId;
    }

    private enum PlayerType
    {
        None,
        Pitcher,
        Batter
    }
    private long _currentPlayerId = 0;
    /// <summary>
    /// Each side remembers its own last ranking type, so switching between batters and pitchers
    /// returns to the tab last used on that side.
    /// </summary>
    private PlayerRankingType _currentBatterRankingType = PlayerRankingType.BattingAverage;
    private PlayerRankingType _currentPitcherRankingType = PlayerRankingType.Win;
    /// <summary>
    /// Inclusive range of pages now in the list. Both are -1 while the list is empty, which
    /// AddRanking reads as a call to build a fresh list. ApplyRankingType resets this initial 1
    /// through ClearList before the first load.
    /// </summary>
    private int _currentHeadPageNo = 1;
    private int _currentTailPageNo = 1;
    private PlayerType _currentPlayerType = PlayerType.None;
    /// <summary>
    /// Sort order to scroll to once a load finishes. It is kept in a field because a server round
    /// trip passes through OnSuccessRanking, which has no parameter for it.
    /// </summary>
    private int _scrollTargetSortOrder = 0;
    /// <summary>
    /// Completion callback from InitAsync, handed to the base InitAsync once a ranking response or
    /// failure arrives.
    /// </summary>
    private Action _onCompleteAtInitAsync = null;
    private ProfileService _svc = null;
    /// <summary>
    /// True only after a response with at least one entry; StartScene reapplies it to the jumper
    /// button.
    /// </summary>
    private bool _isJumperEnabled = false;
    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake();
        // The scene file gave the ranking list its row prefab.
        _rankList.SetListItemPrefab(Resources.Load<PlayerRankingListItem>("PlayerRankingListItem"));
        // as the scene file wired: the rank jumper and the batter/pitcher change button
        WireTaps(new GameObject[] { _rankSelectorButton.gameObject, _changeButtonLabel.gameObject }, new string[] { "OnTapSelector", "OnTapChangePlayer" });
        // Own-rank widgets stay hidden and blank until OnSuccessRanking fills them.
        _ownRank.gameObject.SetActive(false);
        _ownRankUnit.text = _lastUpdateDate.text = _ownLeague.text = _ownBlock.text = string.Empty;
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        // A direct cast, so any argument other than a SceneParam throws here.
        SceneParam param = (SceneParam)sceneParam;
        _currentPlayerId = param.playerId;
        // Win, EarnedRun and Strikeout select the pitcher side. Every other type, e.g. Homerun,
        // selects the batter side and becomes the batter tab's type, while the other side keeps
        // its default.
        switch (param.playerRankingType)
        {
            case PlayerRankingType.Win:
            case PlayerRankingType.EarnedRun:
            case PlayerRankingType.Strikeout:
                _currentPlayerType = PlayerType.Pitcher;
                _currentPitcherRankingType = param.playerRankingType;
                break;
            default:
                _currentPlayerType = PlayerType.Batter;
                _currentBatterRankingType = param.playerRankingType;
                break;
        }
    }

    public override void InitAsync(Action onComplete)
    {
        // Both tab controllers are set to their side's remembered type, e.g. Homerun to tab 1, so
        // a later side change shows the right tab. Only the current side's tabs are made visible.
        _batterTabController.ChangeTabView(RankingTypeToTabIndex(_currentBatterRankingType), true);
        _pitcherTabController.ChangeTabView(RankingTypeToTabIndex(_currentPitcherRankingType), true);

        _batterTabController.gameObject.SetActive(_currentPlayerType == PlayerType.Batter);
        _pitcherTabController.gameObject.SetActive(_currentPlayerType == PlayerType.Pitcher);

        // Init does not finish here. The callback is kept until the first ranking request succeeds
        // or fails.
        _onCompleteAtInitAsync = onComplete;
        // Format removes these subscriptions.
        _rankList.onDragFinished += OnDragFinished;
        _rankList.onSelectItem += OnSelectListItem;

        // The change button shows the side a tap switches to.
        _changeButtonLabel.spriteName = GetButtonSpriteNameByPlayerType(_currentPlayerType);
        _svc = ProfileServiceGenerated.New();

        ApplyRankingType();
    }

    public override void StartScene()
    {
        base.StartScene();
        _rankSelectorButton.IsEnabled = _isJumperEnabled;
    }

    public override void Format()
    {
        // With the service nulled, OnDragFinished ignores any drag that arrives after teardown.
        _svc = null;
        _rankList.onDragFinished -= OnDragFinished;
        _rankList.onSelectItem -= OnSelectListItem;
        ClearList();
        _currentPlayerType = PlayerType.None;
        base.Format();
    }

    private void ClearList()
    {
        // -1 on both page numbers marks the list as empty.
        _currentHeadPageNo = _currentTailPageNo = -1;
        _rankList.Clear();
    }

    /// <summary>
    /// Passes the stored InitAsync callback to the base InitAsync, and does nothing when InitAsync
    /// has not run.
    /// </summary>
    private void CallCompleteInitAsync()
    {
        if (_onCompleteAtInitAsync != null)
        {
            base.InitAsync(_onCompleteAtInitAsync);
        }
    }

    private void AddRanking(int pageNo, int scrollTargetSortOrder)
    {
        // Null means the page is not cached and must be requested. An empty list means it was
        // fetched and has no rows.
        List<SeasonPlayerRankingDetailData> datas = _svc.GetState().GetPlayerRankingPageData(pageNo);
        // Stored before any branch so the server path can read it back in CoUpdateAfterRankingAPI.
        _scrollTargetSortOrder = scrollTargetSortOrder;
        if (datas == null)
        {
            // OnSuccessRanking handles the response and calls AddRanking again for the same page
            // once it is cached.
            _svc.Ranking(pageNo, _currentPlayerId, GetRequestType(),
                OnSuccessRanking, OnFailureRanking);
        }
        else if (datas.Count == 0)
        {
            Debug.Log("no data. page no = " + pageNo);
            // Shows the empty placeholder and leaves the page window unchanged.
            _rankList.NoItemRootSetActive(true);
            return;
        }
        else if (_currentHeadPageNo == -1 && _currentTailPageNo == -1)
        {
            // With nothing shown, the page becomes the whole window, e.g. head = tail = 1 on the
            // first load, and the list slides in.
            RefreshList(pageNo, pageNo, datas);
        }
        else if (pageNo < _currentHeadPageNo)
        {
            InsertToHead(pageNo, datas);
        }
        else if (_currentHeadPageNo < pageNo)
        {
            // Any page after the head goes to AddToTail, which ignores pages at or before the
            // tail. OnJumpTo scrolls by itself for pages inside the window.
            AddToTail(pageNo, datas);
        }
        else
        {
            // The page equals the head page, so it is already shown and only the scroll moves.
            ScrollToSortOrder(_scrollTargetSortOrder);
        }
    }

    /// <summary>
    /// Fills the own-rank footer and then either asks the user to reload or merges the fetched
    /// page. A totalEntries of 0 shows the in_recording text, a rank of 0 or below shows the
    /// out_of_ranking text, and a positive rank is drawn as a number.
    /// </summary>
    private void OnSuccessRanking(SeasonPlayerRankingLargeData ownData,
        List<SeasonPlayerRankingDetailData> rankings, PagerData pager,
        DateTime updatedAt, bool needRefresh)
    {
        if (pager.totalEntries == 0)
        {
            _ownRank.gameObject.SetActive(false);
            _ownRankUnit.text = Localization.instance.Get("in_recording");
        }
        else if (ownData.rank <= 0)
        {
            _ownRank.gameObject.SetActive(false);
            _ownRankUnit.text = Localization.instance.Get("out_of_ranking");
        }
        else
        {
            _ownRank.gameObject.SetActive(true);
            _ownRank.SetNumber(ownData.rank);
            _ownRankUnit.text = "位";
        }
        // The jumper needs rows to jump to, so it is enabled only when the ranking is not empty.
        _isJumperEnabled = pager.totalEntries > 0;
        _rankSelectorButton.IsEnabled = _isJumperEnabled;
        _ownBlock.text = MyUserData.Instance.GetBlockData().name;
        _ownLeague.text = MyUserData.Instance.team.GetLeague().name;
        _lastUpdateDate.text = "最終更新日時：" + updatedAt.ToString("yy/MM/dd HH:mm");

        // With needRefresh, init completes at once and the fetched page is not merged. Only the
        // Yes button clears the list and reloads page 1 with scroll target 0.
        if (needRefresh)
        {
            CallCompleteInitAsync();
            var buttonParams = new Button.ButtonParams(Button.CommonButtonSpriteName.Yes,
                delegate { ClearList(); AddRanking(1, 0); },
                SeId.Button);
            DialogWindow.Open(Localization.instance.Get("ranking_confirm_refresh_title"),
                Localization.instance.Get("ranking_confirm_refresh_message"), buttonParams, null, null, true);
        }
        else
        {
            StartCoroutine(CoUpdateAfterRankingAPI());
        }
    }

    private IEnumerator CoUpdateAfterRankingAPI()
    {
        // Waits one frame before merging the page the response has just cached.
        yield return 0;
        // pager.currentPage is the page just fetched. The state now holds its rows, so this call
        // merges them instead of requesting again.
        AddRanking(_svc.GetState().playerRankingPager.currentPage, _scrollTargetSortOrder);
        CallCompleteInitAsync();
    }

    /// <summary>
    /// A failed request still completes init, so the scene is not left waiting.
    /// </summary>
    private void OnFailureRanking(Metadata meta)
    {
        CallCompleteInitAsync();
        SystemMessageManager.Instance.HandleError(meta);
    }

    public override void OnAndroidBackButton()
    {
        OnGlobalNaviBack();
    }

    public override void OnGlobalNaviBack()
    {
        SceneManager.Instance.BackScene();
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.MyPage;
    }

    /// <summary>
    /// Loads the next page when a drag ends at an edge. A vscroll of 0 or less means the top and 1
    /// or more means the bottom. Nothing loads before the pager's first page or after its last
    /// page.
    /// </summary>
    private void OnDragFinished(float vscroll, float hscroll)
    {
        // Drags can arrive after Format or before the first response, when there is no pager to
        // read.
        if (isDestroiedObject || _svc == null || _svc.GetState().playerRankingPager == null)
            return;

        if (vscroll <= 0 && _currentHeadPageNo > _svc.GetState().playerRankingPager.firstPage)
        {
            // The current first row is the scroll target, so the view returns to it after the
            // earlier page is inserted above.
            ListItemBase headItem = _rankList.GetItemAt(0, true);
            AddRanking(_currentHeadPageNo - 1, _rankList.GetSortOrderByListItem(headItem));
        }
        else if (vscroll >= 1 && _currentTailPageNo < _svc.GetState().playerRankingPager.lastPage)
        {
            // At the bottom, the target is the row after the current scroll head, or the head
            // itself when there is none. This keeps the view in place as rows are appended.
            ListItemBase headItem = _rankList.GetCurrentScrollHeadItem();
            int currentHeadItemIndex = _rankList.items.IndexOf(headItem);
            ListItemBase tailItem = _rankList.GetItemAt(currentHeadItemIndex + 1, true);
            AddRanking(_currentTailPageNo + 1, _rankList.GetSortOrderByListItem(tailItem != null ? tailItem : headItem));
        }
    }

    /// <summary>
    /// Stores the tab's type for the current side only and then reloads from page 1. Under None
    /// nothing is stored, but the reload still runs.
    /// </summary>
    private void OnSelectTab(int index)
    {
        switch (_currentPlayerType)
        {
            case PlayerType.Batter:
                _currentBatterRankingType = TabIndexToBatterRankingType(index);
                break;
            case PlayerType.Pitcher:
                _currentPitcherRankingType = TabIndexToPitcherRankingType(index);
                break;
        }
        ApplyRankingType();
    }

    private void OnChangePlayerType(PlayerType type)
    {
        if (_currentPlayerType == type)
        {
            return;
        }
        _changeButtonLabel.spriteName = GetButtonSpriteNameByPlayerType(type);
        // Resizes the sprite to the new image.
        _changeButtonLabel.MakePixelPerfect();
        _currentPlayerType = type;
        _batterTabController.gameObject.SetActive(type == PlayerType.Batter);
        _pitcherTabController.gameObject.SetActive(type == PlayerType.Pitcher);
        TabController controller = _currentPlayerType == PlayerType.Batter ? _batterTabController : _pitcherTabController;
        // Selects the side's current tab again so its view shows after being hidden.
        controller.ChangeTabView(controller.CurrentTab, true);
        ApplyRankingType();
    }

    /// <summary>
    /// Pitcher gets the batter sprite, and batter or None gets the pitcher sprite.
    /// </summary>
    private string GetButtonSpriteNameByPlayerType(PlayerType type)
    {
        return type == PlayerType.Pitcher ? "txt_rank_batter_blue" : "txt_rank_pitcher_blue";
    }

    /// <summary>
    /// Cached pages belong to the previous ranking type. They are cleared along with the list
    /// before page 1 is requested with scroll target 0.
    /// </summary>
    private void ApplyRankingType()
    {
        _rankingTargetName.text = GetRankingTargetName();
        _svc.GetState().ClearPlayerRankingDatas();
        ClearList();
        // Hides the placeholder that an earlier empty ranking may have shown.
        _rankList.NoItemRootSetActive(false);
        AddRanking(1, 0);
    }

    /// <summary>
    /// Merges an earlier page in front of the window, pulls in cached pages between it and the old
    /// head, and trims the tail to keep at most _numMaxPages. With 50, head 5, tail 54 and page 4,
    /// the window would hold 51 pages. The new tail becomes 4 + 50 - 1 = 53, and page 54's rows are
    /// removed from the end.
    /// </summary>
    private void InsertToHead(int pageNo, List<SeasonPlayerRankingDetailData> rankings)
    {
        if (_currentHeadPageNo <= pageNo)
        {
            return;
        }
        // A copy, so adding gap pages leaves the passed list unchanged.
        List<SeasonPlayerRankingDetailData> tmpList = new List<SeasonPlayerRankingDetailData>();
        tmpList.AddRange(rankings);

        int pageNumbers = (_currentTailPageNo - pageNo) + 1;
        int tailPageNo = -1;
        if (pageNumbers <= _numMaxPages)
        {
            tailPageNo = _currentTailPageNo;
        }
        else
        {
            tailPageNo = pageNo + _numMaxPages - 1;
        }

        // Collects the pages between the new page and the old head, e.g. 4 to 19 for page 3 with
        // head 20, and stops at the new tail.
        for (int i = pageNo + 1; i <= tailPageNo && i < _currentHeadPageNo; ++i)
        {
            List<SeasonPlayerRankingDetailData> targetRankings = _svc.GetState().GetPlayerRankingPageData(i);
            // If a gap page is not cached, the window cannot stay contiguous. The list is then
            // rebuilt with only the new page and no slide.
            if (targetRankings == null)
            {
                StartCoroutine(CoRefreshList(pageNo, pageNo, rankings, false));
                return;
            }
            tmpList.AddRange(targetRankings);
        }

        // Rows of each page past the new tail are counted from the cache and cut off, ending at
        // CountWithoutSpacer.
        if (tailPageNo < _currentTailPageNo)
        {
            int removeCount = 0;
            for (int i = tailPageNo + 1; i <= _currentTailPageNo; ++i)
            {
                removeCount += _svc.GetState().GetPlayerRankingPageRows(i);
            }
            _rankList.RemoveRange(_rankList.CountWithoutSpacer - removeCount, removeCount);
        }

        _rankList.InsertToHead(tmpList);
        _currentHeadPageNo = pageNo;
        _currentTailPageNo = tailPageNo;
        // 後続のスクロール先指定のため Grid を再生成しアイテム配置を確定させておく必要がある
        _rankList.Reposition(true);
        ScrollToSortOrder(_scrollTargetSortOrder);
    }

    /// <summary>
    /// Mirrors InsertToHead for a later page: gap pages are put in front and pages are trimmed from
    /// the head. With 50, head 1, tail 50 and page 51, the new head is 51 - 50 + 1 = 2 and page 1's
    /// rows are removed from the front.
    /// </summary>
    private void AddToTail(int pageNo, List<SeasonPlayerRankingDetailData> rankings)
    {
        if (pageNo <= _currentTailPageNo)
        {
            return;
        }

        List<SeasonPlayerRankingDetailData> tmpList = new List<SeasonPlayerRankingDetailData>();
        tmpList.AddRange(rankings);

        int pageNumbers = (pageNo - _currentHeadPageNo) + 1;
        int headPageNo = -1;
        if (pageNumbers <= _numMaxPages)
        {
            headPageNo = _currentHeadPageNo;
        }
        else
        {
            headPageNo = pageNo - _numMaxPages + 1;
        }

        // Goes backwards from the page before the new one down to the old tail. Inserting each
        // page at index 0 keeps the pages in ascending order.
        for (int i = pageNo - 1; i >= headPageNo && i > _currentTailPageNo; --i)
        {
            List<SeasonPlayerRankingDetailData> targetRankings = _svc.GetState().GetPlayerRankingPageData(i);
            if (targetRankings == null)
            {
                StartCoroutine(CoRefreshList(pageNo, pageNo, rankings, false));
                return;
            }
            tmpList.InsertRange(0, targetRankings);
        }

        // Rows of every page before the new head are removed from the start of the list.
        if (_currentHeadPageNo < headPageNo)
        {
            int removeCount = 0;
            for (int i = _currentHeadPageNo; i < headPageNo; ++i)
            {
                removeCount += _svc.GetState().GetPlayerRankingPageRows(i);
            }
            _rankList.RemoveRange(0, removeCount);
        }

        _rankList.AddToTail(tmpList);
        _currentHeadPageNo = headPageNo;
        _currentTailPageNo = pageNo;
        // 後続のスクロール先指定のため Grid を再生成しアイテム配置を確定させておく必要がある
        _rankList.Reposition(true);
        ScrollToSortOrder(_scrollTargetSortOrder);
    }

    private void RefreshList(int head, int tail, List<SeasonPlayerRankingDetailData> rankings)
    {
        StartCoroutine(CoRefreshList(head, tail, rankings));
    }

    /// <summary>
    /// Empties the list, waits one frame, then shows the given pages as the whole window. With
    /// slide, the list animates in. Without it, the list is laid out at once and scrolled to
    /// _scrollTargetSortOrder.
    /// </summary>
    private IEnumerator CoRefreshList(int head, int tail, List<SeasonPlayerRankingDetailData> rankings, bool slide = true)
    {
        ClearList();
        yield return 0;

        _currentHeadPageNo = head;
        _currentTailPageNo = tail;
        _rankList.AddToTail(rankings);
        if (slide)
        {
            StartSlide();
        }
        else
        {
            _rankList.Reposition(false);
            ScrollToSortOrder(_scrollTargetSortOrder);
        }
    }

    protected virtual void StartSlide()
    {
        _rankList.Reposition(true);
        _rankList.StartSlide(10);
    }

    private void ScrollToSortOrder(int sortOrder)
    {
        ListItemBase item = _rankList.GetItemFromOrder(sortOrder);
        _rankList.ScrollToItem(item);
    }

    /// <summary>
    /// The jumper covers all totalEntries rows and starts at the player's own sort order, or at -1
    /// when the rank is below 1.
    /// </summary>
    private void OnTapSelector()
    {
        if (_svc.GetState().ownPlayerRanking.rank < 1)
        {
            // 自分のランクがない場合は初期値のまま出す
            RankingJumperWindow.Open(
                new RankingJumperWindow.Param(
                     _svc.GetState().playerRankingPager.totalEntries, -1,
                     new RankingJumperWindow.OnJumpToDelegate(OnJumpTo), SpriteNameUtil.ColorType.Blue));
        }
        else
        {
            RankingJumperWindow.Open(
                new RankingJumperWindow.Param(
                _svc.GetState().playerRankingPager.totalEntries, _svc.GetState().ownPlayerRanking.sortOrder,
                new RankingJumperWindow.OnJumpToDelegate(OnJumpTo), SpriteNameUtil.ColorType.Blue));
        }
    }

    /// <summary>
    /// Maps the chosen sort order to its page. A negative page is ignored, and a page inside the
    /// window only scrolls. Any other page loads with the chosen row as the scroll target.
    /// </summary>
    private void OnJumpTo(int target)
    {
        int page = _svc.GetState().GetPlayerRankingPageNo(target);
        if (page < 0)
        {
            return;
        }

        if (_currentHeadPageNo <= page && page <= _currentTailPageNo)
        {
            ScrollToSortOrder(target);
        }
        else
        {
            AddRanking(page, target);
        }
    }

    /// <summary>
    /// From None it switches to batters.
    /// </summary>
    private void OnTapChangePlayer()
    {
        if (_currentPlayerType == PlayerType.Batter)
        {
            OnChangePlayerType(PlayerType.Pitcher);
        }
        else
        {
            OnChangePlayerType(PlayerType.Batter);
        }
    }

    /// <summary>
    /// A null row does nothing.
    /// </summary>
    private void OnSelectListItem(SeasonPlayerRankingDetailData data)
    {
        if (data != null)
        {
            var setting = new ProfileDialogWindow.ProfileDialogSetting(0L, data.player.id,
                ProfileDialogWindow.ProfileDialogButtonSet.Default, null, null, null, null, null, null, 0);
            SceneManager.Instance.AddScene<ProfileDialogWindow>(null, setting);
        }
    }

    /// <summary>
    /// Under None the pitcher type is sent.
    /// </summary>
    private PlayerRankingType GetRequestType()
    {
        return _currentPlayerType == PlayerType.Batter ? _currentBatterRankingType : _currentPitcherRankingType;
    }

    /// <summary>
    /// Any index outside 0 to 3 falls back to BattingAverage.
    /// </summary>
    private PlayerRankingType TabIndexToBatterRankingType(int index)
    {
        switch (index)
        {
            default:
            case 0: return PlayerRankingType.BattingAverage;
            case 1: return PlayerRankingType.Homerun;
            case 2: return PlayerRankingType.Ribby;
            case 3: return PlayerRankingType.Steal;
        }
    }

    /// <summary>
    /// Any index outside 0 to 2 falls back to Win.
    /// </summary>
    private PlayerRankingType TabIndexToPitcherRankingType(int index)
    {
        switch (index)
        {
            default:
            case 0: return PlayerRankingType.Win;
            case 1: return PlayerRankingType.EarnedRun;
            case 2: return PlayerRankingType.Strikeout;
        }
    }

    /// <summary>
    /// Inverse of both maps, which works because the two sides' tab positions line up: EarnedRun
    /// and Homerun are both tab 1. BattingAverage and any unlisted type fall to tab 0.
    /// </summary>
    private int RankingTypeToTabIndex(PlayerRankingType rankingType)
    {
        switch (rankingType)
        {
            default:
            case PlayerRankingType.Win: return 0;
            case PlayerRankingType.EarnedRun:
            case PlayerRankingType.Homerun: return 1;
            case PlayerRankingType.Strikeout:
            case PlayerRankingType.Ribby: return 2;
            case PlayerRankingType.Steal: return 3;
        }
    }

    private string GetRankingTargetName()
    {
        return _currentPlayerType == PlayerType.Batter
            ? _currentBatterRankingType.GetLabel()
            : _currentPitcherRankingType.GetLabel();
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_player_ranking");
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }
}
