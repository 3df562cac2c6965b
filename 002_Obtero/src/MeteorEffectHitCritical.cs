/*
 * Plays a spark effect together with a critical animation. The coroutine keeps running until the
 * spark object is inactive and the animation has stopped, so it ends with whichever finishes
 * later. Reset hides both.
 */
using System.Collections;
using UnityEngine;

public class MeteorEffectHitCritical : MeteorEffectBase
{
	[SerializeField] private SparkParticleEffect _sparkEffect;

	[SerializeField] private Animation _critical;

	public override Coroutine Play()
	{
		base.Play();
		return StartCoroutine(CoPlay());
	}

	private IEnumerator CoPlay()
	{
		_sparkEffect.gameObject.SetActive(true);
		_critical.gameObject.SetActive(true);
		_sparkEffect.Play();
		_critical.Play();
		while (_sparkEffect.gameObject.activeSelf || _critical.isPlaying)
		{
			yield return 0;
		}
	}

	public override void Reset()
	{
		base.Reset();
		_sparkEffect.gameObject.SetActive(false);
		_critical.gameObject.SetActive(false);
	}
}
