/*
 * Plays a spark effect. The coroutine ends only once the spark's object has become inactive, and
 * Reset hides it.
 */
using System.Collections;
using UnityEngine;

public class MeteorEffectHit : MeteorEffectBase
{
	[SerializeField] SparkParticleEffect _sparkEffect;

	public override Coroutine Play()
	{
		base.Play();
		return StartCoroutine(CoPlay());
	}

	private IEnumerator CoPlay()
	{
		_sparkEffect.gameObject.SetActive(true);
		_sparkEffect.Play();
		while (_sparkEffect.gameObject.activeSelf)
		{
			yield return 0;
		}
	}

	public override void Reset()
	{
		base.Reset();
		_sparkEffect.gameObject.SetActive(false);
	}
}
