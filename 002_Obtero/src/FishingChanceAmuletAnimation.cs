/*
 * Plays the chance-amulet use effect: it pops up the amulet count, flashes the screen, and plays a
 * fire effect whose clip depends on whether the target is a boss. It then hides its parts and
 * invokes an optional callback. Play returns the Coroutine so a caller can yield on it until the
 * whole effect ends.
 */
using System.Collections;
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using SmoothMoves;
using UnityEngine;

public class FishingChanceAmuletAnimation : BaseScript
{
	public delegate void CompleteDelegate();

	[SerializeField]
	private GameObject _container;

	[SerializeField]
	private NumberImage _amountNumber;

	[SerializeField]
	private Transform _chanceBallIcon;

	[SerializeField]
	private ColorObject _screenColor;

	[SerializeField]
	private Transform _flashCircle;

	[SerializeField]
	private Transform _effectContainer;

	[SerializeField]
	private ParticleSystem _fireCharge;

	[SerializeField]
	private ParticleSystem _hitEffect;

	/// <summary>
	/// The object is activated before StartCoroutine, since Unity cannot start coroutines on an
	/// inactive object.
	/// </summary>
	public Coroutine Play(int amount, bool isBoss = false, Transform startPosition = null, FishingChanceAmuletAnimation.CompleteDelegate onComplete = null)
	{
		base.gameObject.SetActive(true);
		return base.StartCoroutine(this.CoPlay(amount, isBoss, startPosition, onComplete));
	}

	private IEnumerator CoPlay(int amount, bool isBoss = false, Transform startPosition = null, FishingChanceAmuletAnimation.CompleteDelegate onComplete = null)
	{
		this._container.gameObject.SetActive(true);
		this._effectContainer.gameObject.SetActive(true);
		this._amountNumber.number = (long)amount;
		Transform containerTransform = this._container.transform;
		// With a start transform, the container starts there at scale 1 and moves to the centre
		// while growing to 3. Without one, it grows from scale 0 where it is.
		if (startPosition != null)
		{
			containerTransform.position = startPosition.position;
			containerTransform.localScale = Vector3.one;
			HOTween.To(containerTransform, 0.3f, new TweenParms().Prop("localScale", new Vector3(3f, 3f, 1f)).Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutCubic));
		}
		else
		{
			containerTransform.localPosition = Vector3.zero;
			containerTransform.localScale = Vector3.zero;
			HOTween.To(containerTransform, 0.3f, new TweenParms().Prop("localScale", new Vector3(3f, 3f, 1f)).Ease(EaseType.EaseOutCubic));
		}
		// The 0.3 s grow finishes inside this 0.5 s wait, then the container settles to 2.5 scale.
		yield return new WaitForSeconds(0.5f);
		HOTween.To(containerTransform, 0.3f, new TweenParms().Prop("localScale", new Vector3(2.5f, 2.5f, 1f)).Ease(EaseType.EaseOutCubic));
		yield return new WaitForSeconds(0.4f);
		this._screenColor.gameObject.SetActive(true);
		this._screenColor.alpha = 0f;
		// The screen tint flashes up to 0.6 alpha in 0.05 s, then fades back to 0 over 0.25 s.
		this._screenColor.ChangeAlpha(0.6f, 0.05f, delegate
		{
			this._screenColor.ChangeAlpha(0f, 0.25f, null, EaseType.Linear);
		}, EaseType.Linear);
		this._container.GetComponent<Animation>().Play();
		this._flashCircle.gameObject.SetActive(true);
		this._flashCircle.GetComponent<Animation>().Play();
		if (isBoss)
		{
			this._effectContainer.GetComponent<Animation>().Play("FishingChanceAmuletFireBoss");
		}
		else
		{
			this._effectContainer.GetComponent<Animation>().Play("FishingChanceAmuletFireNormal");
		}
		this._fireCharge.transform.localPosition = new Vector3(-50f, 0f, 0f);
		this._fireCharge.gameObject.SetActive(true);
		this._fireCharge.Play();
		Singleton<SoundManager>.Instance.PlaySE(SeId.EventSpecialItemUse, 0);
		// The shown count drops by one as the fire plays, e.g. 3 becomes 2.
		this._amountNumber.number = (long)(amount - 1);
		// Waits until the effect container's animation stops.
		while (this._effectContainer.GetComponent<Animation>().isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
		this._container.gameObject.SetActive(false);
		this._screenColor.gameObject.SetActive(false);
		this._fireCharge.gameObject.SetActive(false);
		this._flashCircle.gameObject.SetActive(false);
		// Only the boss variant plays the hit effect and adds 0.4 s before the callback.
		if (isBoss)
		{
			this._hitEffect.Play();
			yield return new WaitForSeconds(0.4f);
		}
		this._effectContainer.gameObject.SetActive(false);
		if (onComplete != null)
		{
			onComplete();
		}
		yield break;
	}
}
