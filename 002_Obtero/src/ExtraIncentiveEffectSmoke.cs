/*
 * Starts every sprite animation in the _smokes array at once when Play is called.
 */
using UnityEngine;

public class ExtraIncentiveEffectSmoke : Beltelio.Scene.BaseScript
{
	[SerializeField]
	private SpriteAnimationObject[] _smokes;

	public void Play()
	{
		foreach (SpriteAnimationObject smoke in _smokes)
		{
			smoke.Play();
		}
	}
}
