/*
 * Fever gauge for the boss fight. The slider value is exposed as gaugeValue so HOTween can tween
 * it by name. UpdateGauge animates toward a target, while Setup and ChangeTo set it directly. The
 * fever-max banner slides in and out, and its active state answers IsFeverMax. Remaining time is
 * read from the CorpsLogic state.
 */
using Holoville.HOTween;
using Beltelio.Scene;
using Obtero.Models.State;
using UnityEngine;

public class CorpsBossFeverGauge : BaseScript
{
	public delegate void OnComplete();

	[SerializeField]
	private UISlider _gauge;

	[SerializeField]
	private NumberImage _remainTime;

	[SerializeField]
	private GameObject _feverMax;

	[SerializeField]
	private SparkEffect _spark;

	[SerializeField]
	private SlideInOutObject _slideInout;

	[SerializeField]
	private ColorObject _light;

	[SerializeField]
	private ParticleSystem _lightParticle;

	/// <summary>
	/// HOTween addresses the tween target by the property name "gaugeValue", so renaming this
	/// breaks UpdateGauge.
	/// </summary>
	public float gaugeValue
	{
		get
		{
			return _gauge.value;
		}
		set
		{
			_gauge.value = value;
		}
	}

	public void Setup(float percent)
	{
		gaugeValue = percent;

		_feverMax.gameObject.SetActive(false);
	}

	public void UpdateGauge(float percent, bool useEffect = false, float time = 0.3f)
	{
		// Kills any running gauge tween first so that the newest target replaces the old one.
		HOTween.Kill(this);

		HOTween.To(this, time, new TweenParms().Prop("gaugeValue",percent));

		if (_spark != null && useEffect)
		{
			_spark.Play();
		}
	}

	public void ChangeTo(float percent)
	{
		// Unlike UpdateGauge, this does not kill a running tween, so one still in progress keeps
		// changing the value.
		gaugeValue = percent;
	}

	public void ShowFeverMax(OnComplete onComplete = null)
	{
		_feverMax.gameObject.SetActive(true);

		_slideInout.SlideOut(true);
		_slideInout.SlideIn(false, ()=>
		{
			if (onComplete != null)
			{
				onComplete();
			}
		});

		UpdateRemainTime();
	}

	public void HideFeverMax(OnComplete onComplete = null)
	{
		_slideInout.SlideOut(false, ()=>
		{
			_feverMax.gameObject.SetActive(false);

			if (onComplete != null)
			{
				onComplete();
			}
		});
	}

	public void UpdateRemainTime()
	{
		CorpsState state = CorpsLogic.GetState();
		var timeText = state.GetBossFeverRemainTimeText();

		_remainTime.SetNumberFormat(timeText);
	}

	public bool IsFeverMax()
	{
		return _feverMax.activeSelf;
	}
	
	public void FeverMaxAnimation()
	{
		//ゲージのアニメーション
		var animation = GetComponent<Animation>();
		animation.Play("MeterBounceAnimation");
		
		//光エフェクト
		_light.gameObject.SetActive(true);
		_light.alpha = 1f;
		
		// The light grows from scale 2 to 3 while fading to 0 over the same 0.3 s, then
		// deactivates itself.
		_light.transform.localScale = new Vector3(2,2,1f);
		Holoville.HOTween.HOTween.To(_light.transform, 0.3f, new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(3,3,1)).Ease(Holoville.HOTween.EaseType.EaseOutCubic));
		
		_light.ChangeAlpha(0f,0.3f,()=>{
			_light.gameObject.SetActive(false);
		});
		
		_lightParticle.Play();
	}
}
