/*
 * Fills one ability row by setting an icon sprite chosen from the ability type, the type's spaced
 * label text, and the numeric value drawn through a NumberImage.
 */
using UnityEngine;
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Assets;

public class AbilityCell : AbilityCellBase
{
    [SerializeField]
    private UISprite _abilityIcon;
    [SerializeField]
    private UILabel _abilityName;
    [SerializeField]
    private NumberImage _abilityNumber;

    /// <summary>
    /// AbilityTable calls this once for each row it shows.
    /// </summary>
    public override void Setup(AbilityType abilityType, int abilityNumber)
    {
        _abilityIcon.spriteName = SpriteNameUtil.GetStatusIcon(abilityType);
        _abilityName.text = abilityType.SpacingLabel();
        _abilityNumber.SetNumber(abilityNumber);
    }
}
