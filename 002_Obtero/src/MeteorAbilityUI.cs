/*
 * Shows the player's current ability as an icon, a whole-number level and a gauge for the fraction
 * toward the next level. UpdateAbility snaps the display straight to the value read from
 * MeteorLogic state, while SetTargetValue only records a new target. A later HitValue with a
 * positive value tweens currentValue toward that target. Every write to currentValue redraws the
 * gauge, and _currentUpperValue decides when the gauge is swapped for the max marker.
 */
using UnityEngine;
using static Obtero.Const;
using Obtero.Models.Data;
using Holoville.HOTween;
using Obtero.Common;

public class MeteorAbilityUI : MeteorUIBase
{
	[SerializeField] UISprite _icon;

	[SerializeField] UISprite _gauge;
	[SerializeField] UnityEngine.GameObject _gaugeMaxRoot;
	[SerializeField] float _gaugeFillAmountMin;
	[SerializeField] float _gaugeFillAmountMax = 1f;

	[SerializeField] NumberImage _number;


	/// <summary>
	/// The integer part is the ability level and the fractional part is the gauge progress.
	/// </summary>
	private float _currentValue;
	/// <summary>
	/// The level cap, set together with the value in UpdateAbility and SetTargetValue.
	/// </summary>
	private int _currentUpperValue;
	private float _targetValue;

	private Tweener _gaugeTweener;

	public float currentValue
	{
		get { return this._currentValue; }
		set
		{
			_currentValue = value;
			UpdateGauge();
		}
	}

	public float targetValue
	{
		get { return this._targetValue; } 
		set
		{
			_targetValue = value;
		}	
	}

	public override void SetUp()
	{
		base.SetUp();

		UpdateAbility();
	}
	
	public void UpdateAbility()
	{
		// A running tween is killed first so it cannot keep writing currentValue after the snap
		// below.
		if (_gaugeTweener != null)
		{
			_gaugeTweener.Kill();
			_gaugeTweener = null;
		}
		
		var state = MeteorLogic.GetState();
		if(state.abilityType != null)
		{
			_icon.spriteName = SpriteNameUtil.GetAbilityIcon(state.abilityType.Value);
			_icon.MakePixelPerfect();

			if(state.player != null)
			{
				var abilityValue = state.player.GetAbilityValue(state.abilityType.Value);
				var percent = state.player.GetAbilityGaugePercent(state.abilityType.Value);
				currentValue = abilityValue + percent;
				_currentUpperValue = state.player.GetUpperAbility(state.abilityType.Value) + state.player.GetUpperAbilityBonus();
				UpdateGaugeMax(abilityValue);
			}
		}
	}

	private void UpdateGaugeMax(int value)
	{
		// At or above the cap the gauge is hidden and the max root is shown; for example, cap 5
		// and value 5 gives max.
		var isMax = _currentUpperValue <= value;
		_gauge.gameObject.SetActive(!isMax);
		_gaugeMaxRoot.SetActive(isMax);
	}

	public override void HitValue(long value, long bonus = 0, long? max = default(long?))
	{
		base.HitValue(value, bonus, max);

		// A tween starts only when none is running, so hits during an animation do not restart it;
		// OnComplete clears the field to allow the next one.
		if(value > 0 && _gaugeTweener == null && this._targetValue != this._currentValue)
		{
			if (_gaugeTweener != null)
			{
				_gaugeTweener.Kill();
				_gaugeTweener = null;
			}

			// The tween writes the currentValue property by name, so each step goes through its
			// setter and UpdateGauge.
			_gaugeTweener = HOTween.To(this, MeteorConst.AbilityGaugeUpdateTime,
				new TweenParms()
				.Prop("currentValue", _targetValue)
				.Ease(EaseType.EaseInBack)
				.OnComplete(() =>
				{
					_gaugeTweener = null;
				})
			);
		}
	}

	private void UpdateGauge()
	{
		// Example: currentValue 3.25 with min 0.1 and max 1 gives fill 0.9 × 0.25 + 0.1 = 0.325
		// and number 3.
		var fillAmountT = currentValue % 1;

		_gauge.fillAmount = (_gaugeFillAmountMax - _gaugeFillAmountMin) * fillAmountT + _gaugeFillAmountMin;

		// The number and the max check refresh only when the truncated level changes, not on every
		// tween step.
		var newValue = (int)currentValue;
		if (_number.number != newValue)
		{
			_number.SetNumber(newValue);

			UpdateGaugeMax(newValue);
		}
	}

	public void SetTargetValue()
	{
		var state = MeteorLogic.GetState();
		if(state.abilityType != null && state.player != null)
		{
			var abilityValue = state.player.GetAbilityValue(state.abilityType.Value);
			var percent = state.player.GetAbilityGaugePercent(state.abilityType.Value);
			this.targetValue = abilityValue + percent;
			_currentUpperValue = state.player.GetUpperAbility(state.abilityType.Value) + state.player.GetUpperAbilityBonus();
		}
	}
}
