/*
 * Plays the full-gauge background: a cover fades to half alpha while hearts switch on and animate
 * one after another. FadeOut cuts this short by stopping the sequence and fading the hearts and
 * cover. When the cover's fade ends, the object is deactivated.
 */
using Holoville.HOTween;
using Beltelio;
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class LoveGaugeBgAnimation : BaseGameAnimation
{
	[SerializeField]
	private ColorObject _cover;

	[SerializeField]
	private Animation[] _hearts;

	[SerializeField]
	private ColorObject[] _heartsColorObject;

	private void Reset()
	{
		Animation[] hearts = this._hearts;
		for (int i = 0; i < hearts.Length; i++)
		{
			Animation animation = hearts[i];
			animation.gameObject.SetActive(false);
		}
		this._cover.gameObject.SetActive(false);
		this._cover.alpha = 0f;
	}

	public override void Play(params object[] args)
	{
		base.gameObject.SetActive(true);
		this.Reset();
		// The coroutine is started by name, which lets FadeOut stop it by the same name.
		base.StartCoroutine("CoPlayAnimation");
	}

	private IEnumerator CoPlayAnimation()
	{
		this._cover.gameObject.SetActive(true);
		this._cover.ChangeAlpha(0.5f, 0.3f);
		Animation[] hearts = this._hearts;
		for (int i = 0; i < hearts.Length; i++)
		{
			Animation ani = hearts[i];
			ani.gameObject.SetActive(true);
			ani.Play();
			// Hearts start 0.1 seconds apart, so n hearts take n × 0.1 seconds to all appear.
			yield return new WaitForSeconds(0.1f);
		}
		yield break;
	}

	public void FadeOut()
	{
		base.StopCoroutine("CoPlayAnimation");
		Animation[] hearts = this._hearts;
		for (int i = 0; i < hearts.Length; i++)
		{
			Animation animation = hearts[i];
			animation.Stop();
		}
		ColorObject[] heartsColorObject = this._heartsColorObject;
		for (int j = 0; j < heartsColorObject.Length; j++)
		{
			ColorObject colorObject = heartsColorObject[j];
			// Hearts fade faster than the cover, in 0.1 seconds against 0.3, so the cover's
			// completion callback fires after they are gone.
			colorObject.ChangeAlpha(0f, 0.1f);
		}
		this._cover.ChangeAlpha(0f, 0.3f, new Action(this.FadeOutCompleted));
	}

	private void FadeOutCompleted()
	{
		base.gameObject.SetActive(false);
	}
}
