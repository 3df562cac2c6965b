/*
 * Shows one ability's icon, label, value and gauge. Set builds the icon and label sprite names by
 * adding the status_icon_ and status_txt_ prefixes to the ability type's snake-case string, and
 * takes the gauge bar sprite from the type.
 */
using Obtero;
using Obtero.Models.Data;
using Obtero.Models.State;

public class PracticePlayerAbilityViewer : UnityEngine.MonoBehaviour
{

    [UnityEngine.SerializeField]
    SpriteResizer _icon;

    [UnityEngine.SerializeField]
    SpriteResizer _name;

    [UnityEngine.SerializeField]
    NumberImage _number;

    [UnityEngine.SerializeField]
    UISlider _gauge;

    [UnityEngine.SerializeField]
    UISprite _gaugeForeground;

    public void Set(Obtero.Const.AbilityType abilityType, int abilityNumber, float abilityGauge)
    {
        _icon.spriteName = "status_icon_" + abilityType.ToSnakeString();
        _name.spriteName = "status_txt_" + abilityType.ToSnakeString();

        _number.number = abilityNumber;
        _gauge.value = abilityGauge;
        _gaugeForeground.spriteName = abilityType.GaugeBarSpriteName();
    }
}
