/*
 * Drives the moving aim target of the pitching duel. Awake adds an Animation to the target's
 * container and has the definition build its clips. Setup stores the pitch list, and Play picks a
 * pitch and starts CoTarget, which keeps playing random clips for that pitch until Stop ends it.
 * resultType, strikeCourse and GetScoreRate ask the definition each time they are read, so they
 * judge wherever the target sits at that moment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using Obtero;
using UnityEngine;

/// <summary>
/// ミニゲーム・ピッチングデュエル：ターゲット
/// </summary>
public class MiniGamePitchingDuelTarget : BaseScript
{
	/// <summary>
	/// ターゲット
	/// </summary>
	[SerializeField]
	private Transform				_targetTransform;
	
	/// <summary>
	/// ターゲットの親Transform
	/// </summary>
	[SerializeField]
	private Transform				_targetContainerTransform;

	/// <summary>
	/// ターゲットの球種
	/// </summary>
	private Obtero.Const.ThrowType	_targetType;

	/// <summary>
	/// 再生中かどうか
	/// </summary>
	private bool					_isPlaying;

	/// <summary>
	/// ピッチングの定義
	/// </summary>
	[SerializeField]
	private MiniGamePitchingDuelDefinition	_pitchingDefinition;

	/// <summary>
	/// 球種の定義
	/// </summary>
	private List<Obtero.Const.ThrowType>	_currentPitchList;

	/// <summary>
	/// ポジション左
	/// </summary>
	[SerializeField]
	private Transform				_leftTransform;

	/// <summary>
	/// ポジション右
	/// </summary>
	[SerializeField]
	private Transform				_rightTransform;

	/// <summary>
	/// Name of the clip CoTarget started most recently.
	/// </summary>
	private string					_lastAnimationName;

    /// <summary>
    /// Evaluated on every read, not cached; read it after Stop so it judges the frozen target
    /// position.
    /// </summary>
    public MiniGameAnimationController.ActionResultType resultType
    {
		get
		{
			return _pitchingDefinition.GetResult();
		}
    }

	public MiniGamePitchingDuelCatcher.StrikeCourse strikeCourse
	{
		get
		{
			return _pitchingDefinition.GetStrikeCourse();
		}
	}
	public Obtero.Const.ThrowType targetType
	{
		get
		{
			return _targetType;
		}
	}

	public bool isPlaying
	{
		get
		{
			return _isPlaying;
		}
	}

	public override void Awake()
	{
		base.Awake();
		// as the prefab held it: the target's container carried the clips that move the target
		_pitchingDefinition.Fill(_targetContainerTransform.gameObject.AddComponent<Animation>());
	}

	public void Setup( List<Obtero.Const.ThrowType> ballThrowTypes )
	{
		_isPlaying = false;
		_currentPitchList = ballThrowTypes;
	}

	public void Play( bool isChanceTime )
	{
		// Outside chance time, the action count indexes the pitch list, so the list needs at least
		// actionCount + 1 entries.
		var minigameState = MiniGameHelper.GetMiniGameState();
		if ( isChanceTime ) {
			// チャンスタイム時は必ず一番速い球
			_targetType = Obtero.Const.ThrowType.FastBall1;
		} else {
			// ミニゲーム進行に合わせて球種を作る
			_targetType = _currentPitchList[minigameState.miniGame.actionCount];
		}

		_targetContainerTransform.gameObject.SetActive( true );

		_isPlaying = true;
		StartCoroutine( this.CoTarget( _targetType.ToString() ) );
	}


	/// <summary>
	/// ターゲットの動きを生成
	/// </summary>
	private IEnumerator CoTarget( string typeName )
	{
		// Random.Range with ints excludes the upper bound, so each step is 1 to 3. Adding it
		// modulo 5 never repeats the previous clip index, e.g. 0 + 3 gives 3, then 3 + 3 = 6 % 5
		// gives 1.
		bool isFirst = true;
		var randomNum = 0;
		var randomAmount = 5;
		while ( true )
		{
			var addRandomNum = UnityEngine.Random.Range( 1, randomAmount - 1 );
			randomNum += addRandomNum;
			randomNum %= randomAmount;
			_lastAnimationName = "MiniGamePitchingDuelTarget" + AdjustTypeName( typeName ) + randomNum + "Animation";
			var animation = _targetContainerTransform.GetComponent<Animation>();

			// 左右の方向、速さ、カーブ、パターンは全部各Animationにベタでうってます
			animation.Play( _lastAnimationName );

			if ( isFirst ) {
				// Only the first clip starts part-way, at 0 to 80 % of its length, so the target
				// does not always appear at the same spot.
				animation[_lastAnimationName].normalizedTime = UnityEngine.Random.Range( 0f, 0.8f );
				isFirst = false;
			}

			// Waits for the clip to end before choosing the next one; the outer loop only ends
			// when Stop halts the coroutine.
			while ( animation.isPlaying )
			{
				yield return new WaitForEndOfFrame();
			}
		}
	}

	private string AdjustTypeName( string typeName )
	{
		// Left-handed and mirrored pitches share clips, e.g. "LeftScrewBall" becomes "ScrewBall"
		// and then "CurveBall".
		return typeName.Replace( "Left", string.Empty ).Replace( "ScrewBall", "CurveBall" ).Replace( "SliderBall" , "ShuutoBall" );
	}

	public float GetScoreRate()
	{
		return _pitchingDefinition.GetDamageRate();
	}

	public void Stop( MiniGameCutin.ResultType resultType )
	{
		// Halting the coroutine and the clip freezes the target where it is, which is the position
		// the judgement properties then read.
		StopAllCoroutines();

		_targetContainerTransform.GetComponent<Animation>().Stop();

		_isPlaying = false;
	}

	public void Reset()
	{
		_targetContainerTransform.gameObject.SetActive( false );

		_isPlaying = false;
	}

	public void SetPosition( bool isLeft )
	{
		if ( isLeft ) {
			transform.localPosition = _leftTransform.localPosition;
		} else {
			transform.localPosition = _rightTransform.localPosition;
		}
	}
}
