/*
 * Sets a UISprite's sprite name and tint from the chosen color variant; nothing is applied until
 * the color property is assigned.
 */
using System;
using System.Collections.Generic;
using Obtero.Common;
using UnityEngine;

/// 質感の切り替えクラス
[RequireComponent(typeof(UISprite))]
public class CutieSpriteNameColorSwitcher : MonoBehaviour {
  public enum SpriteColor {
    Pink,
    Cyan,
  }

  [Serializable]
  public class CutieSpriteColorSet {
    public SpriteColor colorType;
    public Color color = Color.white;
  }

  [SerializeField] private string _baseSpriteName = String.Empty;
  [SerializeField] private List<CutieSpriteColorSet> _colorSets;
  private UISprite _sprite;
  private SpriteColor _color;

  /// <summary>
  /// Looks up the UISprite once and caches it.
  /// </summary>
  public UISprite sprite {
    get {
      if (_sprite == null) {
        _sprite = gameObject.GetComponent<UISprite>();
      }
      return _sprite;
    }
  }

  public SpriteColor color {
    get {
      return _color;
    }
    set {
      _color = value;
      SetColor();
    }
  }

  /// <summary>
  /// The sprite name is the base name plus the lower-cased enum name, so base "frame_" with Cyan
  /// gives "frame_cyan"; an empty base name leaves the name alone. When several sets share a color
  /// type, the last one wins.
  /// </summary>
  private void SetColor() {
    if (sprite != null) {
      if (_baseSpriteName.Length > 0) {
        sprite.spriteName = _baseSpriteName + color.ToString().ToLower();
        sprite.MakePixelPerfect();
      }
      if (_colorSets != null && _colorSets.Count > 0) {
        foreach (var set in _colorSets) {
          if (set.colorType == color) {
            sprite.color = set.color;
          }
        }
      }
    }
  }
}
