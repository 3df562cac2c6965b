/*
 * Personal daily ranking of fish size for an event, paged from the service and shown as
 * EventUserDailyRankingListItem rows. InitAsync stores the caller's completion callback, clears
 * the list and the service's cached user daily data, and requests page 1. The success or failure
 * handler then forwards that callback to base.InitAsync only once, through CallCompleteInitAsync.
 * On success the own rank and size are shown, phases are sorted for the calendar, and the jump
 * button is enabled when there are entries. The base list logic builds rows through Insert,
 * AddListItem and SetListItem, and all of them use CreateRankingListItemParam.
 */
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Service;
using System;
using System.Collections.Generic;
using UnityEngine;
using SceneType = EventUserSizeDailyRankingRewardScene;

public class EventUserSizeDailyRankingScene : EventDailyRankingSceneBase
{

    /// <summary>
    /// Localized size format, loaded in Init and copied into each row's data.
    /// </summary>
    string _pointFormat;

    /// <summary>
    /// ヘッダーの文言
    /// </summary>
    public override string GetHeader()
    {
        return Localization.instance.Get("header_event_size_ranking");
    }

    /// <summary>
    /// ランキング共通表示の初期化時
    /// </summary>
    public override void Init()
    {
        // The format and the service are both set before base.Init runs.
        _pointFormat = Localization.instance.Get("fishing_size_with_unit");

        _svc = EventServiceGenerated.New();
        base.Init();
    }

    /// <summary>
    /// シーンリソースが揃って全てminiScene化した後に外部から呼ばれる事前ロード
    /// </summary>
    /// <param name="onComplete"></param>
    public override void InitAsync(Action onComplete)
    {
        _onCompleteAtInitAsync = onComplete;

        ClearList();//新規ロード扱い

        //表示位置はろーど完了後に設定するので
        AddRanking(1, 0);
    }


    protected override void ClearList()
    {
        base.ClearList();
        // Also clears the service's cached user daily data, so a reload starts from nothing.
        _svc.GetState().ClearUserDailyRankingDatas();
    }

    void CallCompleteInitAsync()
    {
        // Null once the callback has been forwarded or Format has cleared it, which keeps repeated
        // responses from completing init twice.
        if (_onCompleteAtInitAsync != null)
        {
            base.InitAsync(_onCompleteAtInitAsync);
            _onCompleteAtInitAsync = null;
        }
    }

    void OnSuccessRanking(EventUserDailyRankingLargeData ownRank, List<EventUserDailyRankingDetailData> rankings, PagerData pager, List<int> eventDailyGroupPhases, int phase, DateTime endAt, bool needRefresh)
    {
        bool isRanker = false;
        // The defaults of -1 rank and 0 point stand for a user without standing.
        long rank = -1;
        float point = 0f;

        if (ownRank != null)
        {
            rank = ownRank.rank;
            point = ownRank.point;
        }

        // Only a positive rank shows the in-ranker root; e.g. rank 0 leaves the rank number
        // untouched and shows the out-of-ranker root.
        if (rank > 0)
        {
            _currentRankNo.SetNumber(rank);
            isRanker = true;
        }

        _InRankerRoot.SetActive(isRanker);
        _OutRankerRoot.SetActive(!isRanker);
        _currentPoint.SetNumber(point, _pointFormat);

        if (eventDailyGroupPhases != null)
        {
            // Sorting with b - a gives descending order, so [2, 5, 4] becomes [5, 4, 2] before the
            // calendar coroutine starts.
            eventDailyGroupPhases.Sort((a, b) => b - a);
        }

        // Index 0 is the jump button, the first one added in GetFooterParam; it stays disabled
        // when the pager is null or empty.
        CommonScene.Instance.UpdateButtonEnabled(0, pager != null && pager.totalEntries > 0);

        StartCoroutine(CoSetupCalender(eventDailyGroupPhases));


        // The three-argument base overload handles the page before init completion is signalled.
        OnSuccessRanking(ownRank, pager, needRefresh);
        CallCompleteInitAsync();
    }

    void OnFailureRanking(Obtero.Models.Data.Metadata metadata)
    {
        // Init is completed on failure too, so the stored callback still runs before the error is
        // shown.
        CallCompleteInitAsync();
        Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
    }

    public override void Format()
    {
        // After this, a response still in flight no longer forwards a completion callback.
        _onCompleteAtInitAsync = null;
        base.Format();
    }


    protected override SceneRoot.FooterParam GetFooterParam()
    {
        var buttonParams = new System.Collections.Generic.List<object>();
        buttonParams.Add(new Button.ButtonParams("btn_sub_txt_ranking_jump", OnTapShowJumper, SeId.Button, false, _buttonAtlas));
        buttonParams.Add(new Button.ButtonParams("label_reward_ranking_personal", OnTapReward, SeId.Button, false, _buttonAtlas));

        return new SceneRoot.FooterParam(CommonScene.FooterType.High, false, buttonParams.ToArray());
    }

    protected override void SetupFooter()
    {
        base.SetupFooter();
        // Re-applies the jump button state from the current pager once the base has rebuilt the
        // footer.
        CommonScene.Instance.UpdateButtonEnabled(0, _pager != null && _pager.totalEntries > 0);
    }

    void OnTapReward()
    {
        ChangeEventScene<SceneType>();
    }

    void OnTapShowJumper()
    {
        var awardRanks = GetDailyRankingAwardRanks(EventTargetType.Player);
        // With no own data or a rank under 1, the jumper gets -1 as the own position; otherwise it
        // gets the own sort order.
        if (_ownRankingData == null || _ownRankingData.rank < 1)
        {
            RankingJumperWindow.Open(
                new RankingJumperWindow.Param(_pager != null ? _pager.totalEntries : 0,
                                              -1,
                                              OnJumpTo,
                                              SpriteNameUtil.ColorType.Default,
                                              awardRanks.ToArray()));
        }
        else
        {
            RankingJumperWindow.Open(
                new RankingJumperWindow.Param(
                    _pager != null ? _pager.totalEntries : 0,
                    _ownRankingData.GetSortOrder(),
                    OnJumpTo,
                    SpriteNameUtil.ColorType.Default,
                    awardRanks.ToArray()));
        }
    }

    void OnJumpTo(int target)
    {
        JumpTo(target);
    }

    protected override int GetSortOrderByListItem(ListItemBase listItem)
    {
        if (listItem != null)
        {
            var item = listItem as EventUserDailyRankingListItem;
            // Returns the row's sort order; -1 is returned only when no item is given.
            return item.rankingData.sortOrder;
        }
        return -1;
    }

    protected override void CallAPIGetRanking(int pageNo)
    {
        // Requests the given page for the currently selected phase.
        _svc.UserSizeDailyRanking(pageNo, _eventId, _selectedPhase, OnSuccessRanking, OnFailureRanking);
    }

    protected override RankingListParam GetRankingListParam()
    {
        return _svc.GetState().userDailyRanking;
    }

    protected override void Insert(int to, RankingData data)
    {
        Insert<EventUserDailyRankingListItem, EventUserDailyRankingListItem.Param>(to, CreateRankingListItemParam(data as Obtero.Models.Data.EventUserDailyRankingDetailData));
    }

    protected override void AddListItem(RankingData data)
    {
        AddListItem<EventUserDailyRankingListItem, EventUserDailyRankingListItem.Param>(CreateRankingListItemParam(data as Obtero.Models.Data.EventUserDailyRankingDetailData));
    }

    protected override void SetListItem(List<RankingData> rankings)
    {
        List<EventUserDailyRankingListItem.Param> list = new List<EventUserDailyRankingListItem.Param>();
        foreach (Obtero.Models.Data.RankingData ranking in rankings)
        {
            list.Add(CreateRankingListItemParam(ranking as Obtero.Models.Data.EventUserDailyRankingDetailData));
        }

        SetListItem<EventUserDailyRankingListItem, EventUserDailyRankingListItem.Param>(list);
    }

    EventUserDailyRankingListItem.Param CreateRankingListItemParam(EventUserDailyRankingDetailData data)
    {
        // Copies player, sort order, rank and point into the flat row data and adds the shared
        // size format.
        var rankData = new EventUserDailyRankingListItem.RankingData();
        rankData.player = data.player;
        rankData.sortOrder = data.GetSortOrder();
        rankData.rank = data.rank;
        rankData.point = data.point;
        rankData.format = _pointFormat;

        return new EventUserDailyRankingListItem.Param(OnSelectListItem, rankData);
    }

    void OnSelectListItem(object data)
    {
        var userData = data as EventUserDailyRankingListItem.RankingData;
        if (userData != null)
        {
            // Tapping a row opens a profile dialog for that player's id with the default button
            // set.
            Beltelio.Singleton<SceneManager>.Instance.AddScene<ProfileDialogWindow>(null,
                new ProfileDialogWindow.ProfileDialogSetting(0, userData.player.id, ProfileDialogWindow.ProfileDialogButtonSet.Default));
        }
    }
}
