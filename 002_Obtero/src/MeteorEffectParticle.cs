/*
 * Plays a particle system from a cleared state and ends when it stops playing. It checks isPlaying
 * only from the frame after Play, and Reset hides the system.
 */
using System.Collections;
using UnityEngine;

public class MeteorEffectParticle : MeteorEffectBase
{
	[SerializeField] private ParticleSystem _particle;

	public override Coroutine Play()
	{
		base.Play();
		return StartCoroutine(CoPlay());
	}

	private IEnumerator CoPlay()
	{
		_particle.Clear();
		_particle.gameObject.SetActive(true);
		_particle.Play();
		yield return 0;
		while (_particle.isPlaying)
		{
			yield return 0;
		}
	}

	public override void Reset()
	{
		base.Reset();
		_particle.gameObject.SetActive(false);
	}
}
