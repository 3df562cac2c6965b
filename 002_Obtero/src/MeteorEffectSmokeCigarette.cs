/*
 * Shows a colour object at full alpha for 1 s, then fades it to zero over 0.6 s. The second wait
 * matches the fade time, so the object is hidden only after the fade has finished.
 */
using System.Collections;
using UnityEngine;

public class MeteorEffectSmokeCigarette : MeteorEffectBase
{
	[SerializeField] private ColorObject _color;

	public override Coroutine Play()
	{
		base.Play();
		return StartCoroutine(CoPlay());
	}

	private IEnumerator CoPlay()
	{
		_color.gameObject.SetActive(true);
		_color.alpha = 1.0f;
		yield return new WaitForSeconds(1.0f);
		_color.ChangeAlpha(0.0f, 0.6f);
		yield return new WaitForSeconds(0.6f);
		_color.gameObject.SetActive(false);
	}

	public override void Reset()
	{
		base.Reset();
		_color.gameObject.SetActive(false);
	}
}
