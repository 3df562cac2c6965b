/*
 * Plays a screen transition: a cover sprite shrinks toward the center while four edge sprites
 * follow its border, and then a shield appears and the play callback runs. Fadeout later fades the
 * shield to transparent and calls its own callback. Init hides everything and resets the shield
 * alpha and the scale, so it has to run before Play. HOTween animates the scale property on this
 * component rather than a transform, so that one value moves all five sprites together.
 */
using Holoville.HOTween;
using Beltelio.Scene;

using System.Collections;

using UnityEngine;

public class TransitionAnimation : BaseScript
{
	public delegate void PlayCallbackDelegate();

	public delegate void FadeoutCallbackDelegate();

	[SerializeField]
	private UISprite cover;
	
	[SerializeField]
	private UISprite coverRight;

	[SerializeField]
	private UISprite coverLeft;

	[SerializeField]
	private UISprite coverTop;

	[SerializeField]
	private UISprite coverBottom;

	[SerializeField]
	private ColorObject shield;

	PlayCallbackDelegate playCallback;

	FadeoutCallbackDelegate fadeoutCallback;
	

	float _scale;
	public float scale {
		get { return _scale; }
		set {
			_scale = value;
			cover.transform.localScale = new Vector3(value, value, 1);
			
			// Edge sprites sit at half the scaled cover width, inset by 10, on each side; with
			// scale 0.4 and width 1000, p = 200 - 10 = 190.
			float p = value * cover.width / 2f - 10f;
			coverTop.transform.localPosition = new Vector3(0, p, 0);
			coverBottom.transform.localPosition = new Vector3(0, -p, 0);
			coverRight.transform.localPosition = new Vector3(p, 0, 0);
			coverLeft.transform.localPosition = new Vector3(-p, 0, 0);
		}
	}

	public override void Init()
	{
		base.Init();

		cover.gameObject.SetActive(false);
		coverRight.gameObject.SetActive(false);
		coverLeft.gameObject.SetActive(false);
		coverTop.gameObject.SetActive(false);
		coverBottom.gameObject.SetActive(false);
		shield.gameObject.SetActive(false);
		
		shield.alpha = 1f;
		scale	= 3f;
	}

	public void Play(PlayCallbackDelegate callback)
	{
		playCallback = callback;

		cover.gameObject.SetActive(true);
		coverRight.gameObject.SetActive(true);
		coverLeft.gameObject.SetActive(true);
		coverTop.gameObject.SetActive(true);
		coverBottom.gameObject.SetActive(true);

		StartCoroutine(CoPlayAnimation());
	}

	public IEnumerator CoPlayAnimation()
	{
		// Starting from 3, the scale goes to 0.4, 0.6, 0.55 and 0.05; each wait matches its 0.2 s
		// tween, except the third, which holds 0.3 s longer.
		HOTween.To(this, 0.2f, new TweenParms().Prop("scale", 0.4f).Ease(EaseType.EaseOutCirc));
		yield return new WaitForSeconds(0.2f);

		HOTween.To(this, 0.2f, new TweenParms().Prop("scale", 0.6f).Ease(EaseType.EaseInOutSine));
		yield return new WaitForSeconds(0.2f);

		HOTween.To(this, 0.2f, new TweenParms().Prop("scale", 0.55f).Ease(EaseType.EaseInOutSine));
		yield return new WaitForSeconds(0.5f);

		HOTween.To(this, 0.2f, new TweenParms().Prop("scale", 0.05f).Ease(EaseType.EaseInCubic));
		yield return new WaitForSeconds(0.2f);

		shield.gameObject.SetActive(true);


		if (playCallback != null)
		{
			playCallback();
		}
	}

	public void Fadeout(FadeoutCallbackDelegate callback)
	{
		fadeoutCallback = callback;

		shield.ChangeAlpha(0.0f, 0.3f, FadeoutComplete);
	}

	void FadeoutComplete()
	{
		if (fadeoutCallback != null)
		{
			fadeoutCallback();
		}
	}

}
