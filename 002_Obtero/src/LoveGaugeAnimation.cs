/*
 * Shows a gauge that rises to a target fill, framed by balloons. A full target adds a separate
 * background effect and a longer finale. Play resets the visuals and, for a target of exactly 1,
 * creates a hidden LoveGaugeBgAnimation child. CoPlayAnimation then pops in the balloons and
 * tweens currentAmount to the target. After calling the show callback, it branches to
 * CoMaxAnimation or CoUpAnimation, and both end in CoHide. CoHide shrinks the balloons, fades and
 * destroys the background, deactivates this object and calls the hide callback.
 */
using Holoville.HOTween;
using Beltelio;
using System;
using System.Collections;
using UnityEngine;

public class LoveGaugeAnimation : BaseGameAnimation
{
	[SerializeField]
	public GameObject loveGaugeBgPrefab;

	[SerializeField]
	public GameObject loveGaugeBgParent;

	[SerializeField]
	private UISprite _bar;

	[SerializeField]
	private GameObject _surface;

	[SerializeField]
	private Animation _surfaceAnimation;

	[SerializeField]
	private Animation _gaugeAnimation;

	[SerializeField]
	private ParticleSystem _particle;

	[SerializeField]
	private GameObject[] _balloons;

	[SerializeField]
	private Animation _puddingBalloonAnimation;

	[SerializeField]
	private GameObject _ribbonContainer;

	[SerializeField]
	private GameObject _maxText;

	[SerializeField]
	private GameObject _barMax;

	[SerializeField]
	private GameObject _barUp;

	[SerializeField]
	private ParticleSystem _heartBurstParticle;

	[SerializeField]
	private UISprite _heartShadow;

	[SerializeField]
	private Animation[] _onomatopoeiaAnimations;

	private LoveGaugeBgAnimation _gaugeBgAnimation;

	/// <summary>
	/// The fill fraction that the tween drives, where 1 means full.
	/// </summary>
	private float _amount;

	private float _targetAmount;

	private BaseGameAnimation.OnBaseGameAnimationComplete _onShowComplete;

	private BaseGameAnimation.OnBaseGameAnimationComplete _onHideComplete;

	/// <summary>
	/// The tween target drives the bar height, the surface position and the heart shadow height
	/// together.
	/// </summary>
	public float currentAmount
	{
		get
		{
			return this._amount;
		}
		set
		{
			this._amount = value;
			this._bar.transform.localScale = new Vector3(this._bar.transform.localScale.x, this._amount, this._bar.transform.localScale.z);
			// The surface sits on top of the bar: at amount 0.5 and bar height 200, it moves to y
			// = 100.
			this._surface.transform.localPosition = new Vector3(0f, this._bar.transform.localScale.y * (float)this._bar.height, 0f);
			this._heartShadow.transform.localScale = new Vector3(this._heartShadow.transform.localScale.x, this._amount, this._heartShadow.transform.localScale.z);
		}
	}

	/// <summary>
	/// Puts every element back to its hidden or shrunken start state so that the object can be
	/// replayed. It reads _onomatopoeiaAnimations at indexes 0 and 1, so the array needs at least
	/// two entries.
	/// </summary>
	private void Reset()
	{
		base.transform.localPosition = Vector3.zero;
		this._surface.gameObject.SetActive(false);
		this._surface.transform.localScale = new Vector3(1f, 0.1f, 1f);
		this._particle.Clear();
		this._particle.gameObject.SetActive(false);
		{
			GameObject[] balloons = this._balloons;
			for (int i = 0; i < balloons.Length; i++)
			{
				GameObject gameObject = balloons[i];
				gameObject.SetActive(false);
				gameObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
			}
		}
		this._ribbonContainer.gameObject.SetActive(false);
		this._maxText.gameObject.SetActive(false);
		this._ribbonContainer.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		this._maxText.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		this._barMax.SetActive(false);
		this._barUp.SetActive(true);
		this._onomatopoeiaAnimations[0].gameObject.SetActive(false);
		this._onomatopoeiaAnimations[1].gameObject.SetActive(false);
	}

	public void Play(BaseGameAnimation.OnBaseGameAnimationComplete onShowComplete, BaseGameAnimation.OnBaseGameAnimationComplete onHideComplete, float currentAmount, float targetAmount)
	{
		base.gameObject.SetActive(true);
		this.Reset();
		this._onShowComplete = onShowComplete;
		this._onHideComplete = onHideComplete;
		this.currentAmount = currentAmount;
		this._targetAmount = targetAmount;
		// Only a target of exactly 1 creates the background, and CoMaxAnimation, chosen later
		// under the same test, depends on it.
		if (this._targetAmount == 1f)
		{
			// The background goes under loveGaugeBgParent when one is assigned, and under this
			// object otherwise.
			GameObject parent = (!(this.loveGaugeBgParent != null)) ? base.gameObject : this.loveGaugeBgParent;
			GameObject gameObject = NGUITools.AddChild(parent, this.loveGaugeBgPrefab);
			this._gaugeBgAnimation = gameObject.GetComponent<LoveGaugeBgAnimation>();
			gameObject.SetActive(false);
		}
		base.StartCoroutine(this.CoPlayAnimation());
	}

	private IEnumerator CoPlayAnimation()
	{
		// Balloons pop in from the last index down to the first, 0.1 seconds apart.
		for (int i = this._balloons.Length - 1; i >= 0; i--)
		{
			this._balloons[i].SetActive(true);
			HOTween.To(this._balloons[i].transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseOutBack));
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(0.2f);
		this._surface.gameObject.SetActive(true);
		this._surfaceAnimation.Play();
		HOTween.To(this._surface.transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseOutSine));
		this._particle.gameObject.SetActive(true);
		this._particle.Play();
		Tweener tweener = HOTween.To(this, 0.6f, new TweenParms().Prop("currentAmount", this._targetAmount).Ease(EaseType.Linear));
		// Waiting for the fill tween to finish makes the show callback fire only after the gauge
		// has reached its target.
		while (!tweener.isComplete)
		{
			yield return 0;
		}
		if (this._onShowComplete != null)
		{
			this._onShowComplete();
		}
		if (this._targetAmount == 1f)
		{
			base.StartCoroutine(this.CoMaxAnimation());
		}
		else
		{
			base.StartCoroutine(this.CoUpAnimation());
		}
	}

	private IEnumerator CoUpAnimation()
	{
		this._gaugeAnimation.GetComponent<Animation>().Play("PuddingAnimation");
		// The surface is mirrored and stretched tall, then settles back to its resting 0.1 height
		// over 0.9 seconds.
		this._surface.transform.localScale = new Vector3(-1f, 2f, 1f);
		Tweener tweener = HOTween.To(this._surface.transform, 0.9f, new TweenParms().Prop("localScale", new Vector3(-1f, 0.1f, 1f)).Ease(EaseType.EaseOutCubic));
		while (!tweener.isComplete)
		{
			yield return 0;
		}
		this._surface.gameObject.SetActive(false);
		base.StartCoroutine(this.CoHide());
	}

	private IEnumerator CoMaxAnimation()
	{
		this._gaugeBgAnimation.Play(new object[0]);
		this._barMax.SetActive(true);
		this._particle.gameObject.SetActive(false);
		this._puddingBalloonAnimation.Play();
		yield return new WaitForSeconds(0.05f);
		this._gaugeAnimation.Play("PuddingAnimation");
		this._heartBurstParticle.Play();
		yield return new WaitForSeconds(0.2f);
		this._ribbonContainer.SetActive(true);
		this._ribbonContainer.GetComponent<Animation>().Play();
		yield return new WaitForSeconds(0.1f);
		this._maxText.SetActive(true);
		this._maxText.GetComponent<Animation>().Play();
		yield return new WaitForSeconds(0.7f);
		this._gaugeAnimation.Play("HeartBeatAnimation");
		yield return new WaitForSeconds(0.1f);
		// The first burst places the two text objects at one set of positions and angles. The
		// second burst moves them elsewhere and also plays their animations.
		this._onomatopoeiaAnimations[0].gameObject.SetActive(true);
		this._onomatopoeiaAnimations[1].gameObject.SetActive(true);
		this._onomatopoeiaAnimations[0].transform.localPosition = new Vector3(-156f, 69f, 0f);
		this._onomatopoeiaAnimations[1].transform.localPosition = new Vector3(145f, -63f, 0f);
		this._onomatopoeiaAnimations[0].transform.localRotation = Quaternion.Euler(0f, 0f, 20f);
		this._onomatopoeiaAnimations[1].transform.localRotation = Quaternion.Euler(0f, 0f, -10f);
		yield return new WaitForSeconds(1f);
		this._onomatopoeiaAnimations[0].gameObject.SetActive(false);
		this._onomatopoeiaAnimations[1].gameObject.SetActive(false);
		this._gaugeAnimation.Play("HeartBeatAnimation");
		yield return new WaitForSeconds(0.1f);
		this._onomatopoeiaAnimations[0].gameObject.SetActive(true);
		this._onomatopoeiaAnimations[1].gameObject.SetActive(true);
		this._onomatopoeiaAnimations[0].Play();
		this._onomatopoeiaAnimations[1].Play();
		this._onomatopoeiaAnimations[0].transform.localPosition = new Vector3(-96f, -70f, 0f);
		this._onomatopoeiaAnimations[1].transform.localPosition = new Vector3(135f, 44f, 0f);
		this._onomatopoeiaAnimations[0].transform.localRotation = Quaternion.Euler(0f, 0f, -20f);
		this._onomatopoeiaAnimations[1].transform.localRotation = Quaternion.Euler(0f, 0f, 15f);
		yield return new WaitForSeconds(0.8f);
		base.StartCoroutine(this.CoHide());
	}

	private IEnumerator CoHide()
	{
		for (int i = 0; i < this._balloons.Length; i++)
		{
			HOTween.To(this._balloons[i].transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(0f, 0f, 1f)).Ease(EaseType.EaseInBack));
			yield return new WaitForSeconds(0.1f);
			// The background starts fading once the second balloon has started shrinking, so it
			// overlaps the rest of the hide.
			if (i == 1 && this._gaugeBgAnimation != null)
			{
				this._gaugeBgAnimation.FadeOut();
			}
		}
		yield return new WaitForSeconds(0.1f);
		// The background is destroyed here because each full-gauge Play creates a new one.
		base.gameObject.SetActive(false);
		if (this._gaugeBgAnimation != null)
		{
			UnityEngine.Object.Destroy(this._gaugeBgAnimation.gameObject);
		}
		if (this._onHideComplete != null)
		{
			this._onHideComplete();
		}
	}
}
