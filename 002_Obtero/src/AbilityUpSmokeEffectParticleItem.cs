/*
 * One smoke puff. Play shows the sprite at zero alpha, kills any earlier tween and restarts the
 * run, which moves and grows the puff toward the given target while fading it in and out.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Beltelio.Scene;

public class AbilityUpSmokeEffectParticleItem : BaseScript
{
	[SerializeField] private ColorObject _colorObject = default(ColorObject);

	private Vector3 _target = default(Vector3);
	private Tweener _tweener = null;

	public override void Awake()
	{
		base.Awake ();

		_colorObject.gameObject.SetActive (false);
		_colorObject.alpha = 0;
	}

	public void Play(float duration, Vector3 target)
	{
		_colorObject.gameObject.SetActive (true);
		_colorObject.alpha = 0;

		if (_tweener != null) {
			_tweener.Kill();
		}

		StopAllCoroutines ();
		StartCoroutine (CoPlayAnimation (duration, target));
	}

	private IEnumerator CoPlayAnimation(float duration, Vector3 target)
	{
		// The integer Random.Range excludes its maximum, so x falls in -10..9 and y in -2..1. z
		// reuses this object's own local z.
		Vector3 addVector = new Vector3 (Random.Range(-10,10), Random.Range(-2,2), transform.localPosition.z);

		_colorObject.transform.localPosition = addVector;
		_colorObject.transform.localScale = Vector3.zero;

		_tweener = HOTween.To (_colorObject.transform, duration, new TweenParms().Prop ("localPosition", target + addVector).Prop ("localScale", Vector3.one * Random.Range(1.2f, 1.5f)).Ease(EaseType.EaseInOutSine));
		// For a duration of 1, the puff fades in from 0 to 0.1 s, stays fully visible until 0.4 s,
		// fades out from 0.4 to 1.0 s and is then hidden. The move and the growth to a random
		// scale of 1.2 to 1.5 span the whole second.
		_colorObject.ChangeAlpha (1, duration * 0.1f);

		yield return new WaitForSeconds (duration * 0.4f);

		_colorObject.ChangeAlpha (0, duration * 0.6f);

		yield return new WaitForSeconds (duration * 0.6f);

		_colorObject.gameObject.SetActive (false);
	}
}
