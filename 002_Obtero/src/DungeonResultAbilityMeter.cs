/*
 * Animates the leader ability gauge on the dungeon result screen, moving the level number and the
 * bar from old to new values. Setup must run first: it stores the old and new figures, caps them
 * at the ability maximum and draws the starting state. PlayAbilityUp then tweens a raw gauge whose
 * whole part counts levels gained. Each whole number it crosses pauses the tween while a coroutine
 * pops the number, adds one level and resumes it. SetResult jumps straight to the final number and
 * bar.
 */
using UnityEngine;
using System.Collections;
using Obtero;
using Beltelio;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// ダンジョン報酬画面　チャレンジモード　リーダーアビリティゲージ
/// </summary>
public class DungeonResultAbilityMeter : Meter
{
  public delegate void OnComplete();

  [SerializeField]
  private UILabel _abilityName;
  [SerializeField]
  private UISprite _abilityIcon;
  [SerializeField]
  private NumberImage _abilityValueNumber;
  [SerializeField]
  private UISlider _abilityMeterSlider;
  [SerializeField]
  private GameObject _abilityMeterThumb;
  [SerializeField]
  private GameObject _gaugeFullEffect;
  [SerializeField]
  private GameObject _maxIcon;

  private Obtero.Const.AbilityType _abilityType;
  private int _currentAbilityValue;
  private float _currentAbilityGauge;

  private int _abilityValueMax;
  /// <summary>
  /// Next whole-number threshold of the raw tween value that triggers a level-up; Setup resets it
  /// to 1 and each level-up raises it by one.
  /// </summary>
  private float _maxAbilityGauge;

  /// <summary>新しいアビリティ値</summary>
  private int _newAbilityValue;
  /// <summary>新しいアビリティゲージ</summary>
  private float _newAbilityGauge;
  /// <summary>古いアビリティ値</summary>
  private int _oldAbilityValue;
  /// <summary>古いアビリティゲージ</summary>
  private float _oldAbilityGauge;
  /// <summary>アビリティゲージ全体の時間</summary>
  private float _abilityUpDuration;

  private bool _isGaugeUpComplete;
  private float _sePrevGauge;
  /// <summary>
  /// Minimum rise of the raw gauge between two gauge sounds, so a climb of 1.0 plays it about 66
  /// times.
  /// </summary>
  private float _seGaugeStep = 0.015f;

  // SE GaugeUpの再生ピッチ.
  private float _sePitch = SeIdExt.GetMinPitch(SeId.GaugeUp);
  private float _sePitchMax = SeIdExt.GetMaxPitch(SeId.GaugeUp);
  private float _sePitchUp = SeIdExt.GetUpPitch(SeId.GaugeUp);

  private float _popupScale = 1.2f;
  private float _popupTime = 0.65f;
  private EaseType _popupEaseType = EaseType.EaseOutElastic;
  private float _popdownTime = 0.2f;
  private EaseType _popdownEaseType = EaseType.EaseInCirc;

  private Tweener _tweener = null;
  private OnComplete _onComplete = null;

  public int currentAbilityValue
  {
    get { return _currentAbilityValue; }
    set
    {
      _currentAbilityValue = value;
      _abilityValueNumber.SetNumber(_currentAbilityValue);
    }
  }

  /// <summary>
  /// Set by the tween with a raw value that can exceed 1; the sound check runs on it before
  /// wrapping. Below the threshold only the fraction reaches the slider; at or above it a level-up
  /// starts and the raw value stays for that frame. Example: tweening 0.5 to 2.3 levels up at 1.0
  /// and 2.0 and ends with the slider at 0.3.
  /// </summary>
  public float currentAbilityGauge
  {
    get { return _currentAbilityGauge; }
    set
    {
      _currentAbilityGauge = value;

      PlayGaugeSe();
      if (_currentAbilityGauge >= _maxAbilityGauge)
      {
        // 限界値を超えたらエフェクトして、最大値を＋1して止めない
        GaugeFull();
        _maxAbilityGauge++;
      }
      else
      {
        _currentAbilityGauge = _currentAbilityGauge % 1;
      }

      _abilityMeterSlider.value = _currentAbilityGauge;
    }
  }

  public void Setup
  (
    Obtero.Const.AbilityType abilityType,
    int oldAbilityValue,
    int newAbilityValue,
    int abilityMax,
    float oldAbilityGauge,
    float newAbilityGauge
  )
  {
    if (_tweener != null) _tweener.Kill();

    _abilityType = abilityType;
    _abilityValueMax = abilityMax;
    _newAbilityValue = newAbilityValue;
    _newAbilityGauge = newAbilityGauge;
    _oldAbilityValue = oldAbilityValue;
    _oldAbilityGauge = oldAbilityGauge;

    _currentAbilityGauge = oldAbilityGauge;
    _currentAbilityValue = oldAbilityValue;
    _maxAbilityGauge = 1;
    // Fixed speed of 0.7 gauge units per second, e.g. 0.5 to 2.3 takes 1.8 / 0.7 ≈ 2.57 s; it uses
    // the gauges as passed in, before the cap below trims the new gauge.
    _abilityUpDuration = (_newAbilityGauge - _oldAbilityGauge) / 0.7f;
    _gaugeFullEffect.SetActive(false);
    _abilityMeterThumb.SetActive(false);

    // Past the cap the value is clamped and the gauge drops its fraction, no larger than the
    // remaining levels, so the tween ends on a whole number and no partial bar shows beyond the max.
    if (_newAbilityValue > _abilityValueMax)
    {
      _newAbilityValue = _abilityValueMax;
      // Example: old value 8, cap 10, new value 12 and new gauge 3.6 become a value of 10 and a
      // gauge of min(3, 2) = 2.
      _newAbilityGauge = Mathf.Min(Mathf.FloorToInt(_newAbilityGauge), _abilityValueMax - _oldAbilityValue);
    }

    _abilityIcon.spriteName = SpriteNameUtil.GetAbilityIcon(_abilityType);
    _abilityName.text = _abilityType.SpacingLabel();
    currentAbilityValue = _oldAbilityValue;
    _abilityMeterSlider.value = _oldAbilityGauge;
    bool isMaxAbility = (_oldAbilityValue >= _abilityValueMax);
    _maxIcon.SetActive(isMaxAbility);

    // ゲージ最大の場合は表示を0%にしない.
    if (isMaxAbility)
    {
      _oldAbilityGauge = 1;
    }

    // 読み込んだ値の時はまだ最大を超えてない処理を続ける為動かさない.
    _abilityMeterSlider.value = _oldAbilityGauge;
  }

  /// <summary>
  /// If the level is already capped or the new gauge is not above the current one, Completed runs
  /// at once and onComplete is called before this returns.
  /// </summary>
  public void PlayAbilityUp(OnComplete onComplete)
  {
    _onComplete = onComplete;
    _sePrevGauge = currentAbilityGauge;
    _isGaugeUpComplete = false;

    bool abilityValueIsMax = (currentAbilityValue >= _abilityValueMax);
    if (abilityValueIsMax || _newAbilityGauge <= _currentAbilityGauge)
    {
      Completed();
    }
    else
    {
      _abilityMeterThumb.SetActive(true);
      // The tween writes currentAbilityGauge through its property name, so renaming that property
      // stops the animation without a compile error.
      _tweener = HOTween.To(this, _abilityUpDuration, new TweenParms().Prop("currentAbilityGauge", _newAbilityGauge).Ease(EaseType.Linear).OnComplete(Completed));
    }
  }

  private void GaugeFull()
  {
    if (_tweener != null)
      _tweener.Pause();

    StartCoroutine("CoGaugeFull");
  }

  private System.Collections.IEnumerator CoGaugeFull()
  {
    _gaugeFullEffect.SetActive(true);
    _abilityMeterThumb.SetActive(false);

    var motion = MotionObject.GetMotionObject(_abilityValueNumber.gameObject);

    if (!motion.isInited)
    {
      motion.Setup();
    }

    motion.PopUp(_popupScale, _popupTime, _popupEaseType, null);

    // Adds the level through the property so the number image redraws, then shows the max icon and
    // a full bar once the cap is reached.
    currentAbilityValue++;
    SoundManager.Instance.PlaySE(SeId.GaugeUp, 0);
    CheckMaxAbility(currentAbilityValue);
    yield return new WaitForSeconds(_popupTime);
    motion.PopDown(_popdownTime, _popdownEaseType, (MotionObject.OnComplete)null);

    yield return new WaitForSeconds(_popdownTime);

    _gaugeFullEffect.SetActive(false);
    if (!_isGaugeUpComplete)
    {
      _abilityMeterSlider.value = 0;
    }

    _abilityMeterThumb.SetActive(!_isGaugeUpComplete);
    _tweener.Play();
  }

  /// <summary>
  /// アビリティ最大化チェック、Checks the max ability.
  /// </summary>
  /// <param name="ability">Ability.</param>
  private void CheckMaxAbility(int ability)
  {
    if (ability >= _abilityValueMax)
    {
      _maxIcon.SetActive(true);
      _abilityMeterSlider.value = 1;
    }
  }

  /// <summary>
  /// アビリティゲージアップのSEを鳴らす
  /// </summary>
  private void PlayGaugeSe()
  {
    // Uses the raw tween value, because the setter calls this before wrapping, so the step test
    // keeps working across level-ups. Pitch rises with each play until it reaches or passes the
    // maximum.
    if (currentAbilityGauge > _sePrevGauge + _seGaugeStep)
    {
      _sePrevGauge = currentAbilityGauge;

      SoundManager.Instance.PlaySEByEffect(SeId.GaugeUp, 1,
                                           EffectSESourceIndex.Index1,
                                           _sePitch);
      // 次の要素を鳴らす時はピッチ上げる.
      if (_sePitch < _sePitchMax)
      {
        _sePitch += _sePitchUp;
      }
    }
  }

  private void Completed()
  {
    _isGaugeUpComplete = true;
    _abilityMeterThumb.SetActive(false);
    if (_onComplete != null)
    {
      _onComplete();
    }
  }

  /// <summary>
  /// Stops the level-up coroutine, kills the tween so it cannot resume, and writes the capped new
  /// value straight to the number image, leaving the stored current value unchanged.
  /// </summary>
  public void SetResult()
  {
    _isGaugeUpComplete = true;

    StopCoroutine("CoGaugeFull");
    // A capped whole-number gauge such as 2 gives 0 here, and CheckMaxAbility below then sets the
    // slider to 1.
    _abilityMeterSlider.value = _newAbilityGauge % 1;
    _gaugeFullEffect.SetActive(false);
    _abilityMeterThumb.SetActive(false);

    if (_tweener != null)
    {
      _tweener.Kill();
      _tweener = null;
    }
    _abilityValueNumber.SetNumber(_newAbilityValue);
    CheckMaxAbility(_newAbilityValue);
  }
}
