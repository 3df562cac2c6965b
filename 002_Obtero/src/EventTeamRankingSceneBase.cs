/*
 * Base class for the team-event overall ranking screens, generic over the reward scene reached
 * from its footer. InitAsync builds one tab per event term, sizes the list panel by whether the
 * tab bar is shown and holds its completion callback. CallAPIGetRanking requests TeamRanking for
 * the current tab's term, and the first OnSuccessRanking or OnFailureRanking releases that
 * callback through CallCompleteInitAsync. On success the own-rank header and category points are
 * filled before the base class's handler runs. List rows are built from EventTeamRankingDetailData
 * with one point per category set, and tab changes choose the slide direction.
 */
using Beltelio;
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Service;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// イベント・チーム対抗総合のランキング画面のベースクラス
/// </summary>
public abstract class EventTeamRankingSceneBase<RewardSceneType> : EventRankingSceneBase
    where RewardSceneType : EventRankingRewardSceneBase
{
    [SerializeField]
    private UIPanel _listPanel;

    /// <summary>
    /// ランキングのタブコントローラー
    /// </summary>
    [SerializeField]
    private TabController _tabController;

    /// <summary>
    /// ランキング番号のラベル
    /// </summary>
    [SerializeField]
    private NumberImage _currentRankNo;

    /// <summary>
    /// ランキング圏内の時のオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject _InRankerRoot;

    /// <summary>
    /// ランキング圏外の時のオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject _OutRankerRoot;

    /// <summary>
    /// Category point displays. Their order also sets the order of the point columns in every list
    /// row.
    /// </summary>
    [SerializeField]
    private EventTeamRankingCategoryPointSet[] _categoryPointSetList;

    [SerializeField]
    private UIAtlas _buttonAtlas;

    EventService _svc;
    /// <summary>
    /// Panel heights: 576 when the term tab bar is shown, otherwise 676, or 726 when the camera
    /// reports a safe area.
    /// </summary>
    readonly int _listPanelHeightWithFooter = 576;
    readonly int _listPanelHeightWithoutFooter = (CameraManager.hasSafeArea) ? 726 : 676;

    protected override EventRaidType _defaultRaidType { get { return EventRaidType.Team; } }

    /// <summary>
    /// 初期化処理
    /// </summary>
    public override void Init()
    {
        _svc = EventServiceGenerated.New();
        base.Init();
    }

    // 初期化で行う通信コールバックのハンドリング用
    Action _onCompleteAtInitAsync;

    /// <summary>
    /// 非同期初期化処理
    /// </summary>
    /// <param name="onComplete">完了時のコールバック</param>
    public override void InitAsync(Action onComplete)
    {
        // Stored so that the first ranking response, not this method, finishes initialisation.
        _onCompleteAtInitAsync = onComplete;

        // With no usable term data an error dialog opens, and base init still runs after it so
        // loading ends.
        if (!SetUpTabControllerByEventTerm(_tabController, _termNumbers))
        {
            OpenNonEventDataErrorDialog(() =>
            {
                SceneManager.Instance.CancelLoading();
                base.InitAsync(onComplete);
            });
            return;
        }

        GameObject tabObject = _tabController.transform.parent.gameObject;
        // The tab bar is shown only when there is more than one term. For example, terms 1 and 2
        // give a height of 576 and a clip centre y of -288, so the clip area spans 0 to -576.
        bool hasFooter = _termNumbers.Count > 1;
        int listPanelHeight = hasFooter ? _listPanelHeightWithFooter : _listPanelHeightWithoutFooter;

        if (_listPanel != null)
        {
            _listPanel.clipRange = new Vector4(0, (listPanelHeight * -1) * 0.5f, _listPanel.clipRange.z, listPanelHeight);
        }

        tabObject.SetActive(hasFooter);

        // Recorded before the first load so StartSlide sees no tab change and slides left.
        _currentTabIndex = _tabController.CurrentTab;
        ClearList();
        AddRanking(1, 0);//Add用のdummy

    }
    protected override void ClearList()
    {
        base.ClearList();
        // Also clears the service's cached team rankings, so GetRankingListParam does not return
        // rows from the previous list.
        _svc.GetState().ClearTeamRankingDatas();
    }

    // 通信可能になり次第呼ばれるコールバックから onComplet いられなかったら呼ぶ
    void CallCompleteInitAsync()
    {
        // Runs base init once, then clears the callback so later page loads do not run it again.
        if (_onCompleteAtInitAsync != null)
        {
            base.InitAsync(_onCompleteAtInitAsync);
            _onCompleteAtInitAsync = null;
        }
    }

    void OnSuccessRanking(
        EventTeamRankingLargeData ownRank,
        List<EventTeamRankingDetailData> rankings,
        PagerData pager,
        bool needRefresh
    )
    {
        bool isInRanker = false;
        // -1 means no rank, which is the case when ownRank is null. Only a positive rank counts as
        // being in the ranking.
        long rank = -1;

        if (ownRank != null)//* ランキング未参加の時は渡ってこない
        {
            rank = ownRank.rank;
            foreach (var categoryPointSet in _categoryPointSetList)
            {
                // Each display shows its own point type, or 0 when that type is absent.
                categoryPointSet.SetNumber(ownRank.GetPoint(categoryPointSet.pointType, 0));
            }
        }
        else
        {
            foreach (var categoryPointSet in _categoryPointSetList)
            {
                categoryPointSet.SetNumber(0);
            }
        }

        if (0 < rank)
        {
            _currentRankNo.SetNumber(rank);
            isInRanker = true;
        }

        _InRankerRoot.SetActive(isInRanker);
        _OutRankerRoot.SetActive(!isInRanker);

        // ジャンプボタンの有効状態
        CommonScene.Instance.UpdateButtonEnabled(0, (pager != null) && (0 < pager.totalEntries));

        // The base handler is called before init is released.
        OnSuccessRanking(ownRank, pager, needRefresh);
        CallCompleteInitAsync();
    }

    void OnFailureRanking(Metadata metadata)
    {
        // Init is released before the error is shown, so a failed first load still ends loading.
        CallCompleteInitAsync();
        SystemMessageManager.Instance.HandleError(metadata);
    }


    public override void Format()
    {
        // Clearing the stored callback stops a response that arrives after Format from running
        // base init.
        _onCompleteAtInitAsync = null;
        base.Format();
    }

    #region header & footer

    /// <summary>
    /// フッター設定の取得
    /// </summary>
    /// <returns></returns>
    protected override SceneRoot.FooterParam GetFooterParam()
    {
        // Button order matters: index 0 is the jump button toggled by UpdateButtonEnabled(0, ...).
        var buttonParams = new List<object>()
        {
            new Button.ButtonParams("btn_sub_txt_ranking_jump", OnTapShowJumper, SeId.Button, false, _buttonAtlas),
            new Button.ButtonParams("label_reward_ranking_team", OnTapReward, SeId.Button, false, _buttonAtlas),
        };
        return new SceneRoot.FooterParam(CommonScene.FooterType.High, false, buttonParams.ToArray());
    }

    /// <summary>
    /// フッター属性の設定を行う
    /// </summary>
    protected override void SetupFooter()
    {
        base.SetupFooter();
        // ジャンプボタンの有効状態
        CommonScene.Instance.UpdateButtonEnabled(0, (_pager != null) && (0 < _pager.totalEntries));
    }

    private void OnTapReward()
    {
        // When the reward screen is the previous main scene, going back returns to it instead of
        // stacking another copy.
        if (SceneManager.Instance.previousMainScene == typeof(RewardSceneType))
        {
            SceneManager.Instance.BackScene();
        }
        else
        {
            ChangeEventRaidTypeScene<RewardSceneType>();
        }
    }

    #endregion

    #region ジャンプ

    /// <summary>
    /// ジャンプボタンのブラウザを表示する
    /// </summary>
    private void OnTapShowJumper()
    {
        var awardRanks = GetRankingAwardRanks(GetTermNumberByTabIndex());

        // When the user is outside the ranking, -1 is passed as the own position; otherwise the
        // own sort order is passed. The total is the pager's entry count, or 0 when there is no
        // pager.
        if (_ownRankingData == null || _ownRankingData.rank < 1)
        {
            // 自分のランキング圏外の場合
            RankingJumperWindow.Open(new RankingJumperWindow.Param(
                _pager != null ? _pager.totalEntries : 0, -1, OnJumpTo, SpriteNameUtil.ColorType.Default, awardRanks.ToArray()));
        }
        else
        {
            // 自分のランキング圏内の場合
            RankingJumperWindow.Open(new RankingJumperWindow.Param(
                _pager != null ? _pager.totalEntries : 0, _ownRankingData.GetSortOrder(), OnJumpTo, SpriteNameUtil.ColorType.Default, awardRanks.ToArray()));
        }
    }

    /// <summary>
    /// ジャンプ処理
    /// </summary>
    /// <param name="target">ターゲット</param>
    private void OnJumpTo(int target)
    {
        JumpTo(target);
    }

    protected override int GetSortOrderByListItem(ListItemBase listItem)
    {
        if (listItem != null)
        {
            // Casts to EventTeamRankingListItem and returns -1 when the item or its data is null.
            var rankingData = ((EventTeamRankingListItem)listItem).rankingData;
            if (rankingData != null)
            {
                return rankingData.sortOrder;
            }
        }

        return -1;
    }

    #endregion

    #region View生成

    protected override void CallAPIGetRanking(int pageNo)
    {
        // The term comes from the current tab; OnSuccessRanking and OnFailureRanking receive the
        // result.
        _svc.TeamRanking(
                            pageNo,
                            _eventId,
                            GetTermNumberByTabIndex(),
                            false,
                            OnSuccessRanking,
                            OnFailureRanking
                        );
    }

    protected override RankingListParam GetRankingListParam()
    {
        return _svc.GetState().teamRanking;
    }

    /// <summary>
    /// ランキングリスト内容を指定位置に挿入する
    /// </summary>
    /// <param name="to"></param>
    /// <param name="data"></param>
    protected override void Insert(int to, RankingData data)
    {
        Insert<EventTeamRankingListItem, EventTeamRankingListItem.Param>(to, CreateRankingListItemParam((EventTeamRankingDetailData)data));
    }

    /// <summary>
    /// ランキングリストに内容を追加する
    /// </summary>
    /// <param name="data"></param>
    protected override void AddListItem(RankingData data)
    {
        AddListItem<EventTeamRankingListItem, EventTeamRankingListItem.Param>(CreateRankingListItemParam((EventTeamRankingDetailData)data));
    }

    protected override void SetListItem(List<Obtero.Models.Data.RankingData> rankings)
    {
        var paramList = new List<EventTeamRankingListItem.Param>();
        foreach (EventTeamRankingDetailData data in rankings)
        {
            paramList.Add(CreateRankingListItemParam(data));
        }
        SetListItem<EventTeamRankingListItem, EventTeamRankingListItem.Param>(paramList);
    }

    EventTeamRankingListItem.Param CreateRankingListItemParam(EventTeamRankingDetailData data)
    {
        // Holds one point per category set, in the same order, with 0 for a missing type, so the
        // row columns line up with the header displays.
        var pointList = new long[_categoryPointSetList.Length];

        for (int i = 0; i < pointList.Length; i++)
        {
            pointList[i] = data.GetPoint(_categoryPointSetList[i].pointType, 0);
        }

        // The sortOrder stored here is what GetSortOrderByListItem reads back for jumps.
        var rankingData = new EventTeamRankingListItem.RankingData(data.team, data.GetSortOrder(), data.rank, pointList);

        var param = new EventTeamRankingListItem.Param(OnSelectListItem, rankingData);
        return param;
    }

    #endregion

    #region スライド

    int _currentTabIndex = -1;

    protected override void StartSlide()
    {
        int newTabIndex = _tabController.CurrentTab;

        // Moving to the same or a higher tab slides left, and moving to a lower tab slides right;
        // for example, going from tab 2 to tab 0 slides right.
        SlideObject.slideDirection = (_currentTabIndex <= newTabIndex)
            ? SlideObject.SlideDirection.Left
            : SlideObject.SlideDirection.Right;

        _currentTabIndex = newTabIndex;

        base.StartSlide();
    }

    void OnSelectTab(int index)
    {
        StartCoroutine(Refresh());
    }

    /// <summary>
    /// Term number for each tab index; passed to SetUpTabControllerByEventTerm.
    /// </summary>
    List<int> _termNumbers = new List<int>();

    /// <summary>
    /// ランキングリストのタブの順番から計算した結果のイベント期間番号を取得する
    /// </summary>
    /// <returns></returns>
    int GetTermNumberByTabIndex()
    {
        // 指定範囲外だったら強制的に前期の値にする
        if (0 <= _tabController.CurrentTab && _tabController.CurrentTab < _termNumbers.Count)
        {
            // For example, terms 1 and 2 with tab 1 give 2; a tab of -1 or one past the end gives
            // 1.
            return _termNumbers[_tabController.CurrentTab];
        }
        return 1;
    }

    #endregion


    #region Event Handling
    private void OnSelectListItem(object data)
    {
        var rankingData = (EventTeamRankingListItem.RankingData)data;
        if (rankingData != null)
        {
            // Opens the tapped team's top page by its team id.
            ProfileServiceGenerated.New().GetState().ChangeSceneToTeamTop(rankingData.team.id);
        }
    }
    #endregion

}
