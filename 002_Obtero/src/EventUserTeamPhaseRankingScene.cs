/*
 * Lists team members' points for one phase of an event, ranked either by fish size or by success
 * count, with a phase calendar for switching phases. InitWithParam takes the point type and event
 * id from an int, a comma-separated string or a Param. InitAsync sets up the header, footer,
 * layout and fetch delegate for that type, then requests the newest phase, or no phase when the
 * event has none. The first fetch result, success or failure, completes the scene's
 * initialisation. Each success fills the list in a coroutine and stores the player's own entry in
 * the event service state for the reward scene, and the first success also builds the calendar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using UnityEngine;
using Obtero.Service;
using Beltelio;

public class EventUserTeamPhaseRankingScene : EventSceneBase
{
    [SerializeField]
    private ListContainer _listContainer;
    [SerializeField]
    private ListContainer _calenderContainer;
    [SerializeField]
    private TabController _calenderTabController;
    [SerializeField]
    private GameObject _fishingInfo;
    [SerializeField]
    private GameObject _rankingInfo;
    [SerializeField]
    private Transform _footer;
    [SerializeField]
    private UIAtlas _buttonAtlas;
    [SerializeField]
    private NumberImage _currentRankNo;
    [SerializeField]
    private NumberImage _currentPoint;
    [SerializeField]
    private GameObject _InRankerRoot;
    [SerializeField]
    private GameObject _OutRankerRoot;
    [SerializeField]
    private UILabel _pointUnit;
    [SerializeField]
    private UILabel _pointTitle;
    [SerializeField]
    private UILabel _columnHeader;

    /// <summary>
    /// Holds the InitAsync callback until the first fetch result arrives. It is cleared after use,
    /// so base.InitAsync runs only once.
    /// </summary>
    private Action _onCompleteInitAsync;
    private int? _teamId;
    private EventPointType _eventPointType;
    private List<EventDailyPhaseLargeData> _phases = new List<EventDailyPhaseLargeData>();
    private SceneRoot.FooterParam _footerParam = new SceneRoot.FooterParam(CommonScene.FooterType.Empty);
    private string _header = string.Empty;
    /// <summary>
    /// Number format for points. "F0" shows whole numbers, while "F" uses the culture's default
    /// decimal digits, e.g. 1.5 becomes "1.50" when that default is two.
    /// </summary>
    private string _pointFormat = "F0";

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    protected override SceneRoot.FooterParam GetFooterParam()
    {
        return _footerParam;
    }

    /// <summary>
    /// The fetch step chosen per point type; GetList calls it for the initial load and for every
    /// calendar tap.
    /// </summary>
    private delegate void DoGetListDelegate(int? teamId, int eventId, int? phase);

    private DoGetListDelegate _doGetList;

    private static readonly string[] _seperators = new[] { "," };

    public class Param
    {
        public Param(int eventId, EventPointType type)
        {
            this.eventId = eventId;
            eventPointType = type;
        }

        public int eventId { get; private set; }
        public EventPointType eventPointType { get; private set; }
    }

    public override void InitWithParam(object param)
    {
        if (param is int)
        {
            // The int form sets only the point type; _eventId keeps whatever value it already had.
            _eventPointType = (EventPointType)param;
        }
        else if (param is string)
        {
            try
            {
                // Expects "type" or "type,eventId", e.g. "3,120" gives point type 3 and event id
                // 120. If parsing fails, the error is logged and any field already assigned keeps
                // its new value.
                var paramList = ((string)param).Split(_seperators, StringSplitOptions.None);
                if (null != paramList && paramList.Length >= 1)
                {
                    _eventPointType = (EventPointType)int.Parse(paramList[0]);
                    if (paramList.Length > 1)
                    {
                        _eventId = int.Parse(paramList[1]);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError("參數不正確:" + (string)param);
            }
        }
        else
        {
            // Anything that is not an int or a string must be a Param. Otherwise p is null and
            // reading eventId throws.
            var p = param as Param;
            _eventId = p.eventId;
            _eventPointType = p.eventPointType;
        }

        Debug.Log(string.Format("EventID: {0}, Type: {1}", _eventId, _eventPointType));
    }

    public override void Format()
    {
        base.Format();
        // Format drops the fetch delegate, so InitAsync has to choose it again before GetList can
        // run.
        _doGetList = null;
    }

    public override string GetHeader()
    {
        return _header;
    }

    public override void InitAsync(Action onComplete)
    {
        // The team id is read again on every initialisation, so it reflects the player's current
        // team.
        _teamId = MyUserData.Instance.teamId;
        var eventData = GetEventData();

        _onCompleteInitAsync = onComplete;

        switch (_eventPointType)
        {
        case EventPointType.FishSize:
            SetupFishSize();
            break;
        case EventPointType.SuccessCount:
            SetupSuccessCount();
            break;
        // Unknown point types make no request: the delegate only completes initialisation, so the
        // list and the calendar stay empty.
        default:
            _doGetList = (teamId, eventId, phase) =>
            {
                CompleteInitAsync();
            };
            break;
        }

        _phases = eventData.GetCurrentOrPastPhases();
        if (null == _phases || 0 == _phases.Count)
        {
            GetList();
        }
        else
        {
            // Sorts by phase number in descending order, e.g. 1, 3, 2 becomes 3, 2, 1. _phases[0]
            // is then the newest phase, and it is also calendar tab 0.
            _phases.Sort((one, another) =>
            {
                return another.phase - one.phase;
            });
            GetList(_phases[0].phase);
        }
    }

    private void SetupFishSize()
    {
        _footerParam = new SceneRoot.FooterParam(CommonScene.FooterType.Empty);
        _header = Localization.instance.Get("header_event_fishing_list");

        // The request uses the fields _teamId and _eventId, and only phase comes from the
        // delegate's arguments.
        _doGetList = (teamId, eventId, phase) =>
        {
            FishingService.New().FishingLists(_teamId, _eventId, phase, OnSuccessList, OnFailureList);
        };

        _rankingInfo.SetActive(false);
        _fishingInfo.SetActive(true);
        // Without a footer button, the footer moves down to -300 and the list uses the taller clip
        // range.
        _footer.localPosition = _footerNoButtonPosition;
        _listContainer.GetScrollView().panel.clipRange = _listPanelClippRange;

        _pointFormat = "F";
        _pointUnit.text = "m";
        _pointTitle.text = Localization.instance.Get("fishing_max_size_title");
        _columnHeader.text = Localization.instance.Get("fishing_max_size_title");
    }

    private void SetupSuccessCount()
    {
        List<object> list = new List<object>();
        list.Add(new Button.ButtonParams("label_reward_ranking_personal", OnTapReward, SeId.Button, false, _buttonAtlas));
        _footerParam = new SceneRoot.FooterParam(CommonScene.FooterType.High, false, list.ToArray());
        _header = Localization.instance.Get("header_event_ranking_in_team");

        // As for fish size, team and event come from the fields, while the phase is the selected
        // one or null.
        _doGetList = (teamId, eventId, phase) =>
        {
            RaidTeamService.New().RaidTeamDailyMemberRanking(_teamId, _eventId, phase, OnSuccessList, OnFailureList);
        };

        _rankingInfo.SetActive(true);
        _fishingInfo.SetActive(false);
        // The footer button needs room, so the footer sits at -175 and the list clip is shorter.
        _footer.localPosition = _footerWithButtonPosition;
        _listContainer.GetScrollView().panel.clipRange = _listPanelClippRangeWithButton;

        _pointFormat = "F0";
        _pointUnit.text = Localization.instance.Get("catch_count_unit");
        _pointTitle.text = Localization.instance.Get("catch_count_point_title");
        _columnHeader.text = Localization.instance.Get("catch_count_point_title");
    }

    public override void OnGlobalNaviBack()
    {
        SceneManager.Instance.BackScene();
    }

    private void GetList(int? selectedPhase = null)
    {
        // _doGetList must have been set by InitAsync; after Format it is null until InitAsync runs
        // again.
        _doGetList(_teamId, _eventId, selectedPhase);
    }

    private void CompleteInitAsync()
    {
        if (null != _onCompleteInitAsync)
        {
            base.InitAsync(_onCompleteInitAsync);
            _onCompleteInitAsync = null;
        }
    }

    private void OnSuccessList(List<UserEventDailyPointTeamData> userEventPhasePoint)
    {
        CompleteInitAsync();
        StartCoroutine(CoSetList(userEventPhasePoint));
        // The calendar is built only once. Later phase taps refetch the list but keep the existing
        // tabs and the current selection.
        if (_calenderContainer.Count == 0)
        {
            SetCalender();
        }
    }

    private void OnSelectDay(object param)
    {
        // A tap carries the phase number; other parameter types are ignored.
        if (param is int)
        {
            GetList((int)param);
        }
    }

    private IEnumerator CoSetList(List<UserEventDailyPointTeamData> datas)
    {
        _listContainer.Clear();
        // Waits one frame after Clear before adding rows.
        yield return null;

        var _svc = EventService.New();
        // The stored entry is cleared first, so the reward scene never sees an entry from another
        // phase when the player is absent from this list.
        _svc.GetState().userTeamPhaseRanking = null;
        UserEventDailyPointTeamData ownRank = null;
        foreach (var data in datas)
        {
            var p = new EventUserTeamRankingListItem.EventUserTeamRankingListItemParam(data, (val) =>
            {
                OnShowPlayerData((UserEventDailyPointTeamData)val);
            });
            _listContainer.Add<EventUserTeamRankingListItem>(p, false);

            // Matches the player's own row by player.userId; if several rows match, the last one
            // wins.
            if (data.player.userId == MyUserData.Instance.id)
            {
                ownRank = data;
            }
        }

        bool inRanker = false;
        long rank = -1;
        float point = 0;
        if (null != ownRank)
        {
            rank = ownRank.memberRank;
            point = ownRank.point;
            _svc.GetState().userTeamPhaseRanking = ownRank;
        }
        if (rank > 0)
        {
            _currentRankNo.SetNumber(rank);
            inRanker = true;
        }
        _InRankerRoot.SetActive(inRanker);
        _OutRankerRoot.SetActive(!inRanker);

        // Uses the format chosen by the Setup method, so fish size keeps decimals and counts are
        // whole numbers.
        _currentPoint.SetNumberFormat(point.ToString(_pointFormat));
        _listContainer.Reposition();
        _listContainer.StartSlide(SlideObject.SlideDirection.Left, 10, false);
    }

    private void SetCalender()
    {
        _calenderContainer.Clear();
        _calenderTabController.Clear();
        var list = new List<ListItemParam>();
        foreach (var p in _phases)
        {
            // Tabs follow the sorted order, so tab 0 is the newest phase, which is the same phase
            // InitAsync requested first.
            list.Add(new ListItemParam(p.phase, OnSelectDay));
        }
        _calenderContainer.Set<DailyCalenderItem>(list);
        foreach (DailyCalenderItem item in _calenderContainer.items)
        {
            _calenderTabController.Add(item.tabItem);
        }
        _calenderTabController.ChangeTabView(0, true);
    }

    private void OnFailureList(Metadata meta)
    {
        // Failure also completes initialisation, so the scene opens and the error is then handled
        // by the system message manager.
        CompleteInitAsync();
        SystemMessageManager.Instance.HandleError(meta);
    }

    private void OnShowPlayerData(UserEventDailyPointTeamData userEventPoint)
    {
        var manager = SceneManager.Instance;
        // The profile is opened with player.id, a different field from player.userId, which is
        // used to find the player's own row.
        long userId = userEventPoint.player.id;
        manager.AddScene<ProfileDialogWindow>(null, new ProfileDialogWindow.ProfileDialogSetting(0, userId));
    }

    private void OnTapReward()
    {
        ChangeEventScene<EventUserTeamPhaseRankingRewardScene>();
    }

    /// <summary>
    /// Layout pairs used by the Setup methods. With a button, the footer is at -175 and the clip is
    /// 508 tall, centered at 81. Without one, the footer is at -300 and the clip is 634 tall,
    /// centered at 18.
    /// </summary>
    private static readonly Vector3 _footerWithButtonPosition = new Vector3(0, -175f, 0f);
    private static readonly Vector3 _footerNoButtonPosition = new Vector3(0f, -300f, 0);
    private static readonly Vector4 _listPanelClippRange = new Vector4(0, 18, 760, 634);
    private static readonly Vector4 _listPanelClippRangeWithButton = new Vector4(0, 81, 760, 508);
}
