/*
 * Groups the cycling text animations. Awake hides the start, goal and chance objects, and Setup
 * gives the chance animation the amulet amount from the cycling state. Each play method turns its
 * object on before playing it and passes the completion callback through.
 */
using System.Collections;
using UnityEngine;
using Beltelio.Scene;
using Obtero.Models.State;

public class CyclingTxtAnimation : BaseScript
{
	[SerializeField] private CyclingStartAnimation _startAniamtion;
	[SerializeField] private CyclingGoalAnimation _goalAniamtion;
	[SerializeField] private CyclingChanceAnimation _changeAnimation;
	[SerializeField] private Animation _retryAnimation;

	public override void Awake()
	{
		base.Awake();
		_startAniamtion.gameObject.SetActive( false );
		_goalAniamtion.gameObject.SetActive( false );
		_changeAnimation.gameObject.SetActive( false );
	}

	public void Setup()
	{
		CyclingState state = CyclingLogic.GetState();
		_changeAnimation.Setup( state.GetChanceAmuletAmount() );
	}

	public void PlayStartAnimation()
	{
		_startAniamtion.gameObject.SetActive( true );
		_startAniamtion.Play();
	}

	public void PlayGoalAniamtion( CyclingGoalAnimation.CompleteDelegate onComplete  )
	{
		_goalAniamtion.gameObject.SetActive( true );
		_goalAniamtion.Play( onComplete );
	}

	public void PlayChanceTime( CyclingChanceAnimation.CompleteDelegate onComplete )
	{
		_changeAnimation.gameObject.SetActive( true );
		_changeAnimation.Play( onComplete );
	}

	public void HideChanceTime()
	{
		_changeAnimation.gameObject.SetActive( false );
	}

	/// <summary>
	/// Yielding this from a coroutine holds the caller until the retry animation stops playing.
	/// </summary>
	public IEnumerator PlayRetry()
	{
		_retryAnimation.Play();

		while ( _retryAnimation.isPlaying )
		{
			yield return 0;
		}
	}
}
