using UnityEngine;
using System.Text.RegularExpressions;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// 係数の演出が可能な機能
/// </summary>
public class FixedNumberTween : Beltelio.Scene.BaseScript
{
	[SerializeField]
	private FixedImageNumber _numberImage;

	private float _number;
	[HideInInspector]
	public float number
	{
		get{
			return _number;
		}
		set{
			_number = value;
			SetNumber( _number );
		}
	}

	/// <summary>
	/// 数値の形式
	/// </summary>
	private string _numberFormat;

	/// <summary>
	/// 正規表現で除去するもの
	/// </summary>
	private string _ignoreRegex;

	/// <summary>
	/// カウントをするTweener
	/// </summary>
	private Tweener _tweener;

	/// <summary>
	/// Tweenで動かした数値の着地点
	/// </summary>
	private float _toNumber;

	/// <summary>
	/// 動作しているか
	/// </summary>
	public bool isPlaying{
		get{
			return _tweener != null;
		}
	}


	/// <summary>
	/// セットアップ
	/// </summary>
	/// <param name="initNumber"></param>
	/// <param name="numberFormat"></param>
	/// <param name="ignoreRegex"></param>
	public void Setup( float initNumber, string numberFormat, string ignoreRegex = null )
	{
		_numberFormat = numberFormat;
		// Null means no character filtering.
		_ignoreRegex = ignoreRegex ?? string.Empty;

		ClearNumber();
		number = initNumber;
	}

	/// <summary>
	/// 数値を移動する演出
	/// </summary>
	/// <param name="toNumber"></param>
	/// <param name="time"></param>
	public void Play( float toNumber, float time )
	{
		_toNumber = toNumber;
		// Kills any running count so two tweens never fight over the number.
		if( null != _tweener )
		{
			_tweener.Kill ();
		}
        // The loop sound plays until OnCompleteTween stops it.
        Beltelio.Singleton<SoundManager>.Instance.PlayLoopSE( SeId.GachaRollLowSpeed, 0, 1.0f );
		// Tweens the number property by name; each step formats the value and redraws it.
		_tweener = HOTween.To( this, time, new TweenParms().Prop("number", toNumber).OnComplete( OnCompleteTween ) );
	}

	/// <summary>
	/// 強制完了
	/// </summary>
	public void Complete()
	{
		if( null != _tweener )
		{
			_tweener.Complete();
		}
		// Called again after Complete so the sound is stopped and the final value is set even if
		// no tween was running.
		OnCompleteTween();
	}

	/// <summary>
	/// 完了時処理
	/// </summary>
	private void OnCompleteTween()
	{
		Beltelio.Singleton<SoundManager>.Instance.StopLoopSE();
		_tweener = null;
		// Sets the exact target, since the tween may end on a float value that is close but not
		// equal.
		number = _toNumber;
	}


	/// <summary>
	/// 数値をセットする
	/// </summary>
	/// <param name="number"></param>
	public void SetNumber( float number )
	{
		// A format string such as "N0" would insert separators that _ignoreRegex can then strip.
		string format = number.ToString( _numberFormat );
		SetNumberFormat(format);
	}

	/// <summary>
	/// 表記をセットする
	/// </summary>
	/// <param name="format"></param>
	public void SetNumberFormat( string format )
	{
		if( string.IsNullOrEmpty( _ignoreRegex ) == false )
		{
			Regex regex = new Regex( _ignoreRegex );
			format = regex.Replace( format, string.Empty );
		}

		_numberImage.Set( format );
	}

	/// <summary>
	/// 数値をクリアする
	/// </summary>
	private void ClearNumber()
	{
		_numberImage.Clear();
	}

	/// <summary>
	/// 色を変更する
	/// </summary>
	/// <param name="color"></param>
	public void SetColor( Color color )
	{
		_numberImage.SetColor( color );
	}
}
