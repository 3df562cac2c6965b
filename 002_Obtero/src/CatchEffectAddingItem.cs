/*
 * Catch flash. Play sets the length and resets the sprite to full alpha, and the run scales it
 * from 0 to 35 times, starts fading at half the duration and hides it once the scale tween
 * completes.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Beltelio.Scene;

public class CatchEffectAddingItem : BaseScript
{
	[SerializeField] private UISprite _sprite = default (UISprite);
	[SerializeField] private ColorObject _color = default (ColorObject);

	private float _duration = default (float);

	public override void Awake()
	{
		base.Awake();

		_sprite.gameObject.SetActive (false);
	}

	public void Play (float duration)
	{
		_duration = duration;
		_sprite.MakePixelPerfect();
		_color.alpha = 1;
		StartCoroutine(CoPlayAnimation());
	}

	private IEnumerator CoPlayAnimation()
	{
		_sprite.gameObject.SetActive(true);
		_sprite.transform.localScale = Vector3.zero;
		var tweener = HOTween.To (_sprite.transform, _duration, new TweenParms ().Prop ("localScale", Vector3.one * 35f).Ease (EaseType.EaseOutCubic));

		// For a duration of 0.4, the fade starts at 0.2 s and ends with the tween at 0.4 s.
		yield return new WaitForSeconds(_duration * 0.5f);
		
		_color.ChangeAlpha (0, _duration * 0.5f);

		while (!tweener.isComplete) {
			yield return new WaitForEndOfFrame();
		}

		_sprite.gameObject.SetActive(false);
	}
}
