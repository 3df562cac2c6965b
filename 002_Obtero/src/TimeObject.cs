/*
 * Holds a target time and turns a given instant into a remaining or elapsed TimeSpan, with the
 * derived classes choosing the order of subtraction; callers can save the last span and ask
 * whether a new one has crossed a whole second or minute.
 */
using System;
using UnityEngine;

/// <summary>
/// 時刻計算用にKayac.Scene.BaseScriptを継承したスクリプトなので、BaseSceneScript配下に置くように実装します
/// 
/// 使い方例：
/// ミッション残り時間  --- class MissionLimitTimeObject
/// 
/// ここで時刻表示は、タイマー変更時に1回呼んであげるとDateTime.Nowで都度算出するようにしています
/// </summary>
/// 
/// ここで1秒毎の表示を算出し、表示は derivedクラス
/// 

public abstract class TimeObjectBase : Beltelio.Scene.BaseScript
{
	protected	DateTime 	_time 		= DateTime.MinValue;
	/// <summary>
	/// Starts at MinValue so the first update check reports a change for any ordinary span.
	/// </summary>
	protected	TimeSpan 	_timeSpan 	= TimeSpan.MinValue;

	protected TimeObjectBase()
	{
	}

	/// <summary>
	/// 時刻を設定する
	/// </summary>
	public void	SetTime( DateTime time )
	{
		_time = time;
	}

	/// <summary>
	/// 前回計算した時間を記録する
	/// golem2 残り時間seconds単位で更新を比較したいときコレ	
	/// </summary>	
	public void SaveTimeSpan( TimeSpan span )
	{
		_timeSpan = span;
	}

	/// <summary>
	/// 時刻ベースで、気晴らしに現在時刻でのtimespanを取得することもできるため、使用するユーザーが適している物を使うとよい
	/// </summary>
	public TimeSpan GetNowTimeSpan()
	{
		return GetTimeSpan( Beltelio.Util.DateTimeUtil.Now );
	}

	public abstract TimeSpan GetTimeSpan( DateTime time );

	public bool IsUpdateBySeconds( TimeSpan span )
	{
		// Example: a saved 10.7 s and a new 10.2 s both floor to 10, so this returns false; 9.9 s
		// would return true.
		return Math.Floor( _timeSpan.TotalSeconds ) == Math.Floor( span.TotalSeconds ) ? false : true;
	}

	public bool IsUpdateByMinutes( TimeSpan span )
	{
		return Math.Floor( _timeSpan.TotalMinutes ) == Math.Floor( span.TotalMinutes ) ? false : true;
	}
}



public class CountDownTimeObjectBase : TimeObjectBase
{
	public override TimeSpan GetTimeSpan( DateTime time )
	{
		return _time - time;
	}
}

public class CountUpTimeObjectBase : TimeObjectBase
{
	public override TimeSpan GetTimeSpan( DateTime time )
	{
		return time - _time;
	}
}
