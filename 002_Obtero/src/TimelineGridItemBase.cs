/*
 * Base class for the items a TimelineGridPager lays out. Each item keeps a GridItemParam whose
 * callback a tap invokes. It moves its content child between the centre and a point 1000 units to
 * the left or right with a HOTween tween. Setup and Format park the content off to the right.
 * SlideIn, SlideOut and SlideComplete keep their tween in _tweener, and the tween's OnComplete
 * clears it.
 */
using System;
using Holoville.HOTween;
using UnityEngine;
using Holoville.HOTween.Core;

public class TimelineGridItemBase : ChangeAlphaParent
{

    /// <summary>
    /// Data for one grid item. Subclasses add their own fields, and IsShow lets the pager leave an
    /// entry out of its list.
    /// </summary>
    public class GridItemParam
    {
        private GridItemClickCallback _callback;

        public GridItemParam(GridItemClickCallback callback)
        {
            _callback = callback;
        }

        public GridItemClickCallback callback
        {
            get
            {
                return _callback;
            }
        }

        public virtual bool IsShow()
        {
            return true;
        }

        /// <summary>
        /// グリッドアイテムがタップされた時のコールバック
        /// </summary>
        /// <param name="item">クリックされたGridItemBase</param>
        public delegate void GridItemClickCallback(TimelineGridItemBase item);
    }

    public enum SlideDirection
    {
        Right,
        Left,
    }

    [SerializeField]
    private Transform _content;

    /// <summary>
    /// Set by the most recent Setup. OnClickSelf passes this item to the param's callback.
    /// </summary>
    private GridItemParam _baseParam;

    /// <summary>
    /// Length of one slide in seconds. The pager also spaces successive slide-ins by a third of
    /// this.
    /// </summary>
    public static readonly float slideInDuration = 0.12f;

    private Tweener _tweener;

    private static readonly Vector3 _rightSlideStartPosition = new Vector3(1000f, 0f, 0f);
    private static readonly Vector3 _leftSlideStartPosition = new Vector3(-1000f, 0f, 0f);

    public Transform content { get { return _content; } }

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired
        WireTaps(new GameObject[] { gameObject }, new string[] { "OnClickSelf" });
    }

    public override void Format()
    {
        // An unfinished tween is completed first, so its OnComplete runs now and it cannot move
        // the content after the reset below.
        if (_tweener != null && _tweener.isComplete == false)
        {
            _tweener.Complete();
        }

        this.SetSlidePosition();
        _content.gameObject.SetActive(false);

        base.Format();
    }

    public virtual void Setup(GridItemParam param)
    {
        _baseParam = param;

        this.SetSlidePosition();
    }

    public void SetSlidePosition(SlideDirection direction = SlideDirection.Right)
    {
        _content.localPosition = direction == SlideDirection.Right ? _rightSlideStartPosition : _leftSlideStartPosition;
    }

    /// <summary>
    /// Places the content at the off-screen side for direction, then tweens it to zero. The
    /// callback runs on arrival.
    /// </summary>
    public void SlideIn(SlideDirection direction, System.Action callback)
    {
        this.SetSlidePosition(direction);
        _tweener = HOTween.To(_content, slideInDuration, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseInOutCubic).OnComplete(() =>
        {
            _tweener = null;
            if (callback != null)
            {
                callback();
            }
        }));
    }

    /// <summary>
    /// Tweens from wherever the content now sits to the off-screen side, without setting a start
    /// position first.
    /// </summary>
    public void SlideOut(SlideDirection direction, System.Action callback)
    {
        Vector3 targetPos = direction == SlideDirection.Right ? _rightSlideStartPosition : _leftSlideStartPosition;

        _tweener = HOTween.To(_content, slideInDuration, new TweenParms().Prop("localPosition", targetPos).Ease(EaseType.EaseInOutCubic).OnComplete(() =>
        {
            _tweener = null;
            if (callback != null)
            {
                callback();
            }
        }));
    }

    /// <summary>
    /// Jumps straight to the shown position. The pager uses this when it changes content without
    /// animation.
    /// </summary>
    public void SlideComplete()
    {
        if (_tweener != null && _tweener.isComplete == false)
        {
            _tweener.Complete();
        }

        _tweener = null;
        _content.localPosition = Vector3.zero;
    }

    public virtual void OnClickSelf()
    {
        if (_baseParam != null && _baseParam.callback != null)
        {
            _baseParam.callback(this);
        }
    }


}
