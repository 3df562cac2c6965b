/*
 * A knock ball that also shows a shrinking target circle where the ball lands. Setup and Stop pass
 * through to that target.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class MiniGameKnockBallNormal : MiniGameKnockBall
{
	[SerializeField]
	MiniGameKnockTarget _target;

	public override void Setup()
	{
		base.Setup();
		_target.Setup();
	}

	protected override System.Collections.IEnumerator CoPlay(Vector3 startingPosition, Vector3 startingScale, Vector3 endingPosition, float time)
	{
		// The circle finishes 0.1 s before the ball arrives, with a floor of 0.05 s. For example,
		// a time of 0.5 gives 0.4, and a time of 0.12 gives 0.05.
		var targetTime = Mathf.Max( 0.05f, time - 0.1f);
		_target.Play(endingPosition, targetTime);
		
		yield return StartCoroutine(base.CoPlay(startingPosition, startingScale, endingPosition, time));
	}

	public override void Stop()
	{
		base.Stop();
		_target.Stop();
	}
}
