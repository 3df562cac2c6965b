/*
 * Coordinates horizontal page slides across many objects through static state. Ready sets the
 * shared direction and opens a sliding window, and SlideIn or SlideOut run only while it is open.
 * A shared counter shows a clear shield when the first slide starts. When the count returns to
 * zero it hides the shield, fires the one-shot onCompleteOnce event and closes the window. Each
 * instance keeps its original local position and moves 960 units: in from the side opposite the
 * direction, out toward it.
 */
using UnityEngine;

using Beltelio;
using Beltelio.Scene;

using Holoville.HOTween.Core;
using Holoville.HOTween;

public class SlideObject : BaseScript {
	static SlideObject() {
		isSliding = false;
	}

	public enum SlideDirection {
		Left,
		Right,
	}

	public static SlideDirection slideDirection {
		get { return _slideDirection; }
		set { _slideDirection = value; }
	}
	private static SlideDirection _slideDirection;

	public static bool isSliding {
		get;
		private set;
	}

	private static int _slideCounter;

	/// <summary>
	/// 準備だけ
	/// </summary>
	/// <param name="direction">Direction.</param>
	public static void Ready( SlideDirection direction ) {
		// A call made while a slide is in progress is ignored, including the new direction.
		if( isSliding ) return;
		slideDirection = direction;
		Ready();
	}

	/// <summary>
	/// 準備だけ
	/// </summary>
	public static void Ready() {
		if( isSliding ) return;
		isSliding = true;
	}

	protected static void StartSlide() {
		// Post-increment means the shield is shown only when the count goes from 0 to 1.
		if( _slideCounter++ == 0 ) {
			Beltelio.Singleton<ShieldManager>.Instance.DisplayClearShield();
		}
	}

	protected static void FinishSlide() {
		// The count is clamped at zero, and the event is cleared after firing so its handlers run
		// once.
		if( --_slideCounter <= 0 ) {
			_slideCounter = 0;
			Beltelio.Singleton<ShieldManager>.Instance.HideClearShield();
			if (onCompleteOnce != null) {
				onCompleteOnce();
				onCompleteOnce = null;
			}
			isSliding = false;
		}
	}

	private const float _slideDuration = 0.4f;
	private const float _slideDistance = 960.0f;

	public bool isTweening {
		get;
		private set;
	}

	public delegate void OnComplete();
	private OnComplete _onComplete;
	public static event OnComplete onCompleteOnce;

	private Vector3 _originalPosition;
	private Vector3 _targetPosition;

	[SerializeField]
	private bool _resetPositionWhenFormat = true;
	public bool resetPositionWhenFormat {
		get { return _resetPositionWhenFormat; }
		set { _resetPositionWhenFormat = value; }
	}

	public override void Awake() {
		base.Awake();
		_originalPosition = _targetPosition = transform.localPosition;
	}

	public override void Init() {
		base.Init();
	}

	/// <summary>
	/// Formatting can put the object back at its original position and forces any slide to finish.
	/// </summary>
	public override void Format() {
		base.Format();
		if( resetPositionWhenFormat ) {
			ResetPosition();
		}
		Complete();
	}
	public void InitOriginalPosition() {
		_originalPosition = transform.localPosition;
		transform.localPosition = GetStartPosition();
	}
	public void ResetPosition() {
		transform.localPosition = _originalPosition;
	}
	/// <summary>
	/// With an original x of 100, Left starts at 1060 and finishes at -860; Right mirrors this. Any
	/// other value returns Vector3.zero.
	/// </summary>
	public Vector3 GetStartPosition() {
		switch (slideDirection) {
		case SlideDirection.Left:
			return new Vector3(_originalPosition.x+_slideDistance, _originalPosition.y, _originalPosition.z);
		case SlideDirection.Right:
			return new Vector3(_originalPosition.x-_slideDistance, _originalPosition.y, _originalPosition.z);
		}
		return Vector3.zero;
	}
	public Vector3 GetFinishPosition() {
		switch (slideDirection) {
		case SlideDirection.Left:
			return new Vector3(_originalPosition.x-_slideDistance, _originalPosition.y, _originalPosition.z);
		case SlideDirection.Right:
			return new Vector3(_originalPosition.x+_slideDistance, _originalPosition.y, _originalPosition.z);
		}
		return Vector3.zero;
	}

	public void Complete() {
		if (HOTween.IsTweening(transform)) {
			HOTween.Complete(transform);
		}
		// The flag check lets OnSlideComplete run at most once per slide here; if finishing the
		// tween already ran it, the flag is false.
		if (isTweening) {
			OnSlideComplete();
		}
	}

	public void SlideIn( OnComplete onComplete=null, float delay=0.0f ) {
		// Without a prior Ready nothing happens, and onComplete is not called.
		if( !isSliding ) return;
		// Counting up before Complete keeps the count above zero while this object's previous
		// slide is finished. That stops the shield from being hidden and the window from closing
		// in between.
		StartSlide();
		Complete();
		isTweening = true;
		// The object jumps off-screen on the entry side, then tweens back to its original
		// position.
		transform.localPosition = GetStartPosition();
		_onComplete = onComplete;
		_targetPosition = _originalPosition;
		HOTween.To
			( transform,
			  _slideDuration,
			  new TweenParms().Prop("localPosition",_targetPosition).Ease(EaseType.EaseInOutExpo).Delay(delay).OnComplete(OnSlideComplete)
			);
	}

	public void SlideOut( OnComplete onComplete=null, float delay=0.0f ) {
		if( !isSliding ) return;
		StartSlide();
		Complete();
		isTweening = true;
		// A slide-out always starts from the original position.
		ResetPosition();
		_onComplete = onComplete;
		_targetPosition = GetFinishPosition();
		HOTween.To
			( transform,
			  _slideDuration,
			  new TweenParms().Prop("localPosition",_targetPosition).Ease(EaseType.EaseInOutExpo).Delay(delay).OnComplete(OnSlideComplete)
			);
	}
	
	private void OnSlideComplete() {
		isTweening = false;
		// Snaps to the target so a forced completion ends exactly in place.
		transform.localPosition = _targetPosition;
		FinishSlide();
		if (_onComplete != null) {
			_onComplete();
			_onComplete = null;
		}
	}

}
