/*
 * One smoke particle made of several items started in turn. Play hides them all and restarts the
 * run, which spreads the starts evenly over _duration while each item animates toward _target for
 * the full _duration.
 */
using UnityEngine;
using System.Collections;
using Beltelio.Scene;

public class AbilityUpSmokeEffectParticle : BaseScript
{
	[SerializeField] private AbilityUpSmokeEffectParticleItem[] _items = default (AbilityUpSmokeEffectParticleItem[]);
	[SerializeField] private float _duration = default (float);
	[SerializeField] private bool _loop;
	public Vector3 _target = Vector3.zero;

	public override void Awake()
	{
		base.Awake ();

		Reset ();
	}

	public void Play ()
	{
		Reset ();
		StopAllCoroutines ();
		StartCoroutine (CoPlayAnimation ());
	}

	public void Reset()
	{
		foreach (var item in _items) {
			item.gameObject.SetActive (false);
		}
	}

	public void Stop ()
	{
		StopAllCoroutines ();
	}

	private IEnumerator CoPlayAnimation()
	{
		// Starts true so one pass always runs. After that, _loop, read at the top of each pass,
		// decides whether to repeat.
		var _isLoop = true;

		while (_isLoop) {
			_isLoop = _loop;

			foreach (var item in _items) {
				item.gameObject.SetActive (true);
				item.Play (_duration, _target);

				// With _duration 0.6 and 4 items, the items start 0.15 s apart.
				yield return new WaitForSeconds(_duration / _items.Length);
			}

			yield return null;
		}
	}
}
