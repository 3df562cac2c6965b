/*
 * Shows a long value in a label, a number image or both, each optional. When _targetValue changes,
 * Update kills any running tween and tweens currentValue linearly toward the new target. UpdateUI
 * redraws every frame, and subclasses override it to add their own per-frame work.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class MeteorPointUI : MeteorUIPointBase
{
	[SerializeField] private UILabel _number;
	[SerializeField] private NumberImage _numberImage;

	private Tweener _gaugeTweener;
	private long _oldTargetValue;
	private float _updateSpeedScale = 2.0f;

	/// <summary>
	/// HOTween sets this property by name, so the name currentValue must match the string in the
	/// tween.
	/// </summary>
	public long currentValue { get { return _currentValue; } set { _currentValue = value; } }

	public override void SetUp(long value)
	{
		base.SetUp(value);
		_oldTargetValue = _targetValue;

		if (_number != null)
		{
			_number.text = _currentValue.ToString();
		}

		if (_numberImage != null)
		{
			_numberImage.number = _currentValue;
		}

	}

	void Update()
	{
		if (_oldTargetValue != _targetValue)
		{
			_oldTargetValue = _targetValue;
			if (_gaugeTweener != null)
			{
				_gaugeTweener.Kill();
				_gaugeTweener = null;
			}
			// The duration is 0.3 s per unit of change, capped at _updateSpeedScale: a change of 4
			// takes 1.2 s, a change of 100 takes 2 s.
			float speed = Mathf.Min(_updateSpeedScale, Mathf.Abs(_targetValue - currentValue) * 0.3f);
			_gaugeTweener = HOTween.To(
				this, speed,
				new TweenParms().Prop("currentValue", new PlugLong(_targetValue))
					.Ease(EaseType.Linear)
					.OnComplete(() =>
					{
						// Snaps to the exact target when the tween ends.
						currentValue = _targetValue;
						_gaugeTweener = null;
					})
				);
		}

		UpdateUI();
	}

	protected virtual void UpdateUI()
	{
		if (_number != null)
		{
			_number.text = _currentValue.ToString();
		}
		if (_numberImage != null)
		{
			_numberImage.number = _currentValue;
		}
	}
}
