/*
 * Shows teamwork points on a slider as a fraction of a maximum. Setup sets the maximum and a
 * starting point. ChangeTo tweens the currentPoint property with HOTween, and its setter
 * recomputes the slider on every step.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Obtero.Models.Data;
using Beltelio.Scene;

public class TeamShowdownTeamworkPointGauge : BaseScript
{
	public delegate void CompleteDelegate();

	[SerializeField] private UISlider _gauge = null;
	[SerializeField] private SparkEffect _spark = null;

	private long _maxPoint = 0;
	private long _currentPoint = 0;
	public long currentPoint {
		get { return _currentPoint; } 
		set { SetPoint(value); }
	}
	private Tweener _changePointTweener = null;
	private CompleteDelegate _onChangePointComplete = null;

	/// <summary>
	/// With no data, the maximum is long.MaxValue, so the gauge reads effectively empty. A percent
	/// of 0 forces the point to 0.
	/// </summary>
	public void Setup(TeamEventFeverPointDetailData feverPointData) {
		if (feverPointData == null) {
			_maxPoint = long.MaxValue;
			currentPoint = 0;
		} else {
			if (feverPointData.percent == 0) {
				_maxPoint = feverPointData.maxPoint;
				currentPoint = 0;
			} else {
				_maxPoint = feverPointData.maxPoint;
				currentPoint = feverPointData.point;
			}
		}
	}

	public void ChangeTo(long newPoint, float time = 0.3f, CompleteDelegate onComplete = null) {

		// Each call replaces the pending callback, so the callback from an earlier, interrupted
		// call never runs.
		_onChangePointComplete = onComplete;

		if (_changePointTweener != null) {
			_changePointTweener.Kill ();
		}
		// The tween drives the property by its name, so renaming currentPoint would break the
		// animation.
		_changePointTweener = HOTween.To (this, time, new TweenParms ()
			.Prop ("currentPoint", new PlugLong (newPoint)).OnComplete (OnChangePointComplete));

		if (!_spark.isPlaying) {
			_spark.Play ();
		}
	}

	private void OnChangePointComplete() {
		if (_onChangePointComplete != null) {
			_onChangePointComplete.Invoke ();
			_onChangePointComplete = null;
		}
	}

	public void SetPoint(long point) {
		_currentPoint = point;
		// For example, maxPoint 1000 and point 250 gives a slider value of 0.25.
		float percent = (float)_currentPoint / (float)_maxPoint;
		_gauge.value = percent;
	}

	public void Stop() {
		HOTween.Kill (this);
	}

	public override void Format ()
	{
		base.Format ();
		if (_changePointTweener != null) {
			_changePointTweener.Kill ();
			_changePointTweener = null;
		}
		_onChangePointComplete = null;
	}
}
