/*
 * Holds a color and its eight-digit hex code (red, green, blue, alpha), converts one into the
 * other when asked, and copies the color onto a label, label effect, number image or sprite on the
 * same object.
 */
using UnityEngine;
using Beltelio.Util;

public class ColorSupporter : MonoBehaviour {
    [SerializeField]
    private Color _color = Color.white;
    [SerializeField]
    private string _colorCode = "ffffffff";

    public void SetColorToCode() {
        // Each 0–1 channel is scaled to 0–255 and floored, so 0.5 becomes 127, which is written as
        // 7f.
        int r = (int)Mathf.Floor(_color.r * 255f);
        int g = (int)Mathf.Floor(_color.g * 255f);
        int b = (int)Mathf.Floor(_color.b * 255f);
        int a = (int)Mathf.Floor(_color.a * 255f);

        _colorCode = string.Format("{0:x2}{1:x2}{2:x2}{3:x2}", r, g, b, a);
    }

    public void SetCodeToColor() {
        _color = ColorUtil.HexToColor(_colorCode + "ffffffff");
    }

    public void SetUILabelColor() {
        // This and the other Set methods do nothing when the matching component is absent.
        UILabel label = GetComponent<UILabel>();
        if (label != null) {
            label.color = _color;
        }
    }

    public void SetUILabelEffectColor() {
        UILabel label = GetComponent<UILabel>();
        if (label != null) {
            label.effectColor = _color;
        }
    }

    public void SetNumberImageColor() {
        NumberImage numImg = GetComponent<NumberImage>();
        if (numImg != null) {
            numImg.color = _color;
        }
    }
    
    public void SetUISpriteColor() {
        UISprite sprite = GetComponent<UISprite>();
        if (sprite != null) {
            sprite.color = _color;
        }
    }
}
