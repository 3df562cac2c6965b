/*
 * Shows the current hour and minute as two-digit number images with a blinking colon, driven by
 * two repeating Unity invokes that Init starts and Format cancels.
 */
using System;
using Beltelio;
using Beltelio.Util;
using UnityEngine;
using TimeSpan = System.TimeSpan;

/// <summary>
/// DigitalTimerが存在しているシーンから抜けるときに必ずフォーマットを呼んでください！
/// </summary>
public class DigitalTimer : Beltelio.Scene.BaseScript
{
	[SerializeField]
	NumberImage _hourNumber = null;
	
	[SerializeField]
	NumberImage _minuteNumber = null;
	
	[SerializeField]
	GameObject _colonObject = null;

	/// <summary>
	/// コロンの点滅間隔
	/// </summary>
	[SerializeField, Range(0, 1)]
	float _colonBlinkTime = 0.5f;
	
	public override void Init()
	{
		base.Init();

		// Colonはアクティブでないと点滅ができないので、ここでアクティブにしておく
		_colonObject.gameObject.SetActive(true);
		
		// 初期化時に一度時刻を更新
		UpdateTime();

		// 点滅開始
		this.InvokeRepeating("BlinkColon", _colonBlinkTime, _colonBlinkTime );
		
		// 毎秒時刻を更新
		InvokeRepeating( "UpdateTime", 1f, 1f );
	}

	void BlinkColon()
	{
		// Toggling activeSelf on each call means one full on-off cycle takes twice the blink
		// interval.
		bool isActive = !_colonObject.activeSelf;
		
		_colonObject.SetActive(isActive);
	}

	void UpdateTime()
	{
		// Read once so the hour and minute come from the same instant.
		DateTime now = DateTimeUtil.Now;
		
		// The "00" format pads single digits, so 7:05 shows as 07 and 05.
		_hourNumber.SetNumberFormat( now.Hour.ToString( "00" ) );
		_minuteNumber.SetNumberFormat( now.Minute.ToString( "00" ) );
	}
	
	public override void Format()
	{
		this.CancelInvoke("BlinkColon");
		this.CancelInvoke( "UpdateTime" );
		base.Format();
	}
}
