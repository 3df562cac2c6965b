/*
 * Plays a single Animation as a meteor effect. The returned coroutine finishes when the animation
 * stops, and it checks isPlaying only from the next frame onward. Reset hides the animation.
 */
using System.Collections;
using UnityEngine;

public class MeteorEffectAnimation : MeteorEffectBase
{
	[SerializeField] private Animation _animation;

	public override Coroutine Play()
	{
		base.Play();
		return StartCoroutine(CoPlay());
	}

	private IEnumerator CoPlay()
	{
		_animation.gameObject.SetActive(true);
		_animation.Play();
		yield return 0;
		while (_animation.isPlaying)
		{
			yield return 0;
		}
	}

	public override void Reset()
	{
		base.Reset();
		_animation.gameObject.SetActive(false);
	}
}
