/*
 * Shows a team showdown event's daily team ranking in a popup window. Open packs the rankings,
 * phase number, end time and close callback into a Param and adds the window as a scene.
 * InitWithParam copies these into fields, and InitAsync fills the phase and remaining-time labels.
 * It then starts a coroutine that sorts the rankings by rank and hands one row per team to the
 * list container. The single _isButtonClicked flag is shared by the close button, the event detail
 * button and team taps, so only the first of these acts per opening, and the close callback runs
 * once when the window closes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Obtero.Service;
using Obtero.Models.Data;

public class TeamShowdownDailyRankingWindow : WindowSceneRoot
{
    private class Param
    {
        public System.Collections.Generic.List<Obtero.Models.Data.EventTeamDailyRankingDetailData> teamRankings;
        public int phase;
        public System.DateTime endAt;
        public TeamShowdownDailyRankingWindow.CompleteDelegate onClose;
    }

    // メンバ
    [SerializeField]
    private ListContainer _listContainer;
    [SerializeField]
    private UILabel _phaseLabel;
    [SerializeField]
    private UILabel _remainTimeLabel;
    /// <summary>
    /// Holds the same list object the caller passed to Open; CoSetupRanking sorts it in place, so
    /// the caller's list is reordered as well.
    /// </summary>
    private List<EventTeamDailyRankingDetailData> _teamRankings = null;
    private Param _param = null;
    private CompleteDelegate _onCloseAction;
    /// <summary>
    /// Set by whichever of the three actions fires first and reset only in InitWithParam, so a
    /// second tap while a scene change or close is under way does nothing.
    /// </summary>
    private bool _isButtonClicked;

    // ::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::
    // Scene
    // ::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::
    public static void Open(List<EventTeamDailyRankingDetailData> teamRankings, int phase, DateTime endAt, CompleteDelegate onClose = null)
    {
        var param = new Param();
        param.onClose = onClose;
        param.teamRankings = teamRankings;
        param.phase = phase;
        param.endAt = endAt;
        SceneManager.Instance.AddScene<TeamShowdownDailyRankingWindow>(null, param);
    }

    public override void Awake()
    {
        base.Awake();
        // as the scene file wired: the close button and the event detail button
        WireTaps("OnCloseButtonClick", "OnEventDetailButtonClick");
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        // Any other param type becomes null here, and the early return skips copying the fields,
        // so SetupRanking then only clears the list.
        _param = sceneParam as Param;

        if (_param == null)
        {
            Debug.LogError("param is null");
            return;
        }

        _teamRankings = _param.teamRankings;
        _onCloseAction = _param.onClose;
        _isButtonClicked = false;
    }

    public override void InitAsync(System.Action onComplete)
    {
        // SetupRanking runs before base.InitAsync so the labels are filled before onComplete is
        // reported; the rows themselves are added a frame later by the coroutine.
        SetupRanking();

        base.InitAsync(onComplete);
    }

    private void SetupRanking()
    {
        if (_param != null)
        {
            _phaseLabel.text = _param.phase.ToString();

            var remainTimeLabel = Beltelio.Util.DateTimeUtil.RemainingTime(_param.endAt);

            var diffTime = _param.endAt - Beltelio.Util.DateTimeUtil.Now;

            // Example: an end time 30 hours away gives diffTime.Days = 1, so the label becomes
            // "30時間" in place of the utility's text; under a full day, or after the end, the
            // RemainingTime text is kept.
            if (diffTime.Days > 0)
            {
                remainTimeLabel = ((int)diffTime.TotalHours).ToString() + "時間";
            }

            _remainTimeLabel.text = remainTimeLabel;
        }

        _listContainer.Clear();

        // A missing or empty list returns right after Clear, without hiding the no-item root.
        if (_teamRankings == null || _teamRankings.Count == 0)
        {
            return;
        }

        _listContainer.NoItemRootSetActive(false);

        StartCoroutine(CoSetupRanking(_teamRankings));
    }

    private IEnumerator CoSetupRanking(List<EventTeamDailyRankingDetailData> eventDailyTeamRankings)
    {
        _listContainer.Clear();
        // Containerのセットアップが終わるのを、一フレーム待つ
        yield return null;

        var paramList = new List<ListItemParam>();

        // Sorts ascending by rank, so rank 1 is first; List.Sort is not stable, so teams with
        // equal rank may appear in any order.
        eventDailyTeamRankings.Sort
        (
            (a, b) =>
            {
                return a.rank.CompareTo(b.rank);
            }
        );

        foreach (var teamRanking in eventDailyTeamRankings)
        {
            // Each row gets the team, its rank and a one-element score array holding the point as
            // a long, with OnSelectTeam as its tap callback.
            var scores = new long[] { (System.Convert.ToInt64(teamRanking.point)) };
            var param = new EventTeamRankingListItem.Param(OnSelectTeam, new EventTeamRankingListItem.RankingData(teamRanking.team, 0, teamRanking.rank, scores));
            paramList.Add(param);
        }

        _listContainer.Set<EventTeamRankingListItem>(paramList, true);
    }

    private void OnSelectTeam(object param)
    {
        if (_isButtonClicked)
        {
            return;
        }

        // Params of any other type are ignored and leave the flag unset.
        if (param is EventTeamRankingListItem.RankingData)
        {
            _isButtonClicked = true;
            var item = (EventTeamRankingListItem.RankingData)param;

            var teamId = item.team.id;

            ProfileServiceGenerated.New().GetState().ChangeSceneToTeamTop(teamId);
        }
    }

    // ::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::
    // クリック処理
    // ::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::
    private void OnCloseButtonClick()
    {
        if (_isButtonClicked)
        {
            return;
        }

        _isButtonClicked = true;
        Close();
    }

    private void OnEventDetailButtonClick()
    {
        if (_isButtonClicked)
        {
            return;
        }

        _isButtonClicked = true;
        var eventId = ShowdownServiceGenerated.New().GetState().eventId.Value;
        SceneManager.Instance.ChangeScene<EventMainScene>(eventId);
    }

    /// <summary>
    /// Back or close requests take the same guarded path as the close button and report true even
    /// when the flag made them do nothing.
    /// </summary>
    public override bool TryClose()
    {
        OnCloseButtonClick();
        return true;
    }
    protected override void OnClose()
    {
        base.OnClose();

        // The callback is cleared after its first call so a later OnClose does not run it again.
        if (_onCloseAction != null)
        {
            _onCloseAction();
            _onCloseAction = null;
        }
    }

    public override void Format()
    {
        _teamRankings = null;
        _param = null;
        base.Format();
    }

    public delegate void CompleteDelegate();
}
