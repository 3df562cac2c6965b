/*
 * One frame after Awake, moves the OnomatopeAnimation clip on this object's Animation component to
 * a random time between 0 and 0.15 seconds, so copies don't shake in step.
 */
using System.Collections;
using UnityEngine;

public class OnomatopeShakeRandom : MonoBehaviour
{
	[SerializeField]
	private Animation _onomatope;

	private void Awake()
	{
		AnimationPlay();
	}

	private void AnimationPlay()
	{
		StartCoroutine(CoPlayAnimation());
	}

	private IEnumerator CoPlayAnimation()
	{
		yield return null;
		float randomStart = Random.Range(0f, 0.15f);
		base.GetComponent<Animation>()["OnomatopeAnimation"].time = randomStart;
	}
}
