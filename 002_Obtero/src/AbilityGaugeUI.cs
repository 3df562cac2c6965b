/*
 * Holds the on-screen parts of the ability-up cut-in: start tap area, frames, text, icon, score
 * and the sliding tap button. The animation manager calls it step by step: Setup, Play,
 * ActiveTapArea, StartAnimation, LoopReady, GaugeStop, result and score animations, then hides.
 * Each LateUpdate copies the position of a motion trace target onto this object, so the UI follows
 * that target. The timing gauge it stops is the manager's gauge, taken from the parent in Awake.
 */
using System.Collections;
using UnityEngine;
using Beltelio.Scene;
using static Obtero.Const;
using Obtero.Models.Data;
using Holoville.HOTween;

public class AbilityGaugeUI : BaseScript
{
    public delegate void OnScoreDelegate();

    [SerializeField] AbilityIconController _icon;
    [SerializeField] GameObject _startTapArea;
    
    [SerializeField] AbilityUpTextController _text;
    [SerializeField] AbilityUpScoreController _score;

    [SerializeField] GameObject _loopFrame;
    [SerializeField] GameObject _normalFrame;
    [SerializeField] Animation _shieldAnimation;

    [SerializeField] GameObject _motionTraceTarget;
    Transform _motionTraceTargetTransform;
    
    [SerializeField] AirBurstEffect _tapEffect;

    [SerializeField] AbilityTimingGauge _gauge;

    [SerializeField] SlideInOutObject _buttonSlide;
    [SerializeField] AbilityUpButton _button;
    
    Transform _cachedTransform;

    AbilityType _type;
    bool _isTutorial;

    OnScoreDelegate _onScoreCallback;

    bool _isStartActive;

    public float scale {get; set;}

    /// <summary>
    /// Backed directly by the tap area's active state, so Hide and ActiveTapArea change what this
    /// returns.
    /// </summary>
    public bool isStartActive
    {
        get{return _startTapArea.gameObject.activeSelf;}
        set{_startTapArea.gameObject.SetActive(value);}
    }

    #region Setup

    public override void Awake()
    {
        base.Awake();

        _cachedTransform = transform;
        // as the prefab held: its frames, tap area, slide, text and icon, deeper than the placeholders reach under the cut-in's button
        if (_motionTraceTarget == null) { _motionTraceTarget = NGUITools.AddChild<Transform>(gameObject).gameObject; _startTapArea = NGUITools.AddChild<Transform>(gameObject).gameObject; _loopFrame = NGUITools.AddChild<Transform>(gameObject).gameObject; _normalFrame = NGUITools.AddChild<Transform>(gameObject).gameObject; _shieldAnimation = NGUITools.AddChild<Animation>(gameObject); _buttonSlide = Instantiate(Resources.Load<SlideInOutObject>("SlideInOutObject"), transform); _text = Instantiate(Resources.Load<AbilityUpTextController>("AbilityUpTextController"), transform); _icon = Instantiate(Resources.Load<AbilityIconController>("AbilityIconController"), transform); }
        // as the prefab pointed it: the cut-in's one timing gauge, which its manager shows and plays
        _gauge = GetComponentInParent<AbilityGaugeAnimationManager>().guage;
        // as the prefab pointed it: the tap button is what slides in and out
        if (_button != null) _buttonSlide = _button.gameObject.AddComponent<SlideInOutObject>();
        // Cached so that LateUpdate does not fetch the transform every frame.
        _motionTraceTargetTransform = _motionTraceTarget.transform;

        ResetObject();
    }

    /// <summary>
    /// The icon and the button are optional here; ResetObject at the end still puts the frames,
    /// text and button back into their starting state.
    /// </summary>
    public void Setup(UserFacilityLargeData facility, PairTrainingPlayerData pairPlayerData, AbilityType type)
    {
        _type = type;

        if (_icon != null) {
            _icon.Setup(facility, pairPlayerData, type);
		}

        if (_button != null) {
            _button.abilityType = _type;
            _button.Ready();
		}

		ResetObject();
    }

    /// <summary>
    /// Restores the scale to one, because HideTextIcon tweens the text and icon to zero. Shows the
    /// normal frame instead of the loop frame and hides the shield.
    /// </summary>
    void ResetObject()
    {
        Hide();

        _text.transform.localScale = Vector3.one;
        _text.Hide();

        _icon.transform.localScale = Vector3.one;

        _shieldAnimation.gameObject.SetActive(false);
        _loopFrame.gameObject.SetActive(false);
        _normalFrame.gameObject.SetActive(true);

        _buttonSlide.SlideOut(true, null);
    }
    #endregion

    public void Play()
    {
        _text.StartShow(_type);
    }

    /// <summary>
    /// Returns the percent the gauge bar reached when stopped.
    /// </summary>
    public float GaugeStop()
    {
        return _gauge.Stop();
    }

    public void ActiveTapArea()
    {
        _startTapArea.gameObject.SetActive(true);
    }

    public void StartAnimation()
    {
        _text.StartHide();
    }

    public void LoopReady(bool isTutorial)
    {
        StartCoroutine(CoLoopReady(isTutorial));
    }

    /// <summary>
    /// The button's collider is off while it slides in, so it takes no taps mid-slide. Afterwards
    /// it is enabled only outside the tutorial, where the gauge triggers the result by itself.
    /// </summary>
    private IEnumerator CoLoopReady(bool isTutorial)
    {
        _buttonSlide.GetComponent<Collider>().enabled = false;

        _normalFrame.gameObject.SetActive(false);
        _loopFrame.gameObject.SetActive(true);

        bool isActive = false;
        _buttonSlide.SlideIn(false, () =>
        {
            isActive = true;
        });

        while (!isActive)
        {
            yield return new WaitForEndOfFrame();
        }

        _buttonSlide.GetComponent<Collider>().enabled = !isTutorial;
    }

    public void SetTapEffectPosition(Vector3 position)
    {
        _tapEffect.transform.localPosition = position;
    }

    /// <summary>
    /// Disabling the collider keeps the button from taking more taps after the one that played the
    /// effect.
    /// </summary>
    public void TapEffect()
    {
        _tapEffect.Play();
        _buttonSlide.GetComponent<Collider>().enabled = false;
    }

    /// <summary>
    /// Shows the shield animation for 0.2 seconds while switching back from the loop frame to the
    /// normal frame.
    /// </summary>
    public IEnumerator CoChangeAnimation()
    {
        _shieldAnimation.gameObject.SetActive(true);
        _loopFrame.gameObject.SetActive(false);
        _normalFrame.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);

        _shieldAnimation.gameObject.SetActive(false);
    }

    public Coroutine ScoreAnimation(int point, int pairBonus)
    {
        _score.gameObject.SetActive(true);
        return _score.Play(point, _type, pairBonus);
    }

    public void ResultAnimaton(AbilityUpSceneBase.ResultType result)
    {
        _text.ResultShow(result);
    }

	public void IntoAbilityGauge(AbilityType type, OnScoreDelegate callback)
	{
		StartCoroutine (CoIntoAbilityGauge (type, callback));
	}
	/// <summary>
	/// The callback runs only after the score's own fly-in coroutine has finished.
	/// </summary>
	private IEnumerator CoIntoAbilityGauge(AbilityType type, OnScoreDelegate callback)
	{
		yield return StartCoroutine (_score.CoIntoAbilityGauge (type));

        if (callback != null)
        {
            callback();
        }
	}

    public void Hide()
    {
        _startTapArea.gameObject.SetActive(false);

        _buttonSlide.SlideOut(false, null);
    }

    /// <summary>
    /// Both shrink to zero over 0.2 seconds with an ease-in-back; ResetObject sets them back to
    /// full scale.
    /// </summary>
    public void HideTextIcon()
    {
        //特殊なアニメーションをしているので個人的にadd
        HOTween.To(_text.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInBack));
        HOTween.To(_icon.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInBack));
    }
    
    public void HideScore()
    {
        _score.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs after Update so that the position copied from the motion trace target reflects that
    /// frame's movement.
    /// </summary>
    public void LateUpdate()
    {
        _cachedTransform.localPosition = _motionTraceTargetTransform.localPosition;
    }
}
