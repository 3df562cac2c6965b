/*
 * Shows the player's rank and points in an event ranking that is kept per cutie, followed by the
 * reward sections for each cutie. InitWithParam accepts either a bare event id, in which case the
 * rank comes from the event service state, or a Param that carries both. It fills the rank
 * display, toggles the in-ranker and out-of-ranker roots, and passes the event id to the base
 * class. GetOwnData signals that initialisation is complete and, when asked, starts the reward
 * build. CoSetReward waits a frame, adds a title row and then product rows for each award section
 * of each visible cutie, and finally lays out the list and slides it in.
 */
using System.Collections;
using System.Collections.Generic;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

public class EventCutieRankingRewardScene : EventRankingRewardSceneBase
{
    [SerializeField]
    private NumberImage _currentRankNo;
    [SerializeField]
    private NumberImage _currentPoint;

    [SerializeField]
    private GameObject _InRankerRoot;
    [SerializeField]
    private GameObject _OutRankerRoot;

    /// <summary>
    /// Lets a caller hand over an event id together with ranking data it has already fetched,
    /// instead of relying on the shared service state.
    /// </summary>
    public class Param
    {
        public int eventId;
        public EventCutieUserRankingLargeData rankData;

        public Param(int eventId, EventCutieUserRankingLargeData rankData)
        {
            this.eventId = eventId;
            this.rankData = rankData;
        }
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_event_cycling_cutie_ranking_reward");
    }

    public override void InitWithParam(object sceneParam)
    {
        // A null parameter returns before base.InitWithParam, so neither the rank display nor the
        // base event id is set.
        if (null == sceneParam)
        {
            return;
        }
        int eventId = 0;
        EventCutieUserRankingLargeData rankData = null;
        if (sceneParam is int)
        {
            eventId = (int)sceneParam;
            // In the int form the rank comes from shared service state and may be null, which
            // leads to the zero-point, out-of-ranker display.
            rankData = EventService.New().GetState().sourceReplacerEventCutieUserRanking;
        }
        else if (sceneParam is Param)
        {
            var param = sceneParam as Param;
            rankData = param.rankData;
            eventId = param.eventId;
        }
        bool inRanker = false;
        // -1 marks "no rank". Without data it stays -1, so the out-of-ranker root is shown.
        long rank = -1;
        if (null != rankData)
        {
            rank = rankData.rank;
            _currentPoint.SetNumber(rankData.point);
        }
        else
        {
            _currentPoint.SetNumber(0);
        }
        // Rank 0 or below counts as outside the ranking, and the rank number image is then left
        // unset.
        if (rank > 0)
        {
            _currentRankNo.SetNumber(rank);
            inRanker = true;
        }
        _InRankerRoot.SetActive(inRanker);
        _OutRankerRoot.SetActive(!inRanker);

        base.InitWithParam(eventId);
    }

    public override void InitAsync(System.Action onComplete)
    {
        base.InitAsync(onComplete);
        // The clip height is 918 with a safe area and 866 without. The center y is half the height
        // below zero, e.g. -433 for 866, so the top edge of the visible region sits at y = 0.
        var height = CameraManager.hasSafeArea ? 918 : 866;
        listPanel.clipRange = new Vector4(0, -0.5f * height, 1000, height);
    }

    protected override void GetOwnData(bool afterSet = true)
    {
        base.GetOwnData(afterSet);
        // Completion is signalled before the rewards are built, so the scene can appear while the
        // coroutine fills the list.
        CallCompleteInitAsync();
        if (afterSet)
        {
            SetReward();
        }
    }

    protected override IEnumerator CoSetReward()
    {
        var list = new List<ListItemParam>();

        // 指定したUIが出来上がっている必要がある(でないと _listContainer.Reposition がコケる)ので、
        // ０フレーム待ってもらう
        yield return null;

        foreach (var cutie in MasterDataManager.cuties)
        {
            var ucd = MyUserData.Instance.GetUserUnlockedCutieData(cutie.id);
            // lastRank restarts at 0 for each cutie, so that cutie's first section title starts at
            // rank 1.
            long lastRank = 0;

            // The cutie id doubles as the ranking type, which selects that cutie's award sections
            // for the current event.
            var rankType = (EventRaidType)cutie.id;
            var awardSections = MasterDataManager.GetEventRankingAwardSections(_eventId, rankType);

            // Cuties with no award sections produce no rows at all.
            if (null == awardSections || awardSections.Count == 0)
            {
                continue;
            }

            bool display = false;
            // Display condition types not handled here leave display false, so those cuties are
            // skipped.
            switch (cutie.displayConditionType)
            {
                case CutieData.CutieDisplayConditionType.None:
                    display = true;
                    break;
                case CutieData.CutieDisplayConditionType.NeedUnlockData:
                    display = (null != ucd);
                    break;
            }

            if (!display)
            {
                continue;
            }

            foreach (var s in awardSections)
            {
                var title = string.Empty;
                // A section that covers one rank, or repeats the previous rank, gets the
                // single-rank title. Otherwise it gets a "from–to" range title. For example,
                // sections with ranks 1, 3 and 10 give "1" (0+1 == 1), then "2–3", then "4–10".
                if (lastRank == s.rank || lastRank + 1 == s.rank)
                {
                    title = string.Format(Localization.instance.Get("event_reward_ranking_section_title_same"), cutie.name, s.rank);
                }
                else
                {
                    title = string.Format(Localization.instance.Get("event_reward_ranking_section_title"),
                                          cutie.name,
                                          lastRank + 1,
                                          s.rank);
                }
                lastRank = s.rank;
                // Each section first adds a title row carrying the cutie and its unlock data, then
                // one row per product in that section.
                list.Add(new EventCutieRewardListItem.EventCutieRewardListItemParam(title, cutie, ucd));
                var products = MasterDataManager.GetEventRankingAwardSectionProducts(s.id);
                foreach (var p in products)
                {
                    list.Add(new EventCutieRewardListItem.EventCutieRewardListItemParam(
                                 p,
                                 OnShowItemDetail,
                                 false,
                                 cutie,
                                 ucd));
                }
            }
        }
		SlideObject.slideDirection = SlideObject.SlideDirection.Left;
        // list is never null here. When it is empty, the no-item root is shown, but Set,
        // Reposition and StartSlide still run.
        if (null == list || list.Count <= 0)
        {
            _listContainer.NoItemRootSetActive(true);
        }
        // 非表示要素の上の座標をずらす置換が走った時、表示要素を再アタッチするように
        _listContainer.table.hideInactive = true;
        _listContainer.Set<EventRewardListItem>(list, false);
        _listContainer.Reposition();
        _listContainer.StartSlide();
    }
}
