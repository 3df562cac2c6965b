/*
 * A rank-jump button whose sprite and label colours are chosen by appending a colour suffix to
 * base names, and which holds a sort order that stays -1 until SetValue sets it.
 */
using UnityEngine;

public class RankingJumperButton : MonoBehaviour
{
  /// <summary>
  /// The window ignores taps on a button whose value is below zero.
  /// </summary>
  private int _sortOrder = -1;

  [SerializeField]
  private UILabel _label;

  [SerializeField]
  private UISprite _background;

  private const string LABEL_COLOR_NAME = "txt_ranking_jumper_button_label";

  private const string LABEL_SHADOW_COLOR_NAME = "txt_ranking_jumper_button_label_shadow";

  public void SetUp(string label, string buttonSpriteName, string suffix)
  {
    _background.spriteName = buttonSpriteName + suffix;
    _background.MakePixelPerfect();
    _label.color = ColorSelector.GetColorByName(LABEL_COLOR_NAME + suffix);
    _label.effectColor = ColorSelector.GetColorByName(LABEL_SHADOW_COLOR_NAME + suffix);
    _label.text = label;
  }

  public void SetValue(int sortOrder) {
    _sortOrder = sortOrder;
  }

  public int GetValue()
  {
    return _sortOrder;
  }
}
