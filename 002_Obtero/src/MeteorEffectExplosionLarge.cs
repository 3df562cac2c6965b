/*
 * Runs a large explosion. It plays the sound, shows the explosion and light, and shakes the camera
 * while the dust objects switch on one by one, then waits for the light animation to end.
 * ChangeAlpha hides the explosion and dusts and fades the colour object, with an optional
 * callback. Reset restores full alpha and hides everything.
 */
using System.Collections;
using UnityEngine;

public class MeteorEffectExplosionLarge : MeteorEffectBase
{
	[SerializeField] private GameObject _explosion;
	[SerializeField] private GameObject[] _dusts;
	[SerializeField] private Animation _light;
	[SerializeField] private ColorObject _color;
	IEnumerator _coPlay;

	public override Coroutine Play()
	{
		base.Play();
		_coPlay = CoPlay();
		return StartCoroutine(_coPlay);
	}

	private IEnumerator CoPlay()
	{
		SoundManager.Instance.PlaySE(SeId.ExplosionLarge);
		_explosion.SetActive(true);
		_light.gameObject.SetActive(true);
		CameraManager.Instance.ShakeLoop(40f, 0.01f);
		yield return new WaitForSeconds(0.5f);
		for (int i = 0; i < _dusts.Length; i++)
		{
			_dusts[i].SetActive(true);
			yield return new WaitForSeconds(0.2f);
		}
		// With three dusts, the shake stops 0.5 + 3 × 0.2 = 1.1 s after it started.
		CameraManager.Instance.ShakeStop();
		while (_light.isPlaying)
		{
			yield return null;
		}
	}

	public void ChangeAlpha(float a, float time = 0.3f, System.Action action = null)
	{
		_explosion.SetActive(false);
		for (int i = 0; i < _dusts.Length; i++)
		{
			_dusts[i].SetActive(false);
		}
		_color.ChangeAlpha(a, time, action);
	}

	public override void Reset()
	{
		base.Reset();
		_coPlay = null;
		_color.alpha = 1.0f;
		_explosion.SetActive(false);
		for (int i = 0; i < _dusts.Length; i++)
		{
			_dusts[i].SetActive(false);
		}
		_light.gameObject.SetActive(false);
	}
}
