/*
 * Shows one ability row: a status icon, a spaced caption and a number that can carry a plus sign.
 * Setup fills all three and applies the tint once, while the color and labelColor setters reapply
 * the tint on every assignment. The color value multiplies all three parts; labelColor tints only
 * the number, and the caption starts from a named base color.
 */
using UnityEngine;
using Obtero;

public class EasyCompositionAbilityCell : MonoBehaviour
{
    /// <summary>アイコンのスプライト</summary>
    [SerializeField]
    private UISprite _abilityIconSprite = null;

    /// <summary>アビリティ名のLabel</summary>
    [SerializeField]
    private UILabel _captionLabel = null;

    /// <summary>値</summary>
    [SerializeField]
    private NumberImage _valueNumaber = null;

    /// <summary>値</summary>
    private int _value = 0;

    /// <summary>色</summary>
    private Color _color = Color.white;
    public Color color {
        get {
            return this._color;
        }
        set {
            this._color = value;
            this.UpdateColor();
        }
    }

    /// <summary>色</summary>
    private Color _labelColor = Color.white;
    public Color labelColor {
        get {
            return this._labelColor;
        }
        set {
            this._labelColor = value;
            this.UpdateColor();
        }
    }

    /// <summary>プラス表記されているか</summary>
    public bool isDisplayPlus
    {
        get {
            // Any sign type other than Plus reads as false.
            return this._valueNumaber.signType == NumberImage.SignType.Plus;
        }
        set {
            if (value) {
                this._valueNumaber.signType = NumberImage.SignType.Plus;
            }
            else {
                this._valueNumaber.signType = NumberImage.SignType.Default;
            }
        }
    }

    public void Setup(Color labelColor, bool isDisplayPlus, Obtero.Const.AbilityType abilityType, int value)
    {
        // This writes to the field, not the property, so UpdateColor runs only once, at the end of
        // Setup.
        this._labelColor = labelColor;
        this.isDisplayPlus = isDisplayPlus;
        this._value = value;

        // スプライト反映
        this._abilityIconSprite.spriteName = SpriteNameUtil.GetStatusIcon(abilityType);

        // ラベル
        this._captionLabel.text = abilityType.SpacingLabel();

        // 数値
        this._valueNumaber.SetNumber(this._value);

        this.UpdateColor();
    }

    private void UpdateColor()
    {
        // 元の色にColor変数を掛ける
        this._abilityIconSprite.color = this.color;

        // 元の色にラベルの白を掛ける
        Color baseLabelColor = ColorSelector.GetColorByName("txt_02");
        // Color multiplication is per channel, alpha included: white text times (0.5, 0.5, 0.5, 1)
        // draws at half brightness, and a tint with alpha 0 hides it.
        this._captionLabel.color = baseLabelColor * this.color;
        this._valueNumaber.color = this.labelColor * this.color;
    }
}
