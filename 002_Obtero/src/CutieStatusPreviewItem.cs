/*
 * Shows a small preview of a status change, either a level change or a gauge change, with up or
 * down styling and a matching arrow.
 */
using System;
using System.Collections.Generic;
using Obtero;
using UnityEngine;

public class CutieStatusPreviewItem : MonoBehaviour {

  [Serializable]
  private class Preview {
    [SerializeField] private bool _isLv;
    [SerializeField] private GameObject _root;
    [SerializeField] private UISprite _unit;
    [SerializeField] private NumberImage _value;

    /// <summary>
    /// Picks sprites by direction and unit. Example: isUp false on a level preview gives the unit
    /// "cutie_status_preview_down_unit_lv" and the digit prefix "cutie_status_preview_down_num_";
    /// the number is shown without its sign.
    /// </summary>
    public void SetValue(bool isEnable, bool isUp = true, int num = 0) {
      _root.SetActive(isEnable);
      if (isEnable) {
        var type = isUp ? "up" : "down";
        var unitType = _isLv ? "lv" : "pt";
        var unitSprite = "cutie_status_preview_" + type + "_unit_" + unitType;
        var numSprite = "cutie_status_preview_" + type + "_num_";
        _unit.spriteName = unitSprite;
        _unit.MakePixelPerfect();
        _value.numberPrefixName = numSprite;
        _value.SetNumber(Math.Abs(num));
      }
    }
  }

  [SerializeField] private List<Preview> _previews;
  [SerializeField] private UISprite _bg;
  [SerializeField] private GameObject _upArrow;
  [SerializeField] private GameObject _downArrow;

  /// <summary>
  /// A nonzero lvValue takes precedence, and gaugeValue is then ignored. Index 1 is used for
  /// lvValue and index 0 for gaugeValue, so the list needs two entries. Example: SetValue(-2, 5)
  /// shows 2 in down style with the down arrow, while both zero hides everything.
  /// </summary>
  public void SetValue(int lvValue, int gaugeValue) {
    if (lvValue != 0) {
      _previews[0].SetValue(false, true, 0);
      _previews[1].SetValue(true, (lvValue > 0), lvValue);
      _bg.gameObject.SetActive(true);
      _upArrow.SetActive(lvValue > 0);
      _downArrow.SetActive(lvValue < 0);
      return;
    }
    if (gaugeValue != 0) {
      _previews[0].SetValue(true, (gaugeValue > 0), gaugeValue);
      _previews[1].SetValue(false, true, 0);
      _bg.gameObject.SetActive(true);
      _upArrow.SetActive(gaugeValue > 0);
      _downArrow.SetActive(gaugeValue < 0);
      return;
    }
    _previews[0].SetValue(false, true, 0);
    _previews[1].SetValue(false, true, 0);
    _bg.gameObject.SetActive(false);
    _upArrow.SetActive(false);
    _downArrow.SetActive(false);
  }
}
