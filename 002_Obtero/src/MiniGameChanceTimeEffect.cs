using System.Collections;
using UnityEngine;

/// <summary>
/// The sparks round a mini-game avatar at chance time: a charge that lasts a while (Charge can be
/// waited on), a waiting spark, then a flash, until Stop clears them all.
/// </summary>
public class MiniGameChanceTimeEffect : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem _chargeEffect;

	[SerializeField]
	private GameObject _waitSpark;

	[SerializeField]
	private GameObject _flashSpark;

	[SerializeField]
	private float _chargeTime = 1.0f;

	public Coroutine Charge()
	{
		gameObject.SetActive(true);
		_waitSpark.SetActive(false);
		_flashSpark.SetActive(false);
		_chargeEffect.gameObject.SetActive(true);
		_chargeEffect.Play();
		return StartCoroutine(CoCharge());
	}

	private IEnumerator CoCharge()
	{
		yield return new WaitForSeconds(_chargeTime);
		_chargeEffect.Stop();
	}

	public void WaitSpark()
	{
		gameObject.SetActive(true);
		_flashSpark.SetActive(false);
		_waitSpark.SetActive(true);
	}

	public void FlashSpark()
	{
		gameObject.SetActive(true);
		_waitSpark.SetActive(false);
		_flashSpark.SetActive(true);
	}

	public void Stop()
	{
		StopAllCoroutines();
		_chargeEffect.Stop();
		_chargeEffect.gameObject.SetActive(false);
		_waitSpark.SetActive(false);
		_flashSpark.SetActive(false);
	}
}
