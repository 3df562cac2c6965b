/*
 * Button-style gauge output that adds a circle glow, a set of lights and a star animation. All of
 * them start invisible in Awake. Lights are lit one at a time in rotation, each fading back out
 * after its fade-in time, and the star shows only while its animation plays.
 */
using UnityEngine;
using System.Collections;

public class AbilityTimingGaugeButtonOutputer : AbilityTimingGaugeOutputer
{
	[SerializeField] ColorObject _circleColorObject;
	[SerializeField] ColorObject[] _lightColorObjects;
	[SerializeField] Animation _starAnimation;
	
	int _lightCount;

	public override void Awake ()
	{
		base.Awake ();

		_starAnimation.gameObject.SetActive (false);

		_circleColorObject.alpha = 0;
		foreach (var item in _lightColorObjects)
		{
			item.alpha = 0;
		}
	}

	public void CircleAlphaSet(float alpha)
	{
		_circleColorObject.alpha = alpha;
	}

	public void CircleAlphaChange(float alpha, float duration, Holoville.HOTween.EaseType easetype)
	{
		_circleColorObject.ChangeAlpha (alpha, duration, null, easetype);
	}

	/// <summary>
	/// Lights are used round-robin; with three lights the calls use indices 0, 1, 2, 0, and so on.
	/// The array must not be empty.
	/// </summary>
	public void LightAlphaChange(float alpha, float duration, Holoville.HOTween.EaseType easetype)
	{
		StartCoroutine (CoLightAlphaChange (_lightColorObjects [_lightCount], alpha, duration, easetype));

		
		_lightCount++;
        if (_lightCount == _lightColorObjects.Length)
        {
            _lightCount = 0;
        }
	}

	/// <summary>
	/// Fades to the given alpha over the duration, waits that same duration, then fades to zero
	/// over 0.2 seconds.
	/// </summary>
	private IEnumerator CoLightAlphaChange(ColorObject co, float alpha, float duration, Holoville.HOTween.EaseType easetype)
	{
		co.ChangeAlpha (alpha, duration, null, easetype);
		yield return new WaitForSeconds (duration);
		co.ChangeAlpha (0, 0.2f, null, easetype);
	}

	public void StarShine()
	{
		StartCoroutine (CoStarShine ());
	}

	/// <summary>
	/// The star object is active only while its animation is playing and is deactivated once it
	/// stops.
	/// </summary>
	private IEnumerator CoStarShine()
	{
		_starAnimation.gameObject.SetActive (true);
		
		_starAnimation.Play ();
		while (_starAnimation.isPlaying)
		{
			yield return new WaitForEndOfFrame ();
		}

		_starAnimation.gameObject.SetActive (false);
	}
}
