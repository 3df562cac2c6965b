/*
 * Drives the ability timing gauge bar: shows it in normal or band style, swings it with HOTween
 * tweens, and animates a final adjustment with particles and rising-pitch sound. Play starts
 * either an endless loop, where Addition and Subtraction re-trigger each other, or a one-shot
 * tutorial sweep followed by a callback. Stop kills whichever tween is stored in
 * _localPercentTweener. CoAdjust is a separate coroutine that tweens the percent property straight
 * to a target value. Every percent write also sets the bar's fill and the alpha of both button
 * lights.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

public class AbilityTimingGaugeBar : AbilityTimingGaugeOutputer
{
	[SerializeField]
	UISprite _gaugeSprite;
	[SerializeField]
	SpriteRenderer _buttonLight;
	[SerializeField]
	SpriteRenderer _buttonTapLight;
	[SerializeField]
	ParticleSystem _upEffect;
	[SerializeField]
	ParticleSystem _upStopEffect;
	[SerializeField]
	UISprite _gaugeBgSprite;
	[SerializeField]
	UISprite _gaugeFrameSprite;
	[SerializeField]
	UISprite _gaugeBandDiscription;

	/// <summary>
	/// Holds whichever tween last drove localPercent. Addition, Subtraction and CoTutorial each
	/// overwrite it, so Stop kills the tween that is currently live.
	/// </summary>
	private Holoville.HOTween.Tweener _localPercentTweener;
	private Holoville.HOTween.Tweener _localPercentAdditionTweener;
	private Holoville.HOTween.Tweener _localPercentSubtractionTweener;

	/// <summary>
	/// _pitch starts at the sound's minimum and rises by _pitchUp on each CoAdjust update while it
	/// is below _pitchMax. Nothing here lowers it, so the raised pitch carries over into later
	/// CoAdjust calls on the same instance.
	/// </summary>
	private float _pitch = SeId.GaugeUp.GetMinPitch();
	private float _pitchMax = SeId.GaugeUp.GetMaxPitch();
	private float _pitchUp = SeId.GaugeUp.GetUpPitch();

	public override float percent
	{
		get { return base.percent; }
		// The value is stored in the base class, then the fill and the light alphas follow it; a
		// value of 0.5 gives a half-filled bar and half-transparent lights.
		set
		{
			base.percent = value;
			_gaugeSprite.fillAmount = value;
			_buttonLight.color = new Color(_buttonLight.color.r, _buttonLight.color.g, _buttonLight.color.b, value);
			_buttonTapLight.color = new Color(_buttonTapLight.color.r, _buttonTapLight.color.g, _buttonTapLight.color.b, value);
		}
	}

	public override void Awake()
	{
		base.Awake();
	}

	public override void Show(bool isBand)
	{
		// Band style uses the band sprites and a larger frame (550x134 instead of 532x103) offset
		// by (-3, 15), and it shows the band description. Normal style restores all of these.
		if(isBand)
		{
			_gaugeSprite.spriteName = "gauge_bg_band";
			_gaugeBgSprite.spriteName = "gauge_bg_band";
			_gaugeFrameSprite.spriteName = "gauge_frame_band_1";
			_gaugeFrameSprite.width = 550;
			_gaugeFrameSprite.height = 134;
			_gaugeFrameSprite.transform.localPosition = new Vector3(-3, 15, 0);
			_gaugeBandDiscription.gameObject.SetActive(true);
		}
		else
		{
			_gaugeSprite.spriteName = "gauge_bg";
			_gaugeBgSprite.spriteName = "gauge_bg";
			_gaugeFrameSprite.spriteName = "gauge_frame";
			_gaugeFrameSprite.width = 532;
			_gaugeFrameSprite.height = 103;
			_gaugeFrameSprite.transform.localPosition = Vector3.zero;
			_gaugeBandDiscription.gameObject.SetActive(false);
		}

		base.Show(isBand);
	}

	public void Play(bool isTutorial, AbilityTimingGauge.OnTutorialCompleteDelegate callback)
	{
		base.Play();
		// Every tween that Play starts uses this one-second leg length.
		_duration = 1f;
		if(isTutorial)
		{
			StartCoroutine(CoTutorialWait(callback));
		}
		else
		{
			Addition();
		}
	}

	private IEnumerator CoTutorialWait(AbilityTimingGauge.OnTutorialCompleteDelegate callback)
	{
		yield return StartCoroutine(CoTutorial());
		if(callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// Addition and Subtraction chain each other through OnComplete, so localPercent swings between
	/// 2 and 0 with one-second sine-eased legs. Killing _localPercentTweener in Stop is the only
	/// thing that breaks the cycle.
	/// </summary>
	private void Addition()
	{
		_localPercentTweener = HOTween.To(this, _duration, new TweenParms().Prop("localPercent", 2).Ease(EaseType.EaseInOutSine).OnComplete(Subtraction));
	}

	private void Subtraction()
	{
		_localPercentTweener = HOTween.To(this, _duration, new TweenParms().Prop("localPercent", 0).Ease(EaseType.EaseInOutSine).OnComplete(Addition));
	}

	/// <summary>
	/// Rises once to 2 over _duration, then eases in to 1 over half that time. It polls isComplete
	/// at each frame end, so a caller can yield on the whole sequence.
	/// </summary>
	protected IEnumerator CoTutorial()
	{
		_localPercentTweener = HOTween.To(this, _duration, new TweenParms().Prop("localPercent", 2).Ease(EaseType.EaseInOutSine));
		while(!_localPercentTweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}
		
		_localPercentTweener = HOTween.To(this, _duration * 0.5f, new TweenParms().Prop("localPercent", 1).Ease(EaseType.EaseInSine));
		while(!_localPercentTweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// The parameter is the target value, while this.percent is the gauge's current value; the
	/// explicit this keeps the two apart.
	/// </summary>
	public IEnumerator CoAdjust(float percent)
	{
		yield return new WaitForSeconds(0.2f);
		// The bar first pulls back by a tenth of the remaining gap. For example, at 0.6 it goes to
		// 0.6 - 0.4 * 0.1 = 0.56 before rising.
		float backPercent = this.percent - (1f - this.percent) * 0.1f;
		Tweener tweener = HOTween.To(this, 0.3f, new TweenParms().Prop("percent", backPercent).Ease(EaseType.EaseOutCubic));
		while(!tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds(0.05f);
		// The effect rides the bar's tip at 500 units per full percent, so 0.5 places it at x =
		// 250.
		_upEffect.transform.localPosition = new Vector3(500 * this.percent, 0, 0);
		_upEffect.gameObject.SetActive(true);
		_upEffect.Clear();
		_upEffect.Play();
		// Each tween update moves the effect and plays the gauge sound at the current pitch. The
		// pitch is checked before it is raised, so it can end up to one step above _pitchMax.
		tweener = HOTween.To(this, 0.2f, new TweenParms().Prop("percent", percent).Ease(EaseType.EaseInOutSine).OnUpdate(() => { _upEffect.transform.localPosition = new Vector3(500 * this.percent, 0, 0); SoundManager.Instance.PlaySEByEffect(SeId.GaugeUp, 1, EffectSESourceIndex.Index1, _pitch); if(_pitch < _pitchMax) _pitch += _pitchUp; }));
		while(!tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}

		_upEffect.Stop();
		_upEffect.Clear();
		_upStopEffect.transform.localPosition = new Vector3(500 * this.percent, 0, 0);
		_upStopEffect.Clear();
		_upStopEffect.Play();
		// After the rise, the stop effect fires at the final position. The trailing 0.3-second
		// wait keeps a caller that yields on this coroutine waiting until the effect has shown.
		SoundManager.Instance.PlaySE(SeId.GaugeUp, 0);
		yield return new WaitForSeconds(0.3f);
	}

	public virtual void Stop()
	{
		_upEffect.Stop();
		_upEffect.Clear();
		// The tween is null if Stop runs before any tween was started.
		if(_localPercentTweener != null)
		{
			_localPercentTweener.Kill();
		}
	}
}
