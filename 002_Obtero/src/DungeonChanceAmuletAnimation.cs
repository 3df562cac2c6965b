/*
 * Plays the amulet-use sequence as one coroutine. It shows the container at a fixed start position
 * with the amulet count, then runs the flash, fire charge and sound and waits for the effect
 * animation to end. It then plays the hit and shows the count one lower. After a 0.4 s pause it
 * calls onComplete and only then starts the disappear clip, so the caller reacts while the
 * container is still fading out.
 */
using System.Collections;

using Beltelio;
using Beltelio.Scene;

using UnityEngine;

public class DungeonChanceAmuletAnimation : BaseScript
{
	public delegate void CompleteDelegate();

	[SerializeField]
	private GameObject _container;

	[SerializeField]
	private NumberImage _amountNumber;

	[SerializeField]
	private Transform _chanceBallIcon;

	[SerializeField]
	private Transform _flashCircle;

	[SerializeField]
	private Transform _effectContainer;

	[SerializeField]
	private ParticleSystem _fireCharge;

	[SerializeField]
	private ParticleSystem _hitEffect;

	private const float FIRST_SCALE = 1.5f;

	private const float SECOND_SCALE = 1f;

	private readonly Vector3 START_POSITION = new Vector3(-212f, -62f, 0f);

	public Coroutine Play(int amount, CompleteDelegate onComplete = null)
	{
		// Returns the started coroutine so a caller can yield on it.
		return StartCoroutine(CoPlay(amount, onComplete));
	}

	private IEnumerator CoPlay(int amount, CompleteDelegate onComplete = null)
	{
		_container.gameObject.SetActive(true);
		_effectContainer.gameObject.SetActive(true);
		_amountNumber.number = amount;
		Transform containerTransform = _container.transform;
		containerTransform.localPosition = START_POSITION;
		containerTransform.localScale = Vector3.one;
		_container.GetComponent<Animation>().Play();
		_flashCircle.gameObject.SetActive(true);
		_flashCircle.GetComponent<Animation>().Play();
		_effectContainer.GetComponent<Animation>().Play("DungeonChanceAmuletFireNormal");
		_fireCharge.transform.localPosition = new Vector3(-50f, 0f, 0f);
		_fireCharge.gameObject.SetActive(true);
		_fireCharge.Play();
		Singleton<SoundManager>.Instance.PlaySE(SeId.EventSpecialItemUse);
		// Checks once per frame, so the length of the fire phase comes from the effect container's
		// clip, not from a fixed delay.
		while (_effectContainer.GetComponent<Animation>().isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
		_fireCharge.gameObject.SetActive(false);
		_flashCircle.gameObject.SetActive(false);
		_hitEffect.Play();
		// The shown count drops at the hit: Play(3, cb) displays 3 during the charge and 2 after
		// the hit.
		_amountNumber.number = amount - 1;
		yield return new WaitForSeconds(0.4f);
		_effectContainer.gameObject.SetActive(false);
		if (onComplete != null)
		{
			onComplete();
		}
		_container.GetComponent<Animation>().Play("DungeonChanceAmuletDisappear");
		while (_container.GetComponent<Animation>().isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
		_container.gameObject.SetActive(false);
	}
}
