/*
 * Shows a point amount that counts toward its target one whole unit at a time, with an icon that
 * is greyed out at zero.
 */
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using UnityEngine;

public class MeteorAmountUI : MeteorUIPointBase
{
	[SerializeField] NumberImage _numberImage;
	[SerializeField] UISprite _icon;

	[SerializeField] float _updateSpeedScale = 3f;
	private float _additionalPoint;

	public override void SetUp(long value)
	{
		base.SetUp(value);
		_additionalPoint = 0;
		UpdateUI();
	}

	void Update()
	{
		if (_currentValue != _targetValue)
		{
			bool isPositive = _currentValue < _targetValue;
			long dif = _targetValue - _currentValue;
			// The step grows with the remaining gap, so counting slows near the target; for
			// example, gap 10, deltaTime 0.02 and scale 3 add 0.6, so the second frame reaches
			// 1.2, moves 1 and keeps 0.2.
			_additionalPoint += dif * Time.deltaTime * _updateSpeedScale;
			if ((isPositive && _additionalPoint >= 1) || (!isPositive && _additionalPoint <= -1))
			{
				int plus = (int)_additionalPoint;
				_additionalPoint -= plus;
				_currentValue += plus;
				// Overshoot is clamped to the target and the leftover fraction is cleared.
				if ((isPositive && _currentValue > _targetValue) || (!isPositive && _currentValue < _targetValue))
				{
					_currentValue = _targetValue;
					_additionalPoint = 0;
				}
				UpdateUI();
			}
		}
	}

	protected virtual void UpdateUI()
	{
		_numberImage.SetNumber(_currentValue);

		if (_currentValue == 0)
		{
			_icon.color = Color.gray;
		}
		else
		{
			_icon.color = Color.white;
		}
	}
}
