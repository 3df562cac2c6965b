/*
 * Team daily ranking of fish size for an event, paged from the service and shown as
 * EventTeamDailyRankingListItem rows. InitAsync stores the caller's completion callback, clears
 * both the list and the service's cached team daily data, and requests page 1. OnSuccessRanking or
 * OnFailureRanking then forwards that callback to base.InitAsync only once, through
 * CallCompleteInitAsync. The success handler also fills the own-team header, sorts the phase list
 * for the calendar and enables the jump button. The base list logic calls Insert, AddListItem and
 * SetListItem, and each of them wraps its data through CreateRankingListItemParam.
 */
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Service;
using System;
using System.Collections.Generic;
using UnityEngine;
using SceneType = EventTeamSizeDailyRankingRewardScene;

public class EventTeamSizeDailyRankingScene : EventDailyRankingSceneBase
{
    /// <summary>
    /// Localized size format, loaded in Init and copied into every row so that points render with
    /// their unit.
    /// </summary>
    string _pointFormat;

    public override string GetHeader()
    {
        return Localization.instance.Get("header_event_team_size_ranking");
    }

    public override void Init()
    {
        // The format and the service are both set before base.Init runs.
        _pointFormat = Localization.instance.Get("fishing_size_with_unit");
        _svc = EventServiceGenerated.New();
        base.Init();
    }

    public override void InitAsync(Action onComplete)
    {
        _onCompleteAtInitAsync = onComplete;
        // Clearing first makes this load start from an empty list and empty cached team daily
        // data.
        ClearList();
        AddRanking(1, 0);
    }

    protected override void ClearList()
    {
        base.ClearList();

        _svc.GetState().ClearTeamDailyRankingDatas();
    }

    private void CallCompleteInitAsync()
    {
        // Null when the callback was already forwarded or Format cleared it, so a second response
        // cannot complete init twice.
        if (_onCompleteAtInitAsync != null)
        {
            base.InitAsync(_onCompleteAtInitAsync);
            _onCompleteAtInitAsync = null;
        }
    }


    private void OnSuccessRanking(EventTeamDailyRankingLargeData ownRank, List<EventTeamDailyRankingDetailData> rankings, PagerData pager, List<int> eventDailyGroupPhases, int phase, DateTime endAt, bool needRefresh)
    {
        var isRanker = false;
        // The defaults of -1 rank and 0 point stand for a team without standing.
        var rank = -1L;
        var point = 0f;

        if (ownRank != null)
        {
            rank = ownRank.rank;
            point = ownRank.point;
        }

        // Only a positive rank counts as ranked; e.g. rank 0 shows the out-of-ranker root and
        // leaves the rank number as it was.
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
            // The comparer b - a sorts in descending order, so phases [1, 3, 2] become [3, 2, 1]
            // before the calendar is built.
            eventDailyGroupPhases.Sort((a, b) => b - a);
        }

        // Button 0 is the jump button, the first one added in GetFooterParam; it is enabled only
        // when the pager reports entries.
        CommonScene.Instance.UpdateButtonEnabled(0, pager != null && pager.totalEntries > 0);

        StartCoroutine(CoSetupCalender(eventDailyGroupPhases));

        // The three-argument overload from the base type handles the page before init completion
        // is signalled.
        OnSuccessRanking(ownRank, pager, needRefresh);
        CallCompleteInitAsync();
    }

    private void OnFailureRanking(Obtero.Models.Data.Metadata metadata)
    {
        // Init is completed on failure as well, so the stored callback still runs; after that the
        // error goes to the system message manager.
        CallCompleteInitAsync();
        Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
    }

    public override void Format()
    {
        // Once this is cleared, a response still in flight no longer forwards a completion
        // callback.
        _onCompleteAtInitAsync = null;
        base.Format();
    }
    
    protected override SceneRoot.FooterParam GetFooterParam()
    {
        var buttonParams = new System.Collections.Generic.List<object>();
        buttonParams.Add(new Button.ButtonParams("btn_sub_txt_ranking_jump", OnTapShowJumper, SeId.Button, false, _buttonAtlas));
        buttonParams.Add(new Button.ButtonParams("label_reward_ranking_team", OnTapReward, SeId.Button, false, _buttonAtlas));

        return new SceneRoot.FooterParam(CommonScene.FooterType.High, false, buttonParams.ToArray());
    }
    
    protected override void SetupFooter()
    {
        base.SetupFooter();
        // Re-applies the jump button state from the current pager after the base has rebuilt the
        // footer.
        CommonScene.Instance.UpdateButtonEnabled(0, _pager != null && _pager.totalEntries > 0);
    }
    

    private void OnTapReward()
    {
        ChangeEventScene<SceneType>();
    }

    void OnTapShowJumper()
    {
        var awardRanks = GetDailyRankingAwardRanks(EventTargetType.Team);
        // With no own data or a rank under 1, -1 is passed as the own position; otherwise the own
        // sort order is passed.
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

    void OnTapTeamDetailButton()
    {
        // Opens the per-phase team ranking for this event with the fish size point type.
        Beltelio.Singleton<SceneManager>.Instance.ChangeScene<EventUserTeamPhaseRankingScene>(new EventUserTeamPhaseRankingScene.Param(_eventId, EventPointType.FishSize), true);
    }

    protected override int GetSortOrderByListItem(ListItemBase listItem)
    {
        // Returns -1 when no item is given or the row holds no data.
        if (listItem != null)
        {
            var item = listItem as EventTeamDailyRankingListItem;
            if (item.rankingData != null)
            {
                return item.rankingData.sortOrder;
            }
        }

        return -1;
    }

    protected override void CallAPIGetRanking(int pageNo)
    {
        // Requests the given page for the currently selected phase, with the two handlers above as
        // callbacks.
        _svc.TeamSizeDailyRanking(pageNo, _eventId, _selectedPhase, OnSuccessRanking, OnFailureRanking);
    }

    protected override RankingListParam GetRankingListParam()
    {
        return _svc.GetState().teamDailyRanking;
    }

    protected override void Insert(int to, RankingData data)
    {
        Insert<EventTeamDailyRankingListItem, EventTeamDailyRankingListItem.Param>(to, CreateRankingListItemParam(data as Obtero.Models.Data.EventTeamDailyRankingDetailData));
    }

    protected override void AddListItem(RankingData data)
    {
        AddListItem<EventTeamDailyRankingListItem, EventTeamDailyRankingListItem.Param>(CreateRankingListItemParam(data as Obtero.Models.Data.EventTeamDailyRankingDetailData));
    }

    protected override void SetListItem(List<RankingData> rankings)
    {
        List<EventTeamDailyRankingListItem.Param> list = new List<EventTeamDailyRankingListItem.Param>();
        foreach (Obtero.Models.Data.RankingData ranking in rankings)
        {
            list.Add(CreateRankingListItemParam(ranking as Obtero.Models.Data.EventTeamDailyRankingDetailData));
        }

        SetListItem<EventTeamDailyRankingListItem, EventTeamDailyRankingListItem.Param>(list);
    }

    EventTeamDailyRankingListItem.Param CreateRankingListItemParam(EventTeamDailyRankingDetailData data)
    {
        // Copies only the fields the row needs into a flat RankingData and attaches the shared
        // size format.
        var rankData = new EventTeamDailyRankingListItem.RankingData();
        rankData.team = data.team;
        rankData.sortOrder = data.GetSortOrder();
        rankData.rank = data.rank;
        rankData.point = data.point;
        rankData.format = _pointFormat;

        return new EventTeamDailyRankingListItem.Param(OnSelectListItem, rankData);
    }

    void OnSelectListItem(object data)
    {
        var rankData = data as EventTeamDailyRankingListItem.RankingData;
        if (rankData != null)
        {
            var service = ProfileServiceGenerated.New();
            // Tapping a row opens the team's top scene through the profile service, using the team
            // id.
            service.GetState().ChangeSceneToTeamTop(rankData.team.id);
        }
    }
}
