/*
 * Base for event scenes. It resolves which event is shown, reads that event's data, explanations
 * and terms from the master data, and changes between event scenes while keeping the event id. The
 * event id either comes as the scene parameter or is read back from the service state saved by the
 * last InitWithParam. It also sets up a term tab bar and focuses the term that is running now.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using Beltelio;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;
using Obtero.Util;
using UnityEngine;

public abstract class EventSceneBase : SceneRoot {
    /// <summary>
    /// Set by Init or InitWithParam before the scene uses it. Every master-data lookup and scene
    /// change here uses it.
    /// </summary>
    protected int _eventId;

    public override BgmId bgmId {
        get {
            return BgmId.Common;
        }
    }

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake();
    }

    protected EventLargeData GetEventData()
    {
        return MasterDataManager.GetEvent(_eventId);
    }

    protected List<EventExplanationLargeData> GetEventExplanations()
    {
        return MasterDataManager.GetEventExplanations(_eventId);
    }

    protected List<EventExplanationLargeData> GetEventExplanations(EventExplanationLargeData.ExplanationType type)
    {
        return MasterDataManager.GetEventExplanations(_eventId, type);
    }

    protected List<EventTermLargeData> GetEventTerms(EventTermLargeData.TermType type) {
        return MasterDataManager.GetEventTerms(_eventId, type);
    }

    protected int GetEventId() {
        // Returns the id stored by the last InitWithParam, so a plain Init reopens the last event
        // shown.
        return EventServiceGenerated.New().GetState().lastShowEventId;
    }

    public override void Init() {
        _eventId = GetEventId();
        base.Init();
    }

    public override void InitWithParam(object sceneParam) {
        // The parameter must be a boxed int, or the cast throws. The id is saved to the service
        // state for later Init calls.
        _eventId = (int)sceneParam;
        EventServiceGenerated.New().GetState().lastShowEventId = _eventId;
        base.InitWithParam(sceneParam);
    }

    protected void ChangeEventScene<T> () where T : EventSceneBase {
        Singleton<SceneManager>.Instance.ChangeScene<T>(_eventId);
    }

    protected void ChangeEventScene<T> (bool addHistory) where T : EventSceneBase {
        Singleton<SceneManager>.Instance.ChangeScene<T>(_eventId, addHistory);
    }

    protected void OpenNonEventDataErrorDialog(System.Action callback = null)
    {
        Singleton<SystemMessageManager>.Instance.OpenDialog(
            Localization.instance.Get("event_data_error_title"),
            Localization.instance.Get("event_data_error_body"),
            SystemMessageManager.DialogButtonType.Ok,
            null, SeId.Button,
            SystemMessageManager.DialogButtonType.None,
            null, SeId.Button,
            () => {
                if (callback != null) {
                    callback();
                    // Cleared after the first run, so the callback runs at most once for this
                    // dialog.
                    callback = null;
                }
            });
    }

    public override void OnGlobalNaviBack() {
        BackScene ();
    }
    
    /// <summary>
    /// TabController にイベントタームに応じて TabController を設定する
    /// </summary>
    /// <returns>イベントタームタイプが終了でなければ true</returns>
    protected bool SetUpTabControllerByEventTerm(TabController tabController, List<int> inTermNumbers)
    {
        var terms = GetEventTerms(EventTermLargeData.TermType.Open);
        // The tab controller carried its label supporter, as the scene file filled.
        var supporter = tabController == null ? null : tabController.GetComponent<TabControllerLabelSupporter>() ?? tabController.gameObject.AddComponent<TabControllerLabelSupporter>();
        // Returns false when the event has no open terms or no tab controller was given.
        // inTermNumbers is then left as it was.
        if (terms.Count == 0 || supporter == null)
        {
            return false;
        }

        // Sorts by term number in ascending order, so tab indices follow term order.
        terms.Sort((a, b)=> { return a.termNumber - b.termNumber; });

        int focusIndex = 0; 
        bool flagDecideFirstIndex = false;
        var today = Beltelio.Util.DateTimeUtil.Now;
        // The caller's list is refilled so that entry i is the term number of tab i.
        inTermNumbers.Clear();
        List<string> texts = new List<string>();
        for (int i = 0; i < terms.Count; i++)
        {
            var term = terms[i];
            inTermNumbers.Add(term.termNumber);
            texts.Add(term.name);
            // Focus moves to each term that has started, and stops at the first one where today is
            // also on or before its end. With terms 1 ended, 2 running and 3 not started, the
            // focus goes 0, then 1, then stays at 1. If every term has ended, the last started
            // term wins; if none has started, tab 0 is chosen.
            if (!flagDecideFirstIndex && term.startAt <= today)
            {
                focusIndex = i;
                flagDecideFirstIndex = today <= term.endAt;
            }
        }
        supporter.SetTabLabelTexts(texts.ToArray());
        tabController.ChangeTabView(focusIndex, true);
        return true;
    }
}
