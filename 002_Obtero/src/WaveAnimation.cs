using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stands' wave: the players jump one after another, in their order, then the wave reports
/// that it has gone round.
/// </summary>
public class WaveAnimation : BaseGameAnimation
{
	[SerializeField]
	private float _interval = 0.15f;

	[SerializeField]
	private float _endWait = 1.0f;

	public List<PlayerAvatarAnimation> playerAvatars = new List<PlayerAvatarAnimation>();

	public override void SetUp(params object[] args)
	{
		StopAllCoroutines();
		gameObject.SetActive(true);
	}

	public void PlayAnimation(Action onComplete)
	{
		gameObject.SetActive(true);
		StartCoroutine(CoPlay(onComplete));
	}

	private IEnumerator CoPlay(Action onComplete)
	{
		foreach (PlayerAvatarAnimation avatar in playerAvatars)
		{
			if (avatar != null)
			{
				avatar.Play(PlayerAvatarAnimation.AnimationName.BanzaiJump);
			}
			yield return new WaitForSeconds(_interval);
		}
		yield return new WaitForSeconds(_endWait);
		if (onComplete != null)
		{
			onComplete();
		}
	}
}
