/*
 * Numeric stepper. The minus and plus buttons change the current value by _step within [_minValue,
 * _maxValue]. Typed input in a UIInput is parsed, rounded down to a multiple of the step and
 * applied. Every change goes through SetUp, which clamps via Validation, writes the value back to
 * the input and enables or disables the buttons. While playing, SetUp also sends the value to the
 * method named _methodName on _eventReceiver. Init subscribes to the input's change event and
 * Format unsubscribes, so the two are meant to be paired.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Scene;

public class StepCounter : BaseScript
{
	#region Member
	[SerializeField]
	private Button _minusButton;
		
	[SerializeField]
	private Button _plusButton;
	
	[SerializeField]
	private UIInput _currentValueLabel;

	[SerializeField]
	private GameObject _eventReceiver;

	[SerializeField]
	private string _methodName = string.Empty;

	private long _minValue;

	private long _maxValue = 99;

	private long _step = 1;

	private long _currentValue;
	#endregion

	#region プロパティ
	/// <summary>
	/// 変更時に SendMessage するGameObjectの指定
	/// </summary> <returns><c>GameObject</c>.</returns>
	public GameObject eventReceiver
	{
		get { return _eventReceiver; }
		set { _eventReceiver = value; }
	}

	/// <summary>
	/// 変更時に SendMessage するメソッド名を指定
	/// 指定したGameObjectのこのMethodが呼ばれる
	/// </summary>
	/// <value>The name of the method.</value>
	public string methodName
	{
		get { return _methodName; }
		set { _methodName = value; }
	}

	/// <summary>
	/// ボタン押下で変更可能なCurrentValueの最小値
	/// </summary>
	public long minValue
	{
		get { return _minValue; }
		// Each bound or step setter passes the other two current settings to SetUpControlValues,
		// which re-validates and re-applies the current value.
		set { SetUpControlValues (value, maxValue, step); }
	}
	
	/// <summary>
	/// ボタン押下で変更可能なCurrentValueの最大値
	/// </summary>
	public long maxValue
	{
		get { return _maxValue; }
		set { SetUpControlValues (minValue, value, step); }
	}

	/// <summary>
	/// ボタン押下1回あたりの値
	/// 1 なら 現在値は 0 から 31 の間で1刻みで選べる
	/// 5 なら 現在値は 0から 30 の間で、5刻みで選べる
	/// 例
	/// maxValue 30
	/// が設定されていて、step 4 に設定すれば
	/// ボタンで増やすと
	/// 0 -> 4 ->8 -> ... 28 ->30 まで1回の押下で4づつ足していく。
	/// まるで、変わった温度計のようになる。
	/// </summary>
	/// <value>The step.</value>
	public long step
	{
		get { return _step; }
		set { SetUpControlValues (minValue, maxValue, value); }
	}

	/// <summary>
	/// 現在値。を操作する
	/// </summary>
	public long currentValue
	{
		get { return _currentValue; }
		set { SetUp(value); }
	}
	#endregion

	#region 関数
	public override void Awake ()
	{
		base.Awake ();
		// as the prefab wired: the minus and plus buttons
		WireTaps (new GameObject[] { _minusButton.gameObject, _plusButton.gameObject }, new string[] { "OnTapMinus", "OnTapPlus" });
	}

	public override void Init ()
	{
		base.Init ();
		UpdateButtons ();

		// 動的に変更されたとき、受け付ける
		EventDelegate.Add(_currentValueLabel.onChange, onValueChange);
	}
	
	public override void Format ()
	{
		// 動的に変更されたとき、受け付ける
		EventDelegate.Remove (_currentValueLabel.onChange, onValueChange);
		
		base.Format ();
	}
	
	public void onValueChange()
	{
		if (string.IsNullOrEmpty (_currentValueLabel.value))
		{
			_currentValueLabel.value = (minValue).ToString ();
		}
		int value = int.Parse (_currentValueLabel.value);
		
		if (value > 0)
		{
			// Integer division rounds down to a multiple of the step, so typed 23 with step 5
			// becomes 20. Zero or negative input falls back to minValue.
			_currentValue = (step != 0) ? value / step * step : value;
		}
		else
		{
			_currentValue = minValue;
		}
		
		SetUp (_currentValue);
	}
		
	protected virtual void OnTapMinus()
	{
		// Goes through the property setter, so the result is clamped: at 2 with step 5 and minimum
		// 0, 2 - 5 = -3 becomes 0.
		currentValue -= step;
	}
	
	protected virtual void OnTapPlus()
	{
		currentValue += step;
	}
	
	public virtual void SetUp(long value)
	{
		_currentValue = value;
		Validation ();
		UpdateValueDisplay();
		UpdateButtons ();
	
		if( Application.isPlaying && _eventReceiver != null && !string.IsNullOrEmpty( _methodName ) ) 
		{
			// The receiver gets the value as a long, and a missing method is ignored.
			_eventReceiver.SendMessage( _methodName, currentValue, SendMessageOptions.DontRequireReceiver );
		}
	}
	
	public void SetUpControlValues (long min, long max, long step)
	{
		_minValue = min;
		_maxValue = max;
		_step = step;		
		SetUp (currentValue);
	}
		
	protected virtual void UpdateValueDisplay()
	{
		if( _currentValueLabel != null )
		{
			_currentValueLabel.value = currentValue.ToString();
		}
	}
	
	public void Validation ()
	{
		// 最小値と最大値の関係がおかしくないかのチェック
		if( _minValue > _maxValue )
		{
			// Order matters: the bounds are fixed first, then the step, then the current value.
			_maxValue = _minValue;
		}
		
		// 増加値を調整
		if( _step > _maxValue - _minValue )
		{
			// The step is capped at the range width, so min 0, max 3 and step 5 gives a step of 3;
			// a negative step becomes 0.
			_step = _maxValue - _minValue;
		}
		else if( _step < 0 )
		{
			_step = 0;
		}
		
		// 現在値が不正な時に修正をかける
		if( _currentValue < _minValue )
		{
			_currentValue = _minValue;
		}
		else if( _currentValue > _maxValue )
		{
			_currentValue = _maxValue;
		}
	}
		
	public void OnInput()
	{
		try
		{
			// A parse failure, or a step of 0 (integer division by zero), lands in the catch,
			// which only rewrites the display with the unchanged value.
			currentValue = int.Parse( _currentValueLabel.value ) / step * step;
		}
		catch
		{
			UpdateValueDisplay();
		}
	}
	
	protected virtual void UpdateButtons()
	{
		if( _minusButton != null )
		{
			// Both buttons are disabled at their bound or when the step is 0.
			_minusButton.IsEnabled = ( _currentValue > _minValue && _step > 0 );
		}
		
		if( _plusButton != null )
		{
			_plusButton.IsEnabled = ( _currentValue < _maxValue && _step > 0 );
		}
	}
	#endregion
}
