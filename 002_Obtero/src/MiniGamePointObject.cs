/*
 * Displays a number through NumberImage and animates changes to it. When the object is active,
 * SetNumber starts a coroutine that counts toward the target while the digits take the highlight
 * colour and scale up, then Complete jumps to the final state. When inactive, the number is set at
 * once. To tweens the public tweenValue01 field from 0 to 1 and maps it onto the range from the
 * start value to the target, so the shown number follows the tween.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections.Generic;

public class MiniGamePointObject : Beltelio.Scene.BaseScript {
	public delegate void OnCompleteDelegate ();

	#region serialize
	[SerializeField] NumberImage _numberImage;
	[SerializeField] float _scale;
	[SerializeField] Color _color;
	#endregion serialize

	private long _currentPoint;
	private Vector3 _defaultScale;
	private Color _defaultColor;
	private Tweener _tweener;
	private Tweener _numberTweener;
	[SerializeField] bool _resetColor;

	#region value
	public long currentPoint {
		get { return _currentPoint; }
		set {
			_currentPoint = value;
			_numberImage.SetNumber( _currentPoint );
		}
	}

	/// <summary>
	/// True when no scale tween has run yet; otherwise reports whether the latest one finished.
	/// </summary>
	public bool isComplete {
		get {
			if( _tweener == null ) {
				return true;
			}

			return _tweener.isComplete;
		}
	}
	#endregion value

	public override void Awake ()
	{
		// A point nested deep in a scene held its number as a child, as the scene file built it.
		if (_numberImage == null) _numberImage = NGUITools.AddChild<NumberImage>(gameObject);
		base.Awake ();

		_defaultScale = transform.localScale;
		// Captured once here and restored by Complete and SetupStatic.
		_defaultColor = _numberImage.color;
	}

	#region event
	public virtual void Setup( long past ) {
		currentPoint = past;
	}

	public void SetupStatic (long number, Color? numberColor) {
		currentPoint = number;
		// Restores the default scale and uses the given colour, or the default colour when none is
		// passed.
		_numberImage.number = number;
		_numberImage.transform.localScale = _defaultScale;
		_numberImage.color = numberColor.HasValue ? numberColor.Value : _defaultColor;
	}
	#endregion event

	#region interface
	// データを演出付きでpointにセットする
	public virtual void SetNumber( long current, float time = 0.6f, OnCompleteDelegate onComplete = null ) {
		// 表示されてないなら演出を飛ばす
		if (gameObject.activeInHierarchy) {
			_playCoroutine = StartCoroutine (CoSetNumber (current, time, onComplete));
		} else {
			currentPoint = current;
			if (onComplete != null) {
				onComplete ();
			}
		}
	}

	private IEnumerator CoSetNumber( long current, float time = 0.6f, OnCompleteDelegate onComplete = null ) {
		_onSetNumber = onComplete;

		// With time 0.6 the count is set to run 0.3 s and the scale-up 0.18 s; Complete is called
		// right after the wait of 0.24 s and finishes both tweens, so the number reaches current
		// at that point.
		_numberTweener = To( current, time * 0.5f );
		_numberImage.color = _color;
		_tweener = HOTween.To( _numberImage.transform, time * 0.3f,
		                      new TweenParms()
		                      .Prop("localScale", Vector3.one * _scale )
	                      .Ease( EaseType.EaseOutBack ));

		yield return new WaitForSeconds (time * 0.4f);

		_tweener = HOTween.To( _numberImage.transform, time * 0.3f,
		                      new TweenParms()
		                      .Prop("localScale", _defaultScale )
		                      .Ease( EaseType.EaseInCubic ));

		_numberImage.color = _defaultColor;
		Complete ();
	}

	/// <summary>
	/// Stops the coroutine, finishes both tweens (the count tween's completion sets the exact
	/// target), restores default scale and colour, then calls the SetNumber callback.
	/// </summary>
	public void Complete() {
		if (_playCoroutine != null) {
			StopCoroutine (_playCoroutine);
			_playCoroutine = null;
		}

	    if (_numberTweener != null) {
		    _numberTweener.Complete();
	    }

	    if (_tweener != null) {
			_tweener.Complete();
	    }

	    _numberImage.transform.localScale = _defaultScale;
	    _numberImage.color = _defaultColor;

		if (_onSetNumber != null) {
			_onSetNumber.Invoke();
		}
	}

	private OnCompleteDelegate _onSetNumber = null;
	private OnCompleteDelegate _onTweenNumber = null;
	private Coroutine _playCoroutine = null;
	/// <summary>
	/// newPointに動いていく数字を演出する
	/// </summary>
	public Tweener To( long newPoint, float time, OnCompleteDelegate onComplete = null ) {
		// Start and delta come from currentPoint at call time, so a To called mid-count begins
		// from the number shown.
		_startPoint = currentPoint;
		_addPoint = newPoint - currentPoint;
		_onTweenNumber = onComplete;

	    // 前のToがあれば一回停止する
	    if ( _numberTweener != null ) {
		    // Killing the earlier tween stops it from changing the number any further.
		    _numberTweener.Kill();
	    }

	    tweenValue01 = 0f;
		// HOTween finds the field by this name string, so the string must match tweenValue01.
		return HOTween.To( this, time,
			new TweenParms().Prop( "tweenValue01", 1f )
				.OnUpdate( OnTweenNumber )
				.OnComplete( OnTweenComplete ) );
	}

	private long _startPoint;
	private long _addPoint;
	[HideInInspector]
	public float tweenValue01;

	private void OnTweenNumber()
	{
		// startPointからaddPointまで増えている数値
		long value = (long) ( tweenValue01 * _addPoint );

		currentPoint = _startPoint + value;
	}

	private void OnTweenComplete()
	{
		// Sets the exact final value regardless of truncation, then runs the optional callback
		// once and clears it.
		currentPoint = _startPoint + _addPoint;

		if (_onTweenNumber != null) {
			_onTweenNumber ();
			_onTweenNumber = null;
		}
	}
	#endregion interface
}
