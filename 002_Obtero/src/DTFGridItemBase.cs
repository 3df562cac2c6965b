/*
 * Base for grid list items whose content slides in along x from 1000 units to the right or left,
 * or back out to those points, over 0.12 seconds. Setup stores the click parameter and parks the
 * content on the right. SlideIn, SlideOut and SlideComplete share one tweener, which SlideComplete
 * and Format finish early when needed. A tap calls the parameter's callback with the item itself.
 */
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using Obtero.Util;
using System;
using UnityEngine;

public class DTFGridItemBase : ChangeAlphaParent
{
	public enum SlideDirection
	{
		Right,
		Left,
	}
	/// <summary>
	/// These two points are both the start point for SlideIn and the end point for SlideOut.
	/// </summary>
	private static readonly Vector3 _rightSlideStartPosition = new Vector3 (1000.0f, 0.0f, 0.0f);
	private static readonly Vector3 _leftSlideStartPosition = new Vector3 (-1000.0f, 0.0f, 0.0f);
	public static readonly float slideInDuration = 0.12f;

	public class GridItemParam
	{
		public delegate void GridItemClickCallback(DTFGridItemBase item);

		private GridItemClickCallback _callback;
		public GridItemClickCallback callback { get { return _callback; } }

		public GridItemParam(GridItemClickCallback callback)
		{
			_callback = callback;
		}

		/// <summary>
		/// Subclasses override this to say whether an item should be listed. The base version
		/// always says yes.
		/// </summary>
		public virtual bool IsShow()
		{
			return true;
		}
	}

	[SerializeField]
	private Transform _content;

	private GridItemParam _baseParam;

	protected Tweener _tweener;

	public Transform content { get { return _content; } }

	public override void Awake()
	{
		base.Awake();
		// The prefab wired a tap on the item to OnClickSelf.
		UIButtonMessage m = gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnClickSelf";
	}

	/// <summary>
	/// Running slides finish before the content is parked on the right and hidden, so a reused item
	/// starts from a known state.
	/// </summary>
	public override void Format()
	{
		if (_tweener != null && !_tweener.isComplete)
		{
			_tweener.Complete();
		}
		_tweener = null;

		SetSlidePosition(SlideDirection.Right);
		_content.gameObject.SetActive(false);

		base.Format();
	}

	#region Value Set

	public virtual void Setup(GridItemParam param)
	{
		_baseParam = param;
		SetSlidePosition(SlideDirection.Right);
	}

	#endregion

	#region Slide

	public void SetSlidePosition(SlideDirection direction = SlideDirection.Right)
	{
		_content.localPosition = direction == SlideDirection.Right ? _rightSlideStartPosition : _leftSlideStartPosition;
	}

	public void SlideIn(SlideDirection direction, Action callback)
	{
		// The content jumps to the chosen side first, so the slide starts there whatever its
		// current position.
		SetSlidePosition(direction);

		_tweener = HOTween.To(_content, slideInDuration, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseInOutCubic).OnComplete(() =>
		{
			_tweener = null;
			if (callback != null)
			{
				callback();
			}
		}));
	}

	public void SlideOut(SlideDirection direction, Action callback)
	{
		var endPosition = direction == SlideDirection.Right ? _rightSlideStartPosition : _leftSlideStartPosition;
		_tweener = HOTween.To(_content, slideInDuration, new TweenParms().Prop("localPosition", endPosition).Ease(EaseType.EaseInOutCubic).OnComplete(() =>
		{
			_tweener = null;
			if (callback != null)
			{
				callback();
			}
		}));
	}

	/// <summary>
	/// Ends any running slide and puts the content at its resting point, zero.
	/// </summary>
	public void SlideComplete()
	{
		if (_tweener != null && !_tweener.isComplete)
		{
			_tweener.Complete();
		}
		_tweener = null;
		_content.localPosition = Vector3.zero;
	}

	#endregion Slide

	#region Button Function

	/// <summary>
	/// Nothing happens when no parameter or callback has been set.
	/// </summary>
	public virtual void OnClickSelf()
	{
		if (_baseParam != null && _baseParam.callback != null)
		{
			_baseParam.callback(this);
		}
	}

	#endregion Button Function
}
