/*
 * Shows a paged ranking list in one of three modes: team ranking in a block, interleague team
 * ranking in a league, or interleague block ranking. Pages of 30 rows are fetched through the
 * profile or interleague service and cached in that service's state. Every page request starts in
 * AddRanking, which lays out a cached page or asks the service for it; the success callback calls
 * AddRanking again a frame later to lay the page out. The list shows a window of consecutive
 * pages, at most _numMaxPages long, that grows at the head or tail when a drag reaches an end and
 * trims the far side. Header captions and values, a spacer row at a rank border and the footer
 * buttons all follow _rankingType and the bound team, block and league ids.
 */
using UnityEngine;
using System.Collections.Generic;
using Obtero.Models.State;
using System;
using Obtero.Service;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero;
using Beltelio;
using System.Collections;
using System.Linq;
using Obtero.Models;

/// <summary>チーム対抗順位画面スクリプト </summary>
public class TeamRankingScene : SceneRoot {
    /// <summary>
    /// One header slot: a root object holding a caption label and a value label. The Index enum
    /// gives each slot's position in _headerStatus, so the array must keep Left, Right, Center
    /// order (0, 1, 2), as Awake builds it.
    /// </summary>
    [System.Serializable] public class HeaderStatus {
        [SerializeField] private GameObject _root;
        [SerializeField] private UILabel _caption;
        [SerializeField] private UILabel _value;
        /// <summary>A slot as the scene file filled it: a root under the parent with its caption and value labels.</summary>
        public HeaderStatus(GameObject parent, string name) {
            _root = new GameObject(name); _root.transform.parent = parent.transform;
            _caption = NGUITools.AddChild<UILabel>(_root); _caption.name = "_caption";
            _value = NGUITools.AddChild<UILabel>(_root); _value.name = "_value";
        }
        public GameObject root { get { return _root; } }
        public UILabel caption { get { return _caption; } }
        public UILabel value { get { return _value; } }
        public enum Index {
            Left,
            Right,
            Center
        }
    }
    /// <summary>
    /// Selects which service, pager, request and list layout every switch in the scene uses. Team
    /// goes through the profile service; both interleague types go through the interleague service.
    /// </summary>
    public enum RankingType {
        InterleagueTeam,
        InterleagueBlock,
        Team
    }
    private delegate IEnumerator coroutine();
    /// <summary>
    /// Awake replaces whatever the inspector held with three new slots, in the order
    /// HeaderStatus.Index expects.
    /// </summary>
    [SerializeField] private HeaderStatus[] _headerStatus;
    /// <summary>[ヘッダ] / [リスト] のオブジェクト名</summary>
    [SerializeField] private GameObject _defaultListHeader;
    /// <summary>
    /// Shown instead of _defaultListHeader only in InterleagueBlock mode; UpdateHeaderCaption
    /// toggles the pair.
    /// </summary>
    [SerializeField] private GameObject _blockListHeader;
    /// <summary>最終更新日時</summary>
    [SerializeField] private UILabel _lastUpdateDate;
    /// <summary>順位リスト</summary>
    [SerializeField] private TeamRankingListContainer _listContainer;
    /// <summary>
    /// Sprite atlas passed to every footer button built in GetFooterParam.
    /// </summary>
    [SerializeField] private UIAtlas _buttonAtlas;

    /// <summary>表示可能ページ数</summary>
    [SerializeField][Range(1,1000)] private int _numMaxPages = 50;
    /// <summary>一番上に表示されているページ番号</summary>
    private int _currentHeadPageNo = 1;
    /// <summary>一番下に表示されているページ番号</summary>
    private int _currentTailPageNo = 1;

    /// <summary>
    /// Sort order to scroll to once a requested page is laid out. AddRanking stores it before any
    /// request, because the success coroutines and list builders read it later.
    /// </summary>
    private int _scrollTargetSortOrder = 0;
    /// <summary>
    /// Completion callback from InitAsync. It stays set until Format clears it, so every finished
    /// load passes it to base.InitAsync again.
    /// </summary>
    private System.Action _onCompleteAtInitAsync;

    private ProfileService _profileSvc;
    private InterleagueService _interleagueSvc;
    private RankingType _rankingType = RankingType.Team;

    /// <summary>
    /// True once the last response reported at least one entry. GetFooterParam reads it to decide
    /// whether to offer the jump button.
    /// </summary>
    private bool _enableShowJumperButton = false;

    /// <summary>
    /// Team handed in through InitWithParam. When null, the signed-in user's team is used.
    /// </summary>
    TeamLargeData _teamData = null;
    /// <summary>
    /// Rank border where a spacer row goes: the koshien line of the block in Team mode, the highest
    /// additional spot rank in InterleagueBlock mode, and 0 in InterleagueTeam mode.
    /// </summary>
    int _rankingSpacingLine = 0;
    /// <summary>
    /// Ids bound to the current request. Null means the request carries no value for that filter.
    /// Choosing another block in the dialog sets _teamId to null.
    /// </summary>
    int? _teamId;
    int? _blockId;
    int? _leagueId;

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        // relativeScenes is assigned before base.Awake runs, so the base class already has it when
        // it starts.
        base.Awake();
        // The scene file filled the header's left, right and centre slots and the list's row prefab.
        _headerStatus = new HeaderStatus[] { new HeaderStatus(gameObject, "_headerLeft"), new HeaderStatus(gameObject, "_headerRight"), new HeaderStatus(gameObject, "_headerCenter") };
        // Row prefab for every ranking item the container creates.
        _listContainer.SetListItemPrefab(Resources.Load<RankingListItem>("RankingListItem"));
        // as the scene file wired
        WireTaps("OnTapBack");
        // 最終更新日時欄を初期化
        _lastUpdateDate.text = string.Empty;

        // Shows the captions and list header for the default Team mode. Captions are set again
        // once InitWithParam or the dialog changes the mode.
        UpdateHeaderCaption();
    }

    /// <summary>初期化時に引き渡すパラメータを初期化</summary>
    public override void InitWithParam(object sceneParam)
    {
        // The parameter is one of two kinds. A TeamLargeData picks whose ranking to show; a
        // RankingType picks the mode. Any other value leaves Team mode and the user's own team.
        base.InitWithParam(sceneParam);
        if (sceneParam is TeamLargeData) {
            _teamData = (TeamLargeData)sceneParam;
        } else if (sceneParam is RankingType) {
            _rankingType = (RankingType)sceneParam;
        }
    }

    /// <summary>非同期非初期化</summary>
    public override void InitAsync(Action onComplete)
    {
        // Seasons without interleague only support the block team ranking, so any interleague mode
        // passed in is dropped here.
        if (MasterDataManager.currentSeason.HasInterleague() == false)
            _rankingType = RankingType.Team;

        // Paging is driven by drag ends. Format removes this handler.
        _listContainer.onDragFinished += OnDragFinished;

        _onCompleteAtInitAsync = onComplete;

        _profileSvc = ProfileServiceGenerated.New();
        ProfileState profileState = _profileSvc.GetState();
        // Cached pages from both services are cleared. Without this, AddRanking would find old
        // pages and never issue a fresh request on entry.
        profileState.ClearTeamRankingDatas();

        _interleagueSvc = InterleagueServiceGenerated.New();
        GameState gameState = _interleagueSvc.GetState();
        gameState.ClearTeamRankingDatas();
        gameState.ClearBlockRankingDatas();

        // Ids come from the passed team first, then from the user's team. If both are null, all
        // three ids stay null and requests go out without them.
        TeamLargeData data = _teamData ?? MyUserData.Instance.team;
        if (data != null) {
            _teamId = data.id;
            _blockId = data.blockId;
            _leagueId = data.GetLeagueId();
        }

        // Marks the window empty (-1/-1), so page 1 takes the RefreshList path with the slide-in
        // animation.
        ClearList();
        AddRanking(1, 0);
    }

    //---------------------- Private Method ----------------------//

    private void ClearList()
    {
        // -1 in both fields is the empty-window marker that AddRanking tests before choosing
        // RefreshList.
        _currentHeadPageNo = _currentTailPageNo = -1;
        _listContainer.Clear();
    }

    /// <summary>外から渡された <see cref="_onCompleteAtInitAsync" /> を実行する。</summary>
    private void CallCompleteInitAsync()
    {
        // Does nothing when InitAsync never stored a callback.
        if (_onCompleteAtInitAsync != null)
        {
            base.InitAsync(_onCompleteAtInitAsync);
        }
    }

    /// <summary>
    /// True when the scene object is gone, its service is null, or the pager for the current mode
    /// is null. Coroutines check this before they start, because they dereference the pager.
    /// </summary>
    private bool isDestroyed() {
        if (_rankingType == RankingType.Team) {
            if (isDestroiedObject || _profileSvc == null || _profileSvc.GetState().teamRankingPager == null)
                return true;
        }
        if (_rankingType == RankingType.InterleagueTeam) {
            if (isDestroiedObject || _interleagueSvc == null || _interleagueSvc.GetState().teamRankingPager == null)
                return true;
        }
        if (_rankingType == RankingType.InterleagueBlock) {
            if (isDestroiedObject || _interleagueSvc == null || _interleagueSvc.GetState().blockRankingPager == null)
                return true;
        }
        return false;
    }

    /// <summary>チーム対抗順位取得 成功</summary>
    private void OnSuccessTeamRanking(BlockDetailData block, TeamRankingNormalData ownTeamRank, List<TeamRankingData> rankings, PagerData pager, DateTime updatedAt, bool needRefresh)
    {
        // Unity reports a destroyed component as equal to null, so a response that arrives after
        // the scene is torn down stops here.
        if (this == null)
            return;

        // Set before SetupFooter so the rebuilt footer knows whether there is anything to jump to.
        _enableShowJumperButton = pager.totalEntries > 0;
        SetupFooter();
        ChangeHeader(false);

        string caption = string.Empty;
        string value = string.Empty;
        switch (_rankingType) {
        // The caption says "other block" when the shown block is not the user's block, "out of
        // ranking" for a rank of 0 or less, and the rank otherwise. The value is the block's
        // koshien border rank, or "no border" when that is 0 or less.
        case RankingType.Team:
            // 「自ブロック」の可否を取得
            if (MyUserData.Instance.GetBlockData() == null || MyUserData.Instance.GetBlockData().id != block.id)
                caption = Localization.instance.Get("other_block");
            else if (ownTeamRank.rank <= 0)
                caption = Localization.instance.Get("out_of_ranking");    // 「圏外」
            else
                caption = string.Format("{0}位", ownTeamRank.rank);

            // Also used by the list builders to place the spacer row after this rank.
            _rankingSpacingLine = block.koshienJoinableLine;
            if (_rankingSpacingLine > 0)
                value = string.Format("{0}位", _rankingSpacingLine);
            else
                value = Localization.instance.Get("team_ranking_no_koshien_spot_border_rank");    // 「該当なし」
            UpdateHeaderCaption();
            SetHeaderValue(caption, value);
            break;
        // The caption is the bound league's name, or "other league" when no league id is bound.
        // The value shows the user's rank only when the bound league is the user's league.
        case RankingType.InterleagueTeam:
            // 「自リーグ」の可否を取得
            if (_leagueId.HasValue) {
                var league = MasterDataManager.GetLeagueData(_leagueId.Value);
                caption = league.name;    // リーグ名
            } else {
                caption = Localization.instance.Get("other_league");
            }

            if (_leagueId.HasValue == false || MyUserData.Instance.league == null || MyUserData.Instance.league.id != _leagueId.Value)
                value = Localization.instance.Get("other_league_ranking");
            else if (ownTeamRank.rank <= 0)
                value = Localization.instance.Get("out_of_ranking");    // 「圏外」
            else
                value = string.Format("{0}位", ownTeamRank.rank);

            UpdateHeaderCaption();
            SetHeaderValue(caption, value);

            // This mode has no border, so no spacer row matches.
            _rankingSpacingLine = 0;
            break;
        }

        // Formatted as two-digit year/month/day followed by 24-hour time.
        _lastUpdateDate.text = "最終更新日時：" + updatedAt.ToString("yy/MM/dd HH:mm");

        // A refresh flag ends loading first and then asks the user. Confirming wipes the window
        // and reloads from page 1 at sort order 0. Declining keeps the list as it is and lays out
        // nothing new.
        if (needRefresh)
        {
            CallCompleteInitAsync();
            //リフレッシュの確認ダイアログを表示
            DialogWindow.Open(
                Localization.instance.Get("team_ranking_confirm_refresh_title"),
                Localization.instance.Get("team_ranking_confirm_refresh_message"),
                new Button.ButtonParams(
                    Button.CommonButtonSpriteName.Yes,
                    delegate()
                    {
                        ClearList();
                        AddRanking(1, 0);
                    },
                    SeId.Button
                ),
                null
            );
        }
        else {
            // The coroutine dereferences the pager, so it is not started once the scene or pager
            // is gone.
            if (isDestroyed())
                return;

            StartCoroutine(CoUpdateAfterTeamRankingAPI());
        }
    }
    IEnumerator CoUpdateAfterTeamRankingAPI() {
        // Waits one frame. AddRanking then reads the page from the state again: if it is there
        // now, it is laid out; if not, another request goes out.
        yield return 0;
        int currentPage = 0;
        switch (_rankingType) {
        case RankingType.Team:
            currentPage = _profileSvc.GetState().teamRankingPager.currentPage;
            break;
        case RankingType.InterleagueTeam:
            currentPage = _interleagueSvc.GetState().teamRankingPager.currentPage;
            break;
        }
        AddRanking(currentPage, _scrollTargetSortOrder);
        CallCompleteInitAsync();
    }

    /// <summary>チーム対抗順位取得 失敗</summary>
    private void OnFailureTeamRanking(Metadata metadata) {
        if (this == null)
            return;

        CallCompleteInitAsync();
        SystemMessageManager.Instance.HandleError(metadata);
    }

    /// <summary>上部へページを挿入する。</summary>
    private void InsertToHead(int pageNo, List<TeamRankingData> rankings) {
        // Only pages before the current head are handled here. A page at or after the head is left
        // alone.
        if (_currentHeadPageNo <= pageNo) {
            return;
        }
        var allRankings = new List<TeamRankingData>();
        allRankings.AddRange(rankings);

        // Length of the window if it spanned from the new page to the current tail. Example: head
        // 5, tail 7, page 4 gives 4 pages.
        var numPages = _currentTailPageNo - pageNo + 1;

        var to = -1;
        // 挿入する分だけ先頭を削る場合
        if (numPages <= _numMaxPages) {
            to = _currentTailPageNo;
        }
        // 上限を超えて挿入する場合
        else {
            to = pageNo + _numMaxPages - 1;
        }

        // Fills any gap between the new page and the current head from the cache, such as a jump
        // from page 5 to page 2 that needs pages 3 and 4. With head 5 and page 4 the loop does not
        // run.
        for (var i = pageNo + 1; i <= to && i < _currentHeadPageNo; i++) {
            List<TeamRankingData> data = null;
            switch (_rankingType) {
            case RankingType.Team:
                data = _profileSvc.GetState().GetTeamRankingPageData(i);
                break;
            case RankingType.InterleagueTeam:
                data = _interleagueSvc.GetState().GetTeamRankingPageData(i);
                break;
            }
            // A gap page that is not cached cannot be stitched in, so the window restarts with
            // only the new page, without the slide animation.
            if (data == null) {
                // データが取れない場合
                RefreshList(pageNo, pageNo, rankings, false);
                return;
            }
            allRankings.AddRange(data);
        }

        // 下側から上の件数分を削除する
        if (to < _currentTailPageNo) {
            // Counts the rows of every page past to, then removes that many rows from the end of
            // the list. Spacers are not counted.
            var removeRows = 0;
            for (var i = to + 1; i <= _currentTailPageNo; i++) {
                switch (_rankingType) {
                case RankingType.Team:
                    removeRows += _profileSvc.GetState().GetTeamRankingPageRows(i);
                    break;
                case RankingType.InterleagueTeam:
                    removeRows += _interleagueSvc.GetState().GetTeamRankingPageRows(i);
                    break;
                }
            }
            // ボタンなどのゲームオブジェクトを削除する
            _listContainer.RemoveRange(_listContainer.CountWithoutSpacer - removeRows, removeRows, true, true, true);
        }

        var spacerIndex = 0;
        for (var i = 0; i < allRankings.Count; i++) {
            var teamRanking = allRankings[i];
            // Each row goes in at index i, so the combined pages land above the existing rows in
            // their own order.
            _listContainer.Insert<RankingListItem>(i, true, false, new RankingListItem.Param(
                teamRanking,
                OnSelectListItem
            ));
            // Records where the border row sits. The spacer is inserted only when that index is
            // above 0.
            if (teamRanking.teamRanking.sortOrder == _rankingSpacingLine)
                spacerIndex = i;
        }
        // スペーサーを作る
        if (spacerIndex > 0)
            _listContainer.InsertSpacer(_rankingType, _rankingSpacingLine, spacerIndex);

        _currentHeadPageNo = pageNo;
        _currentTailPageNo = to;

        // Lays out again and then scrolls to the stored sort order, so the view stays on the row
        // the drag or jump was aiming at.
        _listContainer.Reposition(true, true, 0);
        ScrollToSortOrder(_scrollTargetSortOrder);
    }

    /// <summary>下部にページを追加する。</summary>
    private void AddToTail(int pageNo, List<TeamRankingData> rankings) {
        // Only pages after the current tail are handled. A page inside the window returns here
        // untouched.
        if (_currentTailPageNo >= pageNo) {
            return;
        }
        var allRankings = new List<TeamRankingData>();
        allRankings.AddRange(rankings);

        // Length of the window if it spanned from the current head to the new page. Example: head
        // 1, tail 3, page 4 gives 4 pages.
        var numPages = pageNo - _currentHeadPageNo + 1;

        var from = -1;
        // 追加する分だけ末尾を削る場合
        if (numPages <= _numMaxPages) {
            from = _currentHeadPageNo;
        }
        // 上限を超えて追加する場合
        else {
            from = pageNo - _numMaxPages + 1;
        }

        // Fills gap pages between the tail and the new page from the cache, walking backwards.
        // InsertRange(0) keeps them ahead of the new page in ascending order.
        for (var i = pageNo - 1; i >= from && i > _currentTailPageNo; i--) {
            List<TeamRankingData> data = null;
            switch (_rankingType) {
            case RankingType.Team:
                data = _profileSvc.GetState().GetTeamRankingPageData(i);
                break;
            case RankingType.InterleagueTeam:
                data = _interleagueSvc.GetState().GetTeamRankingPageData(i);
                break;
            }
            if (data == null) {
                // データが取れない場合
                RefreshList(pageNo, pageNo, rankings, false);
                return;
            }
            allRankings.InsertRange(0, data);
        }

        // 上から下の件数分を削除する
        if (_currentHeadPageNo < from) {
            var removeRows = 0;
            for (var i = _currentHeadPageNo; i < from; i++) {
                switch (_rankingType) {
                case RankingType.Team:
                    removeRows += _profileSvc.GetState().GetTeamRankingPageRows(i);
                    break;
                case RankingType.InterleagueTeam:
                    removeRows += _interleagueSvc.GetState().GetTeamRankingPageRows(i);
                    break;
                }
            }
            // ボタンなどのゲームオブジェクトを削除する
            _listContainer.RemoveRange(0, removeRows, true, true, true);
        }

        for (var i = 0; i < allRankings.Count; i++) {
            var teamRanking = allRankings[i];
            _listContainer.Add<RankingListItem>(new RankingListItem.Param(teamRanking, OnSelectListItem), false);
            // The spacer follows the row whose sortOrder + 1 equals the border. For a border of 5,
            // that is the row with sortOrder 4.
            if (teamRanking.teamRanking.sortOrder + 1 == _rankingSpacingLine)
                _listContainer.AddSpacer(_rankingType, _rankingSpacingLine, false);
        }

        _currentHeadPageNo = from;
        _currentTailPageNo = pageNo;

        _listContainer.Reposition(true, true, 0);
        ScrollToSortOrder(_scrollTargetSortOrder);
    }

    /// <summary>現在の表示リストをリフレッシュする。</summary>
    private void RefreshList(int head, int tail, List<TeamRankingData> rankings, bool slide = true) {
        // Returns without a rebuild when the scene or its pager is gone.
        if (isDestroyed()) {
            return;
        }
        StartCoroutine(CoRefreshList(head, tail, rankings, slide));
    }
    IEnumerator CoRefreshList(int head, int tail, List<TeamRankingData> rankings, bool slide = true) {
        // Empties the list and waits a frame before refilling. The window fields are set only
        // after the wait, so they stay -1 while the list is empty.
        ClearList();
        yield return 0;
        _currentHeadPageNo = head;
        _currentTailPageNo = tail;
        for (var i = 0; i < rankings.Count; i++) {
            var teamRankingData = rankings[i];
            _listContainer.Add<RankingListItem>(new RankingListItem.Param(teamRankingData, OnSelectListItem), false);
            if (teamRankingData.teamRanking.sortOrder + 1 == _rankingSpacingLine)
                _listContainer.AddSpacer(_rankingType, _rankingSpacingLine, true);
        }
        // slide is true only when AddRanking fills an empty window. Gap-recovery rebuilds skip the
        // animation and jump straight to the target row.
        if (slide)
            StartSlide();
        else {
            _listContainer.Reposition(false, true, 0);
            ScrollToSortOrder(_scrollTargetSortOrder);
        }
    }

    /// <summary> 対抗戦順位取得リストアイテムタップ時にTownTopへチーム情報を渡して遷移</summary>
    private void OnSelectListItem(TeamRankingData data) {
        // Rows whose data is null are ignored. Block rows are created with a null callback and
        // never call this.
        if (data != null)
            _profileSvc.GetState().ChangeSceneToTeamTop((int?)data.team.id);
    }

    /// <summary>ブロック対抗順位取得 成功</summary>
    private void OnSuccessBlockRanking(BlockRankingNormalData ownBlockRank, List<BlockRankingData> rankings, PagerData pager, DateTime updatedAt, bool needRefresh)
    {
        if (this == null)
            return;

        _enableShowJumperButton = pager.totalEntries > 0;
        SetupFooter();
        ChangeHeader(false);

        // The border is the highest interleagueBlockRank among the additional koshien spots. For
        // spot ranks 2, 5 and 3, the border is 5. With no spots it stays 0 and no spacer is
        // placed.
        _rankingSpacingLine = 0;
        var gameState = _interleagueSvc.GetState();
        if (gameState.additionalKoshienSpots != null) {
            foreach(var additionalKoshienSpot in gameState.additionalKoshienSpots) {
                if (additionalKoshienSpot.interleagueBlockRank > _rankingSpacingLine)
                    _rankingSpacingLine = additionalKoshienSpot.interleagueBlockRank;
            }
        }

        string caption = string.Empty;
        string value = string.Empty;

        // キャプション
        if (_leagueId.HasValue) {
            var league = MasterDataManager.GetLeagueData(_leagueId.Value);
            caption = league.name;    // リーグ名
        } else {
            caption = Localization.instance.Get("other_league");
        }
        // 値
        if ((_teamId.HasValue && MyUserData.Instance.teamId != _teamId.Value) || 
            (_blockId.HasValue && (MyUserData.Instance.team == null || MyUserData.Instance.team.blockId != _blockId.Value))) {
            value = Localization.instance.Get("other_league_ranking");
        } else if (ownBlockRank.rank <= 0) {
            value = Localization.instance.Get("out_of_ranking");    // 「圏外」
        } else {
            value = string.Format("{0}位", ownBlockRank.rank);
        }
        UpdateHeaderCaption();
        SetHeaderValue(caption, value);

        _lastUpdateDate.text = "最終更新日時：" + updatedAt.ToString("yy/MM/dd HH:mm");

        // Same confirm-and-reload flow as the team ranking callback.
        if (needRefresh)
        {
            CallCompleteInitAsync();
            //リフレッシュの確認ダイアログを表示
            DialogWindow.Open(
                Localization.instance.Get("team_ranking_confirm_refresh_title"),
                Localization.instance.Get("team_ranking_confirm_refresh_message"),
                new Button.ButtonParams(
                    Button.CommonButtonSpriteName.Yes,
                    delegate()
                    {
                        ClearList();
                        AddRanking(1, 0);
                    },
                    SeId.Button
                ),
                null
            );
        }
        else {
            if (isDestroyed())
                return;

            StartCoroutine(CoUpdateAfterBlockRankingAPI());
        }
    }
    IEnumerator CoUpdateAfterBlockRankingAPI() {
        yield return 0;
        int currentPage = 0;
        // Block mode always reads the interleague block pager.
        currentPage = _interleagueSvc.GetState().blockRankingPager.currentPage;
        AddRanking(currentPage, _scrollTargetSortOrder);
        CallCompleteInitAsync();
    }

    /// <summary>ブロック対抗順位取得 失敗</summary>
    private void OnFailureBlockRanking(Metadata metadata) {
        if (this == null)
            return;

        CallCompleteInitAsync();
        SystemMessageManager.Instance.HandleError(metadata);
    }
    /// <summary>
    /// Block version of the head insert. Window arithmetic, gap fill, fallback and trimming are the
    /// same as for team rows, using the block page cache.
    /// </summary>
    private void InsertToHead(int pageNo, List<BlockRankingData> rankings) {
        if (_currentHeadPageNo <= pageNo) {
            return;
        }
        var allRankings = new List<BlockRankingData>();
        allRankings.AddRange(rankings);

        var numPages = _currentTailPageNo - pageNo + 1;

        var to = -1;
        // 挿入する分だけ先頭を削る場合
        if (numPages <= _numMaxPages) {
            to = _currentTailPageNo;
        }
        // 上限を超えて挿入する場合
        else {
            to = pageNo + _numMaxPages - 1;
        }

        for (var i = pageNo + 1; i <= to && i < _currentHeadPageNo; i++) {
            var data = _interleagueSvc.GetState().GetBlockRankingPageData(i);
            if (data == null) {
                // データが取れない場合
                RefreshList(pageNo, pageNo, rankings, false);
                return;
            }
            allRankings.AddRange(data);
        }

        // 下側から上の件数分を削除する
        if (to < _currentTailPageNo) {
            var removeRows = 0;
            for (var i = to + 1; i <= _currentTailPageNo; i++) {
                removeRows += _interleagueSvc.GetState().GetBlockRankingPageRows(i);
            }
            // ボタンなどのゲームオブジェクトを削除する
            _listContainer.RemoveRange(_listContainer.CountWithoutSpacer - removeRows, removeRows, true, true, true);
        }

        for (var i = 0; i < allRankings.Count; i++) {
            var blockRanking = allRankings[i];
            // スペーサーを設置する
            if (blockRanking.blockRanking.sortOrder + 1 == _rankingSpacingLine) {
                _listContainer.InsertSpacer(_rankingType, _rankingSpacingLine, i);
            }
            // Block rows get no select callback, so tapping them opens nothing.
            _listContainer.Insert<RankingListItem>(i, true, false, new RankingListItem.Param(
                blockRanking,
                null
            ));
        }

        _currentHeadPageNo = pageNo;
        _currentTailPageNo = to;

        _listContainer.Reposition(true, true, 0);
        ScrollToSortOrder(_scrollTargetSortOrder);
    }

    /// <summary>下部にページを追加する。</summary>
    private void AddToTail(int pageNo, List<BlockRankingData> rankings) {
        if (_currentTailPageNo >= pageNo) {
            return;
        }
        var allRankings = new List<BlockRankingData>();
        allRankings.AddRange(rankings);

        var numPages = pageNo - _currentHeadPageNo + 1;

        var from = -1;
        // 追加する分だけ末尾を削る場合
        if (numPages <= _numMaxPages) {
            from = _currentHeadPageNo;
        }
        // 上限を超えて追加する場合
        else {
            from = pageNo - _numMaxPages + 1;
        }

        for (var i = pageNo - 1; i >= from && i > _currentTailPageNo; i--) {
            var data = _interleagueSvc.GetState().GetBlockRankingPageData(i);
            if (data == null) {
                // データが取れない場合
                RefreshList(pageNo, pageNo, rankings, false);
                return;
            }
            allRankings.InsertRange(0, data);
        }

        // 上から下の件数分を削除する
        if (_currentHeadPageNo < from) {
            var removeRows = 0;
            for (var i = _currentHeadPageNo; i < from; i++) {
                removeRows += _interleagueSvc.GetState().GetBlockRankingPageRows(i);
            }
            // ボタンなどのゲームオブジェクトを削除する
            _listContainer.RemoveRange(0, removeRows, true, true, true);
        }

        for (var i = 0; i < allRankings.Count; i++) {
            var blockRanking = allRankings[i];
            _listContainer.Add<RankingListItem>(new RankingListItem.Param(blockRanking, null), false);
            // スペーサーを設置する
            if (blockRanking.blockRanking.sortOrder + 1 == _rankingSpacingLine)
                _listContainer.AddSpacer(_rankingType, _rankingSpacingLine, false);
        }

        _currentHeadPageNo = from;
        _currentTailPageNo = pageNo;

        _listContainer.Reposition(true, true, 0);
        ScrollToSortOrder(_scrollTargetSortOrder);
    }

    /// <summary>現在の表示リストをリフレッシュする。</summary>
    private void RefreshList(int head, int tail, List<BlockRankingData> rankings, bool slide = true) {
        if (isDestroyed()) {
            return;
        }
        StartCoroutine(CoRefreshList(head, tail, rankings, slide));
    }
    /// <summary>
    /// Same clear, wait one frame, then refill as the team version. Spacers follow the row just
    /// above the border.
    /// </summary>
    IEnumerator CoRefreshList(int head, int tail, List<BlockRankingData> rankings, bool slide = true) {
        ClearList();
        yield return 0;
        _currentHeadPageNo = head;
        _currentTailPageNo = tail;
        for (var i = 0; i < rankings.Count; i++) {
            var blockRankingData = rankings[i];
            _listContainer.Add<RankingListItem>(new RankingListItem.Param(blockRankingData, null), false);
            if (blockRankingData.blockRanking.sortOrder + 1 == _rankingSpacingLine)
                _listContainer.AddSpacer(_rankingType, _rankingSpacingLine, true);
        }
        if (slide)
            StartSlide();
        else {
            _listContainer.Reposition(false, true, 0);
            ScrollToSortOrder(_scrollTargetSortOrder);
        }
    }

    /// <summary>廃棄</summary>
    public override void Format()
    {
        // Drops the init callback, the drag handler added in InitAsync and the passed team before
        // the base class tears down.
        _onCompleteAtInitAsync = null;
        _listContainer.onDragFinished -= OnDragFinished;
        _teamData = null;
        base.Format();
    }

    //----- 共通部系 -----//

    /// <summary>ヘッダタイプ取得</summary>
    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    /// <summary>ヘッダ文取得</summary>
    public override string GetHeader()
    {
        // Team mode and any unknown mode use the block team ranking title.
        switch (_rankingType) {
        case RankingType.InterleagueTeam:
            return Localization.instance.Get("header_interleague_team_ranking");
        case RankingType.InterleagueBlock:
            return Localization.instance.Get("header_interleague_block_ranking");
        default:
            return Localization.instance.Get("header_team_ranking");
        }
    }
    /// <summary>戻るボタン押下</summary>
    private void OnTapBack()
    {
        SceneManager.Instance.BackScene();
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.Town;
    }

    /// <summary>共通ナビ「戻る」</summary>
    public override void OnGlobalNaviBack()
    {
        SceneManager.Instance.BackScene();
    }

    protected override SceneRoot.FooterParam GetFooterParam() {
        Button.ButtonParams leftButtonParams = null;
        // The left button is the jumper when entries exist and the mode is not InterleagueBlock.
        // InterleagueBlock always gets the interleague help button instead. Team modes with no
        // entries get no left button.
        if (_enableShowJumperButton && _rankingType != RankingType.InterleagueBlock) {
            leftButtonParams = new Button.ButtonParams(
                "btn_sub_txt_ranking_jump",
                OnTapShowJumper,
                SeId.Button,
                false,
                _buttonAtlas
            );
        } else if (_rankingType == RankingType.InterleagueBlock) {
            leftButtonParams = new Button.ButtonParams(
                "btn_sub_txt_about_interleague",
                OnClickAboutKoshienSlot,
                SeId.Button,
                false,
                _buttonAtlas
            );
        }
        // 他ブロック
        Button.ButtonParams rightButtonParams = null;
        // Interleague seasons draw the right button on a blank base with a separate change-ranking
        // sprite. Other seasons use the other-block sprite alone.
        if (MasterDataManager.currentSeason.HasInterleague()) {
            rightButtonParams = new Button.ButtonParams(
                "blank",
                OnClickShowOtherBlock,
                SeId.Button,
                false,
                _buttonAtlas,
                "btn_changeranking",
                _buttonAtlas
            );
        } else {
            rightButtonParams = new Button.ButtonParams(
                "btn_sub_brown_txt_other_block",
                OnClickShowOtherBlock,
                SeId.Button,
                false,
                _buttonAtlas
            );
        }

        // Without a left button, the footer is built with only the right button.
        if (leftButtonParams != null) {
            return new FooterParam(CommonScene.FooterType.High, true
                                   , leftButtonParams, rightButtonParams);
        } else {
            return new FooterParam(CommonScene.FooterType.High, true
                                   , rightButtonParams);
        }
    }
    /// <summary> ジャンプボタン押下時にジャンパー表示 </summary>
    private void OnTapShowJumper()
    {
        // Block mode never opens the jumper.
        if(_rankingType != RankingType.InterleagueBlock) {
            TeamRankingNormalData ownTeamRanking = null;
            int totalEntries = 0;
            switch (_rankingType) {
            case RankingType.Team:
                ownTeamRanking = _profileSvc.GetState().ownTeamRanking;
                totalEntries = _profileSvc.GetState().teamRankingPager.totalEntries;
                break;
            case RankingType.InterleagueTeam:
                ownTeamRanking = _interleagueSvc.GetState().ownTeamRanking;
                totalEntries = _interleagueSvc.GetState().teamRankingPager.totalEntries;
                break;
            }
            // The user's own position is offered only when the shown block is the user's block,
            // the user has a rank of 1 or more, and the scene is not showing another team. The
            // team check compares references. In every other case -1 is passed.
            if(MyUserData.Instance.GetBlockData() != null &&
               _blockId == MyUserData.Instance.GetBlockData().id &&
               ownTeamRanking != null && ownTeamRanking.rank >= 1 &&
               (_teamData == null || MyUserData.Instance.team == _teamData)) {
                RankingJumperWindow.Open(
                    new RankingJumperWindow.Param(
                        totalEntries,
                        ownTeamRanking.GetSortOrder(),
                        new RankingJumperWindow.OnJumpToDelegate(this.OnJumpTo)
                    )
                );
            } else {
                RankingJumperWindow.Open(
                    new RankingJumperWindow.Param(
                        totalEntries,
                        -1,
                        new RankingJumperWindow.OnJumpToDelegate(this.OnJumpTo)
                    )
                );
            }
        }
    }

    /// <summary>ジャンプ先のタブを選択状態またはページを表示し、ターゲットの順位へスクロールする。</summary>
    private void OnJumpTo(int target) {
        // The state maps a target sort order to a page number. A negative result means no page was
        // found, and the jump is ignored.
        var pageNo = -1;
        switch (_rankingType) {
        case RankingType.Team:
            pageNo = _profileSvc.GetState().GetTeamRankingPageNo(target);
            break;
        case RankingType.InterleagueTeam:
            pageNo = _interleagueSvc.GetState().GetTeamRankingPageNo(target);
            break;
        case RankingType.InterleagueBlock:
            pageNo = _interleagueSvc.GetState().GetBlockRankingPageNo(target);
            break;
        }
        if (0 <= pageNo) {
            // A target inside the loaded window only scrolls. Any other page goes through
            // AddRanking, which extends or rebuilds the window and then scrolls to target.
            if (_currentHeadPageNo <= pageNo && pageNo <= _currentTailPageNo) {
                ScrollToSortOrder(target);
            } else {
                AddRanking(pageNo, target);
            }
        }
    }

    private void OnDragFinished(float verticalScrollValue, float horizontalScrollValue) {
        // Drags are ignored while the scene is switching or the pager is gone, since the pager is
        // read below.
        if (isDestroyed() || SceneManager.Instance.isChanging) {
            return;
        }
        PagerData pager = null;
        switch (_rankingType) {
        case RankingType.Team:
            pager = _profileSvc.GetState().teamRankingPager;
            break;
        case RankingType.InterleagueTeam:
            pager = _interleagueSvc.GetState().teamRankingPager;
            break;
        case RankingType.InterleagueBlock:
            pager = _interleagueSvc.GetState().blockRankingPager;
            break;
        }

        // 0 means the top edge and 1 means the bottom edge. Values in between load nothing.
        if (verticalScrollValue <= 0.0f) {
            // スクロールの一番上まできたら上ページのデータを取得する。
            if (_currentHeadPageNo > pager.firstPage) {
                var top = _listContainer.GetItemAt(0);
                // The current top row's sort order is passed as the scroll target, so after the
                // previous page is inserted above it the view returns to that row.
                AddRanking(_currentHeadPageNo - 1, _listContainer.GetSortOrderByListItem(top));
            }
        } else if (verticalScrollValue >= 1.0f) {
            // スクロールの一番下まできたら次ページのデータを取得する。
            if (_currentTailPageNo < pager.lastPage) {
                // ヘッダの高さなどの関係で手前のアイテムしか取れない場合があるため、
                // 現在表示しているアイテムのオフセット分だけ後ろのアイテムを取得する。
                var visibleItem = _listContainer.GetCurrentScrollHeadItem();
                // The row after the current head row is used as the target, falling back to the
                // head row itself when none follows.
                var index = _listContainer.items.IndexOf(visibleItem);
                var nextItem = _listContainer.GetItemAt(index + 1);
                if (nextItem == null) {
                    nextItem = visibleItem;
                }
                AddRanking(_currentTailPageNo + 1, _listContainer.GetSortOrderByListItem(nextItem));
            }
        }
    }

    /// <summary>
    /// Team modes read the profile or interleague team cache; block mode reads the interleague
    /// block cache. Each request asks for 30 rows.
    /// </summary>
    private void AddRanking(int pageNo, int scrollTargetSortOrder) {
        if (_rankingType == RankingType.Team || _rankingType == RankingType.InterleagueTeam) {
            List<TeamRankingData> data = null;
            int limit = 0;
            switch (_rankingType) {
            case RankingType.Team:
                data = _profileSvc.GetState().GetTeamRankingPageData(pageNo);
                limit = 30;
                break;
            case RankingType.InterleagueTeam:
                data = _interleagueSvc.GetState().GetTeamRankingPageData(pageNo);
                limit = 30;
                break;
            }
            // Stored before the request too, because the success coroutine passes it back into
            // AddRanking.
            _scrollTargetSortOrder = scrollTargetSortOrder;
            // No cached page means a service request. The success callback later re-enters
            // AddRanking for the pager's current page.
            if (data == null) {
                // meteでは該当ページのデータがなかったらAPIからデータを取得する。
                switch (_rankingType) {
                case RankingType.Team:
                    _profileSvc.TeamRanking(pageNo, _teamId, _blockId, limit, OnSuccessTeamRanking, OnFailureTeamRanking);
                    break;
                case RankingType.InterleagueTeam:
                    _interleagueSvc.TeamRanking(pageNo, _leagueId, _teamId, limit, OnSuccessTeamRanking, OnFailureTeamRanking);
                    break;
                }
            } else {
                // An empty cached page lays out the list again and adds nothing.
                if (data.Count == 0) {
                    Debug.Log("no data. page no = " + pageNo);
                    _listContainer.Reposition(false, true, 0);
                } else {
                    // An empty window is filled by RefreshList. A page before the head is inserted
                    // above. A page after the head goes to AddToTail. A page equal to the head
                    // only scrolls.
                    if (_currentHeadPageNo == -1 && _currentTailPageNo == -1) {
                        RefreshList(pageNo, pageNo, data, true);
                    }
                    else if (pageNo < _currentHeadPageNo) {
                        // 上にページを追加する
                        InsertToHead(pageNo, data);

                    }
                    else if (_currentHeadPageNo < pageNo) {
                        // 下にページを追加する
                        AddToTail(pageNo, data);
                    } else {
                        ScrollToSortOrder(_scrollTargetSortOrder);
                    }
                }
            }
        } else {
            // Block mode: same cache-or-request flow using the block cache and the BlockRanking
            // request.
            var data = _interleagueSvc.GetState().GetBlockRankingPageData(pageNo);
            int limit = 30;
            _scrollTargetSortOrder = scrollTargetSortOrder;
            if (data == null) {
                // meteでは該当ページのデータがなかったらAPIからデータを取得する。
                _interleagueSvc.BlockRanking(pageNo, _leagueId, _blockId, limit, OnSuccessBlockRanking, OnFailureBlockRanking);
            } else {
                if (data.Count == 0) {
                    Debug.Log("no data. page no = " + pageNo);
                    _listContainer.Reposition(false, true, 0);
                } else {
                    if (_currentHeadPageNo == -1 && _currentTailPageNo == -1) {
                        RefreshList(pageNo, pageNo, data, true);
                    }
                    else if (pageNo < _currentHeadPageNo) {
                        // 上にページを追加する
                        InsertToHead(pageNo, data);

                    }
                    else if (_currentHeadPageNo < pageNo) {
                        // 下にページを追加する
                        AddToTail(pageNo, data);
                    } else {
                        ScrollToSortOrder(_scrollTargetSortOrder);
                    }
                }
            }
        }
    }

    /// <summary> リスト出現アニメーション開始 </summary>
    protected virtual void StartSlide()
    {
        // Lays out first so the rows have their positions before the slide animation starts.
        _listContainer.Reposition(true, true, 0);
        _listContainer.StartSlide(10, false);
    }

    /// <summary> リスト内の指定の順位にスクロール </summary>
    private void ScrollToSortOrder(int sortOrder) {
        // Looks up the row with this sort order and hands it to ScrollToItem.
        ListItemBase item = _listContainer.GetItemFromOrder(sortOrder);
        _listContainer.ScrollToItem(item);
    }

    /// <summary>端末バックボタン</summary>
    public override void OnAndroidBackButton()
    {
        // The device back button acts like the navigation back button.
        OnGlobalNaviBack();
    }

    void OnClickAboutKoshienSlot() {
        SceneManager.Instance.ChangeScene<HelpDetailScene>(HelpSectionLargeData.AnchorName.AboutKoshienSlot);
    }

    void OnClickShowOtherBlock() {
        // blockId falls back to -1 when none is bound. leagueId falls back to the user's team's
        // league, or 1 when the user has no team.
        var param = new TeamRankingFormDialogWindow.Param(
            blockId: _blockId.HasValue ? _blockId.Value : -1,
            leagueId : _leagueId.HasValue ? _leagueId.Value : (MyUserData.Instance.team != null ? MyUserData.Instance.team.GetLeagueId() : 1),
            rankingType : _rankingType,
            onClose : (int? leagueId, int? blockId, RankingType rankingType) => {
                // 選択されたブロックが今表示しているブロックと違う場合のみリフレッシュ
                if (blockId.HasValue && blockId.Value >= 0) {
                    // A reload happens only when a non-negative block came back and it differs
                    // from the bound block, or the mode changed. Otherwise closing the dialog
                    // leaves the list as it is.
                    if (_blockId.HasValue == false || _blockId.Value != blockId.Value || rankingType != _rankingType) {
                        ClearList();
                        _listContainer.NoItemRootSetActive(false);
                        _leagueId = leagueId;
                        _blockId = blockId;
                        _rankingType = rankingType;
                        UpdateHeaderCaption();
                        // All caches of both services are cleared and _teamId is set to null. Page
                        // 1 of the new selection is then requested fresh, no longer tied to a
                        // single team.
                        _profileSvc.GetState().ClearTeamRankingDatas();
                        _interleagueSvc.GetState().ClearTeamRankingDatas();
                        _interleagueSvc.GetState().ClearBlockRankingDatas();
                        _teamId = null;
                        AddRanking(1, 0);
                    }
                }
            }
        );

        // Without interleague the plain block form is used. With interleague, Team mode uses the
        // interleague team form and other modes use the interleague form.
        var sceneType = typeof(TeamRankingFormDialogWindow);
        if (MasterDataManager.currentSeason.HasInterleague()) {
            if (_rankingType == RankingType.Team) {
                sceneType = typeof(InterleagueTeamRankingFormDialogWindow);
            } else {
                sceneType = typeof(InterleagueRankingFormDialogWindow);
            }
        }
        SceneManager.Instance.AddScene(sceneType, null, param, false);
    }

    /* Header Methods */
    public void UpdateHeaderCaption() {
        // Team modes use the two-slot captions with the default list header. Block mode uses the
        // same captions as InterleagueTeam but swaps in the block list header.
        switch (_rankingType) {
        case RankingType.Team:
            SetHeaderCaption("現在的排名", "大會出場範圍");
            _defaultListHeader.SetActive(true);
            _blockListHeader.SetActive(false);
            break;
        case RankingType.InterleagueTeam:
            SetHeaderCaption("聯盟", "現在的排名");
            _defaultListHeader.SetActive(true);
            _blockListHeader.SetActive(false);
            break;
        case RankingType.InterleagueBlock:
            SetHeaderCaption("聯盟", "現在的排名");
            _defaultListHeader.SetActive(false);
            _blockListHeader.SetActive(true);
            break;
        }
    }
    /// <summary>
    /// Shows only the centre slot, with one caption.
    /// </summary>
    public void SetHeaderCaption(string caption) {
        _headerStatus[(int)HeaderStatus.Index.Left].root.SetActive(false);
        _headerStatus[(int)HeaderStatus.Index.Right].root.SetActive(false);
        _headerStatus[(int)HeaderStatus.Index.Center].root.SetActive(true);
        _headerStatus[(int)HeaderStatus.Index.Center].caption.text = caption;
    }
    /// <summary>
    /// Shows the left and right slots and hides the centre one.
    /// </summary>
    public void SetHeaderCaption(string leftCaption, string rightCaption) {
        _headerStatus[(int)HeaderStatus.Index.Left].root.SetActive(true);
        _headerStatus[(int)HeaderStatus.Index.Right].root.SetActive(true);
        _headerStatus[(int)HeaderStatus.Index.Center].root.SetActive(false);
        _headerStatus[(int)HeaderStatus.Index.Left].caption.text = leftCaption;
        _headerStatus[(int)HeaderStatus.Index.Right].caption.text = rightCaption;
    }
    /// <summary>
    /// Sets the centre value only. Its slot stays hidden unless the one-caption overload ran.
    /// </summary>
    public void SetHeaderValue(string centerValue) {
        _headerStatus[(int)HeaderStatus.Index.Center].value.text = centerValue;
    }
    /// <summary>
    /// Sets only the value labels of the left and right slots. Captions and visibility are left as
    /// they are.
    /// </summary>
    public void SetHeaderValue(string leftValue, string rightValue) {
        _headerStatus[(int)HeaderStatus.Index.Left].value.text = leftValue;
        _headerStatus[(int)HeaderStatus.Index.Right].value.text = rightValue;
    }
}
