/*
 * Plays the practice start banner. The text drops from 2.46× scale to normal size in 0.2 seconds,
 * shakes with a spark, then fades out. The callback fires about 1.6 seconds after the start.
 */
using Holoville.HOTween;
using Beltelio;
using System.Collections;
using UnityEngine;

public class PracticeStartAnimation : BaseGameAnimation
{
	[SerializeField]
	private ColorObject _txtColor;

	[SerializeField]
	private MotionObject _txtMotion;

	[SerializeField]
	private ParticleSystem _sparkEffect;

	private BaseGameAnimation.OnBaseGameAnimationComplete _callback;

	private void InitAnimation()
	{
		base.transform.localPosition = Vector3.zero;
		this._txtColor.gameObject.SetActive(false);
		this._txtColor.transform.localScale = new Vector3(2.46f, 2.46f, 1f);
		// Alpha is reset because the previous play faded the text to 0.
		this._txtColor.alpha = 1f;
	}

	public override void Play(BaseGameAnimation.OnBaseGameAnimationComplete callback, params object[] args)
	{
		base.Play(callback, args);
		this._callback = callback;
		this.InitAnimation();
		base.StartCoroutine(this.CoPlayAnimation());
	}

	public IEnumerator CoPlayAnimation()
	{
		this._txtColor.gameObject.SetActive(true);
		HOTween.To(this._txtColor.transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseInCubic));
		// This wait matches the 0.2-second scale tween, so the shake begins as the text lands.
		yield return new WaitForSeconds(0.2f);
		this._txtMotion.Shake(20f, null, 0.1f);
		this._sparkEffect.Clear();
		this._sparkEffect.Play();
		yield return new WaitForSeconds(1.1f);
		this._txtColor.ChangeAlpha(0f, 0.1f);
		yield return new WaitForSeconds(0.3f);
		if (this._callback != null)
		{
			this._callback();
		}
	}
}
