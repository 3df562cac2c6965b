/*
 * Moves its own transform between a shown position and a configured hidden position, either with a
 * HOTween tween or by jumping there. SlideIn and SlideOut set the in-progress flags, replace any
 * running tween and store a completion callback. Their completion handlers clear the tween, set
 * isShow and invoke that callback. Only one tween is tracked at a time.
 */
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class SlideInOutObject : MonoBehaviour {
	[SerializeField]
	private float _timeSlideOut = 0.3f;
	[SerializeField]
	private float _timeSlideIn = 0.3f;
	[SerializeField]
	private Vector3 _slideOutPosition;
	[SerializeField]
	private EaseType _easetypeSlideOut = EaseType.EaseInBack;
	[SerializeField]
	private EaseType _easetypeSlideIn = EaseType.EaseOutBack;

	public delegate void OnComplete();
	private OnComplete _onSlideInComplete;
	private OnComplete _onSlideOutComplete;

	/// <summary>
	/// CheckInit captures the current local position as the shown position only on its first call.
	/// A Setup made before that first call has its shown position overwritten.
	/// </summary>
	private bool _isInited = false;

	private Vector3 _originPosition;
	private Transform _cacheTransform;

	private Tweener _tweener;
	public bool isTweening {
		get { return _tweener != null && !_tweener.isComplete; }
	}
	public bool isTweenShowing {
		get;
		private set;
	}
	public bool isTweenHiding {
		get;
		private set;
	}

	public bool isShow {
		get;
		private set;
	}

	private void Awake() {
		CheckInit();
		// The object starts as hidden only when it sits exactly at the hidden position.
		if (transform.localPosition == _slideOutPosition) {
			isShow = false;
		}
		else {
			isShow = true;
		}
		isTweenShowing = false;
		isTweenHiding = false;
	}

	private void CheckInit() {
		if (!_isInited) {
			_cacheTransform = transform;
			_originPosition = _cacheTransform.localPosition;
			_isInited = true;
		}
	}

	public void Setup( Vector3 slideOutPosition, Vector3 slideInPosition ) {
		_slideOutPosition = slideOutPosition;
		_originPosition = slideInPosition;
	}
	public void SetTimeSlideOut(float time) {
		_timeSlideOut =  time;
	}

	public void Setup( Vector3 slideInPosition ) {
		_originPosition = slideInPosition;
	}
	public void SlideOut( bool hideImmediate=false, OnComplete onComplete=null ) {
		isTweenShowing = false;
		isTweenHiding = true;
		CheckInit();
		_onSlideOutComplete = onComplete;
		if (hideImmediate) {
			// An immediate hide finishes any running tween first, then snaps into place and runs
			// the completion handler directly.
			if (_tweener != null) {
				_tweener.Complete();
				_tweener = null;
			}
			isShow = false;
			_cacheTransform.localPosition = _slideOutPosition;
			OnSlideOutComplete();
		}
		else {
			if (_tweener != null) {
				// An animated hide stops the old tween and starts the new one from wherever the
				// transform is now.
				_tweener.Kill();
			}
			_tweener = HOTween.To( _cacheTransform, _timeSlideOut, new TweenParms().Prop("localPosition", _slideOutPosition).Ease(_easetypeSlideOut).OnComplete(OnSlideOutComplete) );
		}
	}

	private void OnSlideOutComplete() {
		isShow = false;
		_tweener = null;
		isTweenHiding = false;
		if (_onSlideOutComplete != null) {
			_onSlideOutComplete();
		}
	}

	public void SlideIn( bool showImmediate=false, OnComplete onComplete=null ) {
		isTweenShowing = true;
		isTweenHiding = false;
		CheckInit();
		_onSlideInComplete = onComplete;
		if (showImmediate) {
			if (_tweener != null) {
				_tweener.Complete();
				_tweener = null;
			}
			isShow = true;
			_cacheTransform.localPosition = _originPosition;
			OnSlideInComplete();
		}
		else {
			if (_tweener != null) {
				_tweener.Kill();
			}
			// Jumping to the hidden position first means an animated show always starts
			// off-screen, even if a slide-out was midway.
			_cacheTransform.localPosition = _slideOutPosition;
			_tweener = HOTween.To( _cacheTransform, _timeSlideIn, new TweenParms().Prop("localPosition", _originPosition).Ease(_easetypeSlideIn).OnComplete(OnSlideInComplete) );
		}
	}

	private void OnSlideInComplete() {
		isShow = true;
		_tweener = null;
		isTweenShowing = false;
		if (_onSlideInComplete != null) {
			_onSlideInComplete();
		}
	}
}
