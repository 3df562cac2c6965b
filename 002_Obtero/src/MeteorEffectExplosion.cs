/*
 * Plays an explosion: a sprite animation at a random rotation, plus a light that fades to zero
 * alpha while a HOTween grows it to three times its scale over 0.6 s. The coroutine ends when that
 * tween completes. Stop kills the tween, and Reset hides both parts and restores the light's alpha
 * and scale.
 */
using Holoville.HOTween;
using System.Collections;
using UnityEngine;

public class MeteorEffectExplosion : MeteorEffectBase
{
	[SerializeField] private SpriteAnimationObject _spriteAnimation;
	[SerializeField] private ColorObject _light;

	Tweener _tweener;

	public override Coroutine Play()
	{
		base.Play();
		return StartCoroutine(CoPlay());
	}

	private IEnumerator CoPlay()
	{
		_spriteAnimation.gameObject.SetActive(true);
		// The integer Random.Range gives angles from 0 to 359.
		_spriteAnimation.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, UnityEngine.Random.Range(0, 360)));
		_spriteAnimation.Play();
		_light.gameObject.SetActive(true);
		_light.alpha = 1.0f;
		_light.transform.localScale = Vector3.one;
		_light.ChangeAlpha(0.0f, 0.6f);
		_tweener = HOTween.To(_light.transform, 0.6f, new TweenParms().Prop("localScale", new Vector3(3, 3, 1)).Ease(EaseType.EaseOutCubic));
		while (!_tweener.isComplete)
		{
			yield return 0;
		}
	}

	public override void Stop()
	{
		base.Stop();
		if (_tweener != null)
			_tweener.Kill();
	}

	/// <summary>
	/// Calls Stop first, so a running scale tween cannot keep changing the light after its scale is
	/// reset.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		Stop();
		_spriteAnimation.gameObject.SetActive(false);
		_light.gameObject.SetActive(false);
		_light.alpha = 1.0f;
		_light.transform.localScale = Vector3.one;
	}
}
