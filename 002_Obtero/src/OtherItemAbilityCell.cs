/*
 * Displays one ability row: an icon, a spaced caption and a number. Setup stores the value, fills
 * the three widgets and reapplies the colours. Setting color reapplies the tint at any time.
 * UpdateColor multiplies the palette colours by the tint, and the value's colour depends on
 * whether the value is positive.
 */
using Obtero;
using static Obtero.Const;

using UnityEngine;

public class OtherItemAbilityCell : MonoBehaviour
{
    [SerializeField]
    private UISprite _abilityIconSprite;

    [SerializeField]
    private UILabel _captionLabel;

    [SerializeField]
    private NumberImage _valueNumaber;

    public Color color
    {
        get
        {
            return _color;
        }
        set
        {
            _color = value;
            UpdateColor();
        }
    }

    public void Setup(AbilityType abilityType, int value)
    {
        _value = value;
        _abilityIconSprite.spriteName = SpriteNameUtil.GetStatusIcon(abilityType);
        _captionLabel.text = abilityType.SpacingLabel();
        _valueNumaber.SetNumber(_value);

        UpdateColor();
    }

    public void Setup(Param param)
    {
        Setup(param.abilityType, param.value);
    }

    private void UpdateColor()
    {
        // Colours are multiplied component by component, so the default white tint keeps the
        // palette colours unchanged.
        _abilityIconSprite.color = color;
        Color captionColor = ColorSelector.GetColorByName("txt_02");
        _captionLabel.color = captionColor * color;

        Color valueColor;
        // Zero and negative values share the zero colour; for example, both 0 and -3 use
        // "txt_zero_param_extension_item".
        if (_value > 0)
        {
            valueColor = ColorSelector.GetColorByName("txt_plus_param_extension_item");
        }
        else
        {
            valueColor = ColorSelector.GetColorByName("txt_zero_param_extension_item");
        }
        _valueNumaber.color = valueColor * color;
    }

    private int _value;
    /// <summary>
    /// Starts as white so that a cell is untinted until a colour is set.
    /// </summary>
    private Color _color = Color.white;

    public class Param
    {
        public AbilityType abilityType;
        public int value;
        public Param(AbilityType abilityType, int value)
        {
            this.abilityType = abilityType;
            this.value = value;
        }
    }
}
