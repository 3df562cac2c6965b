using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#if Debug
#endif

public class TimelineListController : GameMainContent {
    public delegate void TimelineCallback();
    public delegate void TimelineAddCallback(TimelineListItem.TimelineListItemParam listItem);
    private delegate void TimelineTask(TimelineCallback callback);

    [SerializeField] ListContainer _timeline;
    [SerializeField] UIPanel _dragPanel;
    [SerializeField] UIScrollBar _scrollBar;

    public int timelineTasksCount {
        get { return this._timelineTasks.Count; }
    }

    public ListContainer timeline {
        get { return this._timeline; }
    }

    public UIPanel dragPanel {
        get { return this._dragPanel; }
    }

    public UIScrollBar scrollBar {
        get { return this._scrollBar; }
    }

    List<TimelineTask> _timelineTasks = new List<TimelineTask>();
    public bool isTimelineTaskEnabled = true;
    bool _isDoingTask = false;

    public event TimelineCallback timelineComplete;

    public void ListHide(float duration = 0.0f) {
        if (duration > 0.0f) {
            base.TweenTo("alpha", _dragPanel, duration, 0.0f, null, Holoville.HOTween.EaseType.EaseInOutSine);
        } else {
            _dragPanel.alpha = 0.0f;
        }
    }

    public void ListShow(float duration = 0.0f) {
        if (duration > 0.0f) {
            base.TweenTo("alpha", _dragPanel, duration, 1.0f, null, Holoville.HOTween.EaseType.EaseInOutSine);
        } else {
            _dragPanel.alpha = 1.0f;
        }
    }

    public override void Awake() {
        // The scene file's timeline list held a TimelineListItem prefab.
        _timeline.SetListItemPrefab(Resources.Load<TimelineListItem>("TimelineListItem"));
        // The scene file made this list's scroll bar its scroll view's vertical bar.
        _timeline.GetComponent<UIScrollView>().verticalScrollBar = _scrollBar;
        timelineComplete = null;
    }

    void Update() {
        if (_isDoingTask || !isTimelineTaskEnabled) {
            return;
        }

        if (this._timelineTasks != null && this._timelineTasks.Count > 0) {
            TimelineTask task = this._timelineTasks[0];
            this._timelineTasks.RemoveAt(0);

            if (null != task) {
                _isDoingTask = true;
                task(() => {
                    _isDoingTask = false;
                    if (timelineComplete != null && this._timelineTasks.Count <= 0) {
                        timelineComplete();
                    }
                });
            }
        }
    }

    public void SetTimelines(List<TimelineListItem.TimelineListItemParam> list, TimelineCallback callback = null) {
        StartCoroutine(CoSetTimelines(list, () => {
            if (null != callback) {
                callback();
            }
        }));
    }

    public IEnumerator CoSetTimelines(List<TimelineListItem.TimelineListItemParam> list, TimelineCallback callback = null) {
        yield return _timeline.SetAsync<TimelineListItem>(list.ConvertAll<ListItemParam>(source => source), false);
        yield return new WaitForEndOfFrame();
        _timeline.Reposition(false, true);

        if (null != callback) {
            callback();
        }
    }

    public void AddTimelines(List<TimelineListItem.TimelineListItemParam> newlyArrivedTimeline, TimelineAddCallback addCallback = null) {
        if (newlyArrivedTimeline.Count <= 0) {
            return;
        }

        foreach (var item in newlyArrivedTimeline) {
            AddTimelineTask(item, addCallback);
        }

        newlyArrivedTimeline.Clear();
    }

    void AddTimelineListItem(TimelineListItem.TimelineListItemParam param, TimelineCallback callback) {
        TimelineListItem item = _timeline.Insert<TimelineListItem>(0);
        item.SetUp(param);
        _timeline.Reposition(false, true);
        SetListBottom();

        StartCoroutine(item.CoPlayAddAnimation(() => {
            if (null != callback) {
                callback();
            }
        }));
    }

    public void AddLastTimelines(List<TimelineListItem.TimelineListItemParam> newlyArrivedTimeline) {
        if (newlyArrivedTimeline.Count <= 0) {
            return;
        }

        foreach (var item in newlyArrivedTimeline) {
            AddLastTimelineTask(item);
        }

        newlyArrivedTimeline.Clear();
    }

    public void AddTimelineTask(TimelineListItem.TimelineListItemParam param, TimelineAddCallback addCallback = null) {
        AddTask((callback) => {
            if (isDestroiedObject) {
                if (null != callback) {
                    callback();
                }
                return;
            }
            AddTimelineListItem(param, () => {
                if (null != callback) {
                    callback();
                }
                if (null != addCallback) {
                    addCallback(param);
                }
            });
        });
    }

    public void AddLastTimelineTask(TimelineListItem.TimelineListItemParam param) {
        AddTask((TimelineCallback callback) => {
            AddLastTimelineListItem(param, callback);
        });
    }

    void AddTask(TimelineTask task) {
        this._timelineTasks.Add(task);
    }

    void AddLastTimelineListItem(TimelineListItem.TimelineListItemParam param, TimelineCallback callback) {
        TimelineListItem item = _timeline.CreateListItem<TimelineListItem>(false);
        item.SetUp(param);
        var rangeBuf = _dragPanel.clipRange;
        var dragPanelTransformBuf = _dragPanel.transform.localPosition;
        _timeline.Reposition(false, true);
        _dragPanel.transform.localPosition = dragPanelTransformBuf;
        _dragPanel.clipRange = rangeBuf;

        if (null != callback) {
            callback();
        }
    }

    public void UpdateListItem() {
        foreach (ListItemBase item in _timeline.items) {
            TimelineListItem listItem = (TimelineListItem)item;
            listItem.UpdateParam();
        }
    }

    public void ChangeHeight(float height) {
        var pos = _dragPanel.transform.localPosition;
        var range = _dragPanel.clipRange;
        range = new Vector4(range.x, height / 2 - _dragPanel.clipSoftness.y - pos.y, range.z, height);
        _dragPanel.clipRange = range;
    }

    public void SetListBottom() {
        _timeline.GetScrollView().DisableSpring();
        _dragPanel.transform.localPosition = Vector3.zero;
        var range = _dragPanel.clipRange;
        range = new Vector4(range.x, range.w / 2 - _dragPanel.clipSoftness.y, range.z, range.w);
        _dragPanel.clipRange = range;

        StartCoroutine(CoWaitCheckItemState());
    }

    IEnumerator CoWaitCheckItemState() {
        yield return new WaitForEndOfFrame();
        _timeline.CheckItemState(true);
    }
}
