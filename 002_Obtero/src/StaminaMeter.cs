/*
 * A meter that also drives a slider, a condition icon and the slider's colour from its current
 * fill fraction. Setup starts the meter at zero and animates it up to the given number over 0.3
 * seconds, and each update step picks the icon and colour band that match percent.
 */
using UnityEngine;

using DG.Tweening;

public class StaminaMeter : Meter {
  [SerializeField]
  private UISprite _conditionIcon;

  [SerializeField]
  private string[] _conditionIconNames = new string[0];

  [SerializeField]
  private UISlider _slider;

  [SerializeField]
  private Color[] _conditionSliderColors = new Color[0];

  private float _iconBorderValue;

  private float _colorBorderValue;

  private void Awake() {
    // Each band covers an equal share of the range: four icon names give bands 0.25 wide, and an
    // empty array leaves 0 and skips the icon update.
    _iconBorderValue = _conditionIconNames.Length > 0 ? 1f / _conditionIconNames.Length : 0f;
    _colorBorderValue = _conditionSliderColors.Length > 0 ? 1f / _conditionSliderColors.Length : 0f;
  }

  public override float number {
    get {
      return base.number;
    }
    set {
      base.number = value;
    }
  }

  public override void Setup(int number, int max) {
    base.Setup(0, max);

    ChangeInTime(number, null, 0.3f);
  }

  protected override void OnChangeUpdate(float val) {
    base.OnChangeUpdate(val);

    _slider.value = percent;
    if (_conditionIconNames.Length > 0) {
      // Values at or below 0 and at or above 1 are clamped to the first and last entry, so the
      // division below never indexes past the array.
      if (percent <= 0) {
        _conditionIcon.spriteName = _conditionIconNames[0];
      }
      else if (percent >= 1) {
        _conditionIcon.spriteName = _conditionIconNames[_conditionIconNames.Length - 1];
      }
      else {
        // With four icons and percent 0.6, 0.6 / 0.25 = 2.4 floors to index 2.
        _conditionIcon.spriteName = _conditionIconNames[Mathf.FloorToInt(percent / _iconBorderValue)];
      }
    }

    if (_conditionSliderColors.Length > 0) {
      if (percent <= 0) {
        _slider.foregroundWidget.color = _conditionSliderColors[0];
      }
      else if (percent >= 1) {
        _slider.foregroundWidget.color = _conditionSliderColors[_conditionSliderColors.Length - 1];
      }
      else {
        // Colours are picked the same way: three colours and percent 0.5 give 0.5 / 0.333 = 1.5,
        // which floors to index 1.
        _slider.foregroundWidget.color = _conditionSliderColors[Mathf.FloorToInt(percent / _colorBorderValue)];
      }
    }
  }
}
