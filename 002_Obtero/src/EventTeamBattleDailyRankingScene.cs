/*
 * Shows one team event's daily team ranking for a chosen phase (day), with a calendar of phases, a
 * cheer-boost readout and the time left. One server call, GetDailyTeamRanking, feeds all of it.
 * Its success callback starts two coroutines, one that builds the calendar (only once) and one
 * that rebuilds the ranking list, then sets the header, item count and timer through
 * ShowEventStatus. Tapping a calendar day stores _selectedPhase and repeats the call, so every
 * later refresh is driven by that field. The cheer display is refreshed once in StartScene and
 * then every second until Format cancels it.
 */
using Beltelio;
using Beltelio.Util;
using Obtero;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calendar cell for one phase. Its param value is the phase number, and the scene registers its
/// tabItem with the calendar TabController so the cells act as tabs.
/// </summary>
public class DailyCalenderItem : ListItemBase
{
    public TabItemBase tabItem { get { return _tabItem; } }
    #region fields

    [SerializeField]
    private NumberImage _dayNumber;

    [SerializeField]
    private TabItemBase _tabItem;

    #endregion

    #region methods

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);

        // The value is the boxed int phase set in CoSetupCalender; a value of any other type makes
        // this cast throw.
        var day = (int)listItemParam.val;
        _dayNumber.SetNumber(day);
    }

    #endregion
}

public class EventTeamBattleDailyRankingScene : EventSceneBase
{
    [SerializeField]
    private ListContainer _listContainer;
    [SerializeField]
    private ListContainer _calenderContainer;
    [SerializeField]
    private TabController _calenderTabController;
    [SerializeField]
    private UILabel _headerLabel;
    [SerializeField]
    private GameObject _specialButtonRoot;
    [SerializeField]
    private GameObject _cheerRoot;
    [SerializeField]
    private NumberImage _cheerRatioNumber;
    [SerializeField]
    private NumberImage _cheerClock;
    [SerializeField]
    private UILabel _itemAmountLabel;
    [SerializeField]
    private UITable _itemAmountTable;

    [SerializeField]
    private GameObject _timeRoot;
    [SerializeField]
    private UILabel _dayLabel;
    [SerializeField]
    private UILabel _timeLabel;
    [SerializeField]
    private UIAnchor _timeLabelAnchor;//* Localization のサイズに合わせて
    [SerializeField]
    private UILabel _timeUnitLabel;
    [SerializeField]
    private UIAnchor _timeUnitLabelAnchor;//* Localization のサイズに合わせて

    /// <summary>
    /// Phase picked on the calendar. It stays null until the first tap; while it is null,
    /// ShowEventStatus uses the phase returned by the server.
    /// </summary>
    private int? _selectedPhase;
    /// <summary>
    /// Set once the calendar has been built, so later refreshes keep the existing cells and tabs.
    /// </summary>
    private bool _isInitCalender;
    /// <summary>
    /// True after StartScene. Until then StartScene starts the ranking slide itself, so
    /// CoSetupRanking must not start it.
    /// </summary>
    private bool _isCompleteStartScene;

    public override void Init()
    {
        base.Init();
    }

    public override void InitAsync(Action onComplete)
    {
        // Base initialisation, and with it the end of loading, waits until the first ranking
        // response or error arrives.
        GetDailyTeamRanking(() =>
        {
            base.InitAsync(onComplete);
        });
    }

    public override void StartScene()
    {
        base.StartScene();

        // Runs once now so the cheer panel is correct from the start, then every second through
        // InvokeRepeating by method name.
        UpdateCheer();

        _isCompleteStartScene = true;

        SlideObject.slideDirection = SlideObject.SlideDirection.Left;
        _listContainer.StartSlide();

        InvokeRepeating("UpdateCheer", 1.0f, 1.0f);
    }

    public override void Format()
    {
        base.Format();
        // Stops the repeating update started in StartScene, matched by the same method-name
        // string.
        CancelInvoke("UpdateCheer");
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_daily_ranking");
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    public override void OnGlobalNaviBack()
    {
        SceneManager.Instance.BackScene();
    }


    void UpdateCheer()
    {
        if (MyUserData.Instance.HasTeamEventCheer())
        {
            _cheerRoot.gameObject.SetActive(true);

            var cheer = MyUserData.Instance.GetTeamEventCheer(TeamEventCheerLargeData.Type.TeamEventCheer);
            // The format 0.# keeps at most one decimal, so 1.5 shows as 1.5 and 2.0 shows as 2.
            _cheerRatioNumber.SetNumberFormat(cheer.ratio.ToString("0.#"));

            var timeSpan = cheer.GetRemainTime();
            // Only the Minutes and Seconds parts are formatted, so 4 min 7 s shows as 04:07.
            var time = string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
            _cheerClock.SetNumberFormat(time);
        }
        else
        {
            _cheerRoot.gameObject.SetActive(false);
        }
    }

    private void GetDailyTeamRanking(Action onComplete = null)
    {
        // The visible list is emptied before the request, so a day change does not keep showing
        // the previous day's teams while it waits.
        _listContainer.Clear();
        _listContainer.NoItemRootSetActive(false);

        // _selectedPhase is null on the first load and is the tapped day afterwards.
        EventServiceGenerated.New().TeamDailyRanking(_eventId, _selectedPhase,
            (eventDailyTeamRankings, eventDailyTeamRankingPhases, phase, endAt) =>
        {
            if (eventDailyTeamRankingPhases != null)
            {
                // Sorts in descending order, so 1,3,2 becomes 3,2,1 and the latest phase is the
                // first calendar cell and tab 0.
                eventDailyTeamRankingPhases.Sort((int a, int b) =>
                {
                    return b - a;
                });
            }

            StartCoroutine(CoSetupCalender(eventDailyTeamRankingPhases));
            StartCoroutine(CoSetupRanking(eventDailyTeamRankings));

            ShowEventStatus(phase, endAt, eventDailyTeamRankings != null && 0 < eventDailyTeamRankings.Count);

            if (onComplete != null)
            {
                onComplete();
            }
        }, metadata =>
        {
            // The error path still completes init before reporting the error, so the scene does
            // not stay in loading.
            if (onComplete != null)
            {
                onComplete();
            }

            SystemMessageManager.Instance.HandleError(metadata);
        });
    }

    private void ShowEventStatus(int phase, DateTime endAt, bool hasRanking)
    {
        var now = DateTimeUtil.Now;
        // The result title is used once endAt has passed, or when the viewed phase differs from
        // the returned one. For example, with phase 3 live and day 2 tapped, the result title is
        // shown with 2.
        _headerLabel.text = string.Format(
            now > endAt || (_selectedPhase.HasValue && _selectedPhase.Value != phase)
                ? Localization.instance.Get("event_team_daily_ranking_result_title")
                : Localization.instance.Get("event_team_daily_ranking_title"),
            _selectedPhase.HasValue ? _selectedPhase.Value : phase);

        // Only the first item of type EventItem is counted; if there is none, the label is hidden.
        var chanceItems = MasterDataManager.GetItemsByType(ItemBase.ItemType.EventItem);
        if (chanceItems == null || chanceItems.Count == 0)
        {
            _itemAmountLabel.gameObject.SetActive(false);
        }
        else
        {
            var chanceItem = chanceItems[0];
            var amount = MyUserData.Instance.GetItemHavingAmount(chanceItem.id);
            _itemAmountLabel.text = string.Format(Localization.instance.Get("event_chance_item_amount"), chanceItem.name, amount);
            _itemAmountTable.Reposition();
        }

        //* お稽古までの時間表示 (Anchor を採用して文言の長さに合わせられるように)
        _dayLabel.text = phase.ToString();

        // The timer and the special-practice button appear only while the phase is still running
        // and the user is viewing that same phase or has not picked one.
        if (now < endAt)
        {
            _timeRoot.SetActive(true);
            _timeLabel.text = DateTimeUtil.RemainingTimeNumber(endAt);
            _timeUnitLabel.text = DateTimeUtil.RemainingTimeUnit(endAt);

            _timeLabelAnchor.enabled = true;
            _timeUnitLabelAnchor.enabled = true;

            if (_selectedPhase.HasValue)
            {
                if (_selectedPhase.Value == phase)
                {
                    ShowPractice(true);
                }
                else
                {
                    ShowPractice(false);
                }
            }
            else
            {
                ShowPractice(true);
            }
        }
        else
        {
            ShowPractice(false);
        }
    }

    private void ShowPractice(bool isActive)
    {
        _timeRoot.SetActive(isActive);
        _specialButtonRoot.SetActive(isActive);
        _itemAmountTable.Reposition();
    }

    private IEnumerator CoSetupCalender(List<int> eventDailyTeamRankingPhases)
    {
        // The calendar is built only once. A null or empty phase list returns before the flag is
        // set, so a later response can still build it.
        if (_isInitCalender)
        {
            yield break;
        }

        if (eventDailyTeamRankingPhases == null || eventDailyTeamRankingPhases.Count == 0)
        {
            yield break;
        }

        _isInitCalender = true;

        _calenderContainer.Clear();
        _calenderTabController.Clear();

        // The refill happens one frame after the containers are cleared.
        yield return null;

        var paramList = new List<ListItemParam>();
        for (int i = 0; i < eventDailyTeamRankingPhases.Count; ++i)
        {
            // Each cell carries its phase and OnSelectDay, which gets that phase back as an
            // object.
            paramList.Add(new ListItemParam(eventDailyTeamRankingPhases[i], OnSelectDay));
        }

        _calenderContainer.Set<DailyCalenderItem>(paramList, true);

        // Tabs are added in cell order, so tab index i matches index i in the descending phase
        // list.
        foreach (var item in _calenderContainer.items)
        {
            var dailyCalenderItem = item as DailyCalenderItem;
            _calenderTabController.Add(dailyCalenderItem.tabItem);
        }

        // Tab 0, the latest phase, is selected only when no day has been picked.
        if (!_selectedPhase.HasValue)
        {
            _calenderTabController.ChangeTabView(0, true);
        }
    }

    private IEnumerator CoSetupRanking(List<TeamEventDailyGroupDetailData> eventDailyTeamRankings)
    {
        _listContainer.Clear();

        yield return null;

        var paramList = new List<ListItemParam>();

        // A null result becomes an empty list, so the container is still set and ends up empty.
        if (eventDailyTeamRankings == null)
        {
            eventDailyTeamRankings = new List<TeamEventDailyGroupDetailData>();
        }

        // Sorts by ascending rank, so rank 1 comes first. Equal ranks have no fixed order because
        // List.Sort is unstable.
        eventDailyTeamRankings.Sort((TeamEventDailyGroupDetailData a, TeamEventDailyGroupDetailData b) =>
        {
            if (a.rank > b.rank)
            {
                return 1;
            }
            else if (b.rank > a.rank)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        });

        foreach (var teamRanking in eventDailyTeamRankings)
        {
            // Daily rows have a single point column and a sortOrder of 0.
            long[] point = { teamRanking.point };
            var item = new EventTeamRankingListItem.Param(OnSelectTeam, new EventTeamRankingListItem.RankingData(teamRanking.team, 0 /* sortOrder */, teamRanking.rank, point));
            paramList.Add(item);
        }

        _listContainer.Set<EventTeamRankingListItem>(paramList, true);

        // On the first load StartScene starts the slide; refreshes after a day tap start it here.
        if (_isCompleteStartScene)
        {
            _listContainer.StartSlide();
        }
    }

    private void OnSelectDay(object param)
    {
        if (param is int)
        {
            // The phase is stored before the fetch so that the request and ShowEventStatus both
            // use it.
            _selectedPhase = (int)param;
            GetDailyTeamRanking();
        }
    }

    private void OnSelectTeam(object param)
    {
        if (param is EventTeamRankingListItem.RankingData)
        {
            var rankingData = (EventTeamRankingListItem.RankingData)param;
            // Opens the tapped team's top page by its team id.
            Obtero.Service.ProfileServiceGenerated.New().GetState().ChangeSceneToTeamTop(rankingData.team.id);
        }
    }

    private void OnTapSpecialPractice()
    {
        // Opens practice selection for the Special area type, passed as its int value.
        SceneManager.Instance.ChangeScene<PracticeSelectScene>((int)AreaLargeData.AreaType.Special, true);
    }
}
