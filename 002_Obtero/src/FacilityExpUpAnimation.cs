/*
 * Plays a facility's experience gain as a pop-up whose slider fills from an old to a new
 * experience value, where the integer part of each value counts levels gained. Play stores the
 * arguments and pops the panel up, and OnPopUpComplete then tweens expValue linearly. Each time
 * the floor of expValue rises, the setter calls OnFullExpGauge, which pauses the tween, shows the
 * next level and runs CoFullExpAnimation; that coroutine resumes the tween when done. When the
 * tween ends, CoComplete waits on _isPlayingLevelUpAnimation before popping the panel down and
 * calling the stored callback.
 */
using System;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Beltelio;
using Obtero.Models.Data;
using UnityEngine;

public class FacilityExpUpAnimation : BaseGameAnimation
{
	[SerializeField]
	private PopObject _popObject;

	[SerializeField]
	private UISprite _facilityIcon;

	[SerializeField]
	private UILabel _facilityName;

	[SerializeField]
	private NumberImage _facilityLevel;

	[SerializeField]
	private MotionObject _facilityLevelMotion;

	[SerializeField]
	private UISlider _expSlider;

	[SerializeField]
	private float _expSliderSpeed;

	[SerializeField]
	private ColorObject _lineContainer;

	[SerializeField]
	private Animation _facilityAnimation;

	[SerializeField]
	private ColorObject _levelNormalObject;

	[SerializeField]
	private AlignObject _levelAligner;

	[SerializeField]
	private ColorObject _levelMaxObject;

	private Color _levelUpColor = ColorSelector.GetColorByName("img_practice_facility_level_up");

	private UserFacilityLargeData _facility;

	private float _oldExpPercent;

	private float _newExpPercent;

	private int _currentLevel;

	private int _upLevel;

	private bool _isPlayingLevelUpAnimation;

	private BaseGameAnimation.OnBaseGameAnimationComplete _onComplete;

	private int _prevIntValue;

	public float expValue
	{
		get
		{
			return this._expSlider.value;
		}
		set
		{
			// Whole units are levels and the fraction is the gauge fill, so 2.3 means two levels
			// past the start with the gauge at 30%.
			int wholeValue = Mathf.FloorToInt(value);
			// Reaching a new whole number pins the gauge at full for the level-up pause, instead
			// of showing the near-zero fraction.
			if (this._prevIntValue < wholeValue)
			{
				this.OnFullExpGauge();
				this._expSlider.value = 1f;
				this._prevIntValue = wholeValue;
			}
			else
			{
				this._expSlider.value = value % 1f;
			}
		}
	}

	public override void Init()
	{
		base.Init();
		this._lineContainer.gameObject.SetActive(false);
	}

	public override void Play(BaseGameAnimation.OnBaseGameAnimationComplete onComplete, params object[] args)
	{
		base.Play(onComplete, args);
		this._onComplete = onComplete;
		// Arguments are positional: facility data, old experience, new experience and starting
		// level.
		this._facility = (UserFacilityLargeData)args[0];
		this._oldExpPercent = (float)args[1];
		this._newExpPercent = (float)args[2];
		this._currentLevel = (int)args[3];
		// This must be set before expValue is first assigned, so that setting the old value does
		// not count as a level-up.
		this._prevIntValue = Mathf.FloorToInt(this._oldExpPercent);
		this._upLevel = 0;
		this._isPlayingLevelUpAnimation = false;
		if (this._facility != null)
		{
			this._facilityName.text = this._facility.GetFacilityName(this._currentLevel);
			this._facilityIcon.spriteName = this._facility.GetImageName(this._currentLevel);
		}
		this.expValue = this._oldExpPercent;
		this._facilityLevel.number = this._currentLevel;
		this._levelAligner.enabled = true;
		this._lineContainer.gameObject.SetActive(false);
		this._lineContainer.alpha = 0f;
		if (!base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(true);
		}
		this._levelMaxObject.gameObject.SetActive(false);
		this._levelNormalObject.alpha = 1f;
		this._popObject.gameObject.SetActive(true);
		this._popObject.PopUp(new Action(this.OnPopUpComplete));
	}

	private void OnPopUpComplete()
	{
		this._levelAligner.enabled = false;
		if (this._expSliderSpeed == 0f)
		{
			Debug.LogError("_expSliderSpeed must difference zero");
			this._expSliderSpeed = 1f;
		}
		// The duration grows with the distance: from 0.4 to 2.3 at speed 2, the tween takes (2.3 -
		// 0.4) / 2 = 0.95 seconds.
		float time = (this._newExpPercent - this._oldExpPercent) / this._expSliderSpeed;
		HOTween.To(this, time, new TweenParms().Prop("expValue", this._newExpPercent).Ease(EaseType.Linear).OnComplete(new TweenDelegate.TweenCallback(this.OnExpUpComplete)));
	}

	private void OnFullExpGauge()
	{
		// The experience tween stays paused until CoFullExpAnimation resumes it with
		// HOTween.Play(this).
		HOTween.Pause(this);
		this._upLevel++;
		// _upLevel counts the level-ups so far, so a second crossing shows the start level plus
		// two.
		int newLevel = this._currentLevel + this._upLevel;
		this._facilityLevel.number = newLevel;
		if (this._facility != null)
		{
			this._facilityName.text = this._facility.GetFacilityName(newLevel);
			this._facilityIcon.spriteName = this._facility.GetImageName(newLevel);
		}
		this._isPlayingLevelUpAnimation = true;
		base.StartCoroutine("CoFullExpAnimation");
	}

	private IEnumerator CoFullExpAnimation()
	{
		Color defaultColor = this._facilityLevel.color;
		HOTween.To(this._facilityLevel.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(2f, 2f, 2f)));
		this._facilityLevelMotion.color = this._levelUpColor;
		this._lineContainer.gameObject.SetActive(true);
		this._lineContainer.ChangeAlpha(1f, 0.3f);
		this._facilityAnimation.Play("FacilityJumpAnimation");
		SoundManager.Instance.PlaySE(SeId.FacilityLvlup, 0);
		yield return new WaitForSeconds(0.8f);
		HOTween.To(this._facilityLevel.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one));
		this._facilityLevelMotion.ChangeColor(defaultColor, 0.3f);
		yield return new WaitForSeconds(0.5f);
		// The level-max display appears only when the facility reports max level after this
		// level-up, adding 1.7 seconds before the tween resumes.
		if (this._facility != null && this._facility.IsMaxLevel())
		{
			yield return new WaitForSeconds(0.2f);
			this._levelNormalObject.ChangeAlpha(0f, 0.3f);
			this._levelMaxObject.gameObject.SetActive(true);
			this._levelMaxObject.ChangeAlpha(1f, 0.5f);
			yield return new WaitForSeconds(1.5f);
		}
		HOTween.Play(this);
		this._isPlayingLevelUpAnimation = false;
		yield break;
	}

	private void OnExpUpComplete()
	{
		base.StartCoroutine(this.CoComplete());
	}

	private IEnumerator CoComplete()
	{
		yield return new WaitForSeconds(0.3f);
		// A level-up effect can still be running when the tween finishes, so the pop-down waits
		// for its flag to clear.
		while (this._isPlayingLevelUpAnimation)
		{
			yield return null;
		}
		this._popObject.PopDown(new Action(this.OnPopDownComplete));
		yield break;
	}

	private void OnPopDownComplete()
	{
		base.gameObject.SetActive(false);
		if (this._onComplete != null)
		{
			this._onComplete();
		}
	}
}
