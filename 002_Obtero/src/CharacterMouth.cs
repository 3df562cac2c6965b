/*
 * Animates the mouth in one of two modes, chosen by the atlas. If the atlas has sprites whose
 * names start with `mouth_pattern_`, it shows a random pattern every 0.1 seconds. Otherwise it
 * shows and hides one expression sprite every 0.1 to 0.15 seconds. The `atlas` setter builds the
 * pattern list before the base setter reads `spriteName`. A chain runs until `isStop` is set or
 * the time given to `LoopAnimation` has passed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Character mouth.
/// </summary>
public class CharacterMouth : CharacterParts
{
	#region private valiable
	const string _baseSpriteName = "mouth_";
	const string _mouthPatternSpriteNamePrefix = "mouth_pattern_";
	#endregion

	#region public valiable
	/// <summary>
	/// 口を止めます
	/// </summary>
	[HideInInspector]
	public bool isStop = false;

	float _time = 0;
	float _startTime = 0;
	#endregion

	#region private valiable
	int _lastMouthPatternSpriteNameIndex = 0;

	/// <summary>
	/// When this list is not empty the mouth is in pattern mode. `spriteName`, the `expressionType`
	/// setter and `LoopAnimation` all branch on it.
	/// </summary>
	List<string> _mouthPatternSpriteNames = new List<string>();
	#endregion

	#region properties
	public override UIAtlas atlas
	{
		set
		{
			//パーツの中でanimationに関係するのはmouth_pattern_xx.pngの連番のみ（今のところ
			_mouthPatternSpriteNames.Clear();
			if( value != null )
			{
				List<UISpriteData> spriteDatas = value.spriteList;
				for (int i = 0,  imax = spriteDatas.Count; i < imax; i++)
				{
					UISpriteData spriteData = spriteDatas [i];
					if( spriteData.name.StartsWith( _mouthPatternSpriteNamePrefix ) )
					{
						_mouthPatternSpriteNames.Add( spriteData.name );
					}
				}
			}
			// This comes last because the base setter assigns `spriteName`, which must already see
			// the new pattern list.
			base.atlas = value;;
		}
	}

	/// <summary>
	/// Spriteの拡張子名
	/// </summary>
	/// <value>The sprite name.</value>
	public override string spriteName
	{
		get
		{
			if( 0 < _mouthPatternSpriteNames.Count )
			{
				// Clamps an index left over from an earlier atlas. For example, index 3 with only
				// 2 patterns becomes 0.
				_lastMouthPatternSpriteNameIndex = ( _mouthPatternSpriteNames.Count <= _lastMouthPatternSpriteNameIndex ? 0 : _lastMouthPatternSpriteNameIndex );
				return _mouthPatternSpriteNames[ _lastMouthPatternSpriteNameIndex ];
			}
			return _baseSpriteName + ( int )expressionType;
		}
	}

	/// <summary>
	/// 表情用
	/// </summary>
	/// <value>The type of the expression.</value>
	public override Obtero.Const.CharacterExpression expressionType
	{
		get
		{
			return base.expressionType;
		}
		set
		{
			base.expressionType = value;
			// In pattern mode `NextPattern` sets the sprite name, so a new expression only changes
			// the sprite when there are no patterns.
			if( _mouthPatternSpriteNames.Count == 0 )
			{
				//パターンを持っていなければ
				sprite.spriteName = CharacterPictureData.GetDisplaySpriteName( sprite.atlas,spriteName,_isFlip );
			}else
			{
				//パターンを持っている場合は勝手に切り替わるので指定しない
			}
		}
	}
	#endregion

	#region private functions
	bool IsStopTime()
	{
		// A `_time` of -1 means there is no time limit. For example, with time 2 started at 10,
		// this becomes true once `Time.time` reaches 12.
		return ( _time != -1 ) && ( _time <= ( Time.time - _startTime ) );
	}

	protected override void LoopAnimation( float time )
	{
		base.LoopAnimation( time );
		isStop = false;
		_time = time;
		_startTime = Time.time;
		// Cancels any pending `Open`, `Close` or `NextPattern` so that a second `Speak` does not
		// run two chains at once.
		Stop();
		if( 0 < _mouthPatternSpriteNames.Count )
		{
			//一瞬ONになる所に気を付ける
			gameObject.SetActive(true);
			NextPattern();
		}
		else
		{
			//単純にパクパクするだけ
			Open();
		}
	}
	/// <summary>
	/// サウンド再生中と思われる時の処理
	/// </summary>
	void NextPattern()
	{
		//パターン
		if( isStop || IsStopTime() )
		{
			gameObject.SetActive(false);
			return;
		}
		if( 0 < _mouthPatternSpriteNames.Count )
		{
			int index = UnityEngine.Random.Range(0,_mouthPatternSpriteNames.Count);
			// Moves off the last frame so the mouth visibly changes. With a single pattern, index
			// 0 becomes 1 and wraps back to 0, so the frame repeats.
			if( index == _lastMouthPatternSpriteNameIndex )
			{
				//同じならずらしておく
				index ++;
				if( _mouthPatternSpriteNames.Count <= index )
				{
					index = 0;
				}
			}
			_lastMouthPatternSpriteNameIndex = index;
			sprite.spriteName = _mouthPatternSpriteNames[_lastMouthPatternSpriteNameIndex];
		}
		//最初に戻る
		Invoke( "NextPattern",0.1f );
	}
	/// <summary>
	/// サウンド再生中と思われる時の処理
	/// </summary>
	void Open()
	{
		// Once `StopSpeaking` has set this, the chain ends here. The `Close` just before it has
		// already hidden the mouth.
		if( isStop )
		{
			return;
		}
		//しばらくしてまた閉じる
		gameObject.SetActive(true);
		Invoke( "Close", UnityEngine.Random.Range( 0.1f,0.15f ) );
	}
	/// <summary>
	/// 口を閉じる
	/// </summary>
	void Close()
	{
		gameObject.SetActive(false);
		//しばらくしてまた開く
		if(!IsStopTime())
		{
			Invoke( "Open", UnityEngine.Random.Range( 0.1f,0.15f ) );
		}
	}
	/// <summary>
	/// アニメーション停止
	/// </summary>
	public override void Stop()
	{
		base.Stop();
		CancelInvoke( "Close" );
		CancelInvoke( "Open" );
		CancelInvoke( "NextPattern" );
	}
	#endregion
}
