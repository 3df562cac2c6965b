/*
 * Plays a row of sprite animations staggered 0.05 s apart, in array order; with four entries, the
 * last starts 0.15 s after the first.
 */
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using Obtero;
using UnityEngine;

/// <summary>
/// ミニゲーム・ピッチングの煙エフェクト
/// </summary>
public class MiniGamePitchingSmokeEffect : BaseScript
{
	[SerializeField]
	private SpriteAnimationObject[]	_animations;

	/// <summary>
	/// 再生
	/// </summary>
	public void Play()
	{
		StartCoroutine( this.CoPlay() );
	}

	/// <summary>
	/// 再生コルーチン
	/// </summary>
	private IEnumerator CoPlay()
	{
		for ( int i = 0; i < _animations.Length; i++ )
		{
			_animations[i].Play();
			yield return new WaitForSeconds( 0.05f );
		}
	}

}
