/*
 * Fills a fixed list of ability cells for an extension or a game item. The ability types come from
 * a fielding position: the main player's for an extension, or the caller's for a game item. Both
 * overloads build a Param list with the matching values and pass it to the list overload, which
 * pairs params with cells by index.
 */
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;

using System.Collections.Generic;
using UnityEngine;

public class OtherItemAbilityTable : MonoBehaviour
{
    [SerializeField]
    private List<OtherItemAbilityCell> _cellList = new List<OtherItemAbilityCell>();

    /// <summary>
    /// This property can only be set. It pushes the same tint to every cell.
    /// </summary>
    public Color color
    {
        set
        {
            foreach(var cell in _cellList)
            {
                cell.color = value;
            }
        }
    }

    public void Setup(UserExtensionLargeData extension)
    {
        var paramList = new List<OtherItemAbilityCell.Param>();
        AbilityType[] abilityTypes = MyUserData.Instance.mainPlayer.fieldingPositionType.GetAbilityTypeList();
        foreach (AbilityType abilityType in abilityTypes)
        {
            paramList.Add(new OtherItemAbilityCell.Param(abilityType, extension.GetAbilityValue(abilityType)));
        }
        Setup(paramList);
    }

    public void Setup(GameItemData gameItemData, FieldingPositionType fieldingPositionType)
    {
        var paramList = new List<OtherItemAbilityCell.Param>();
        AbilityType[] abilityTypes = fieldingPositionType.GetAbilityTypeList();
        foreach (AbilityType abilityType in abilityTypes)
        {
            paramList.Add(new OtherItemAbilityCell.Param(abilityType, AbilityExt.GetAbilityValue(gameItemData, abilityType)));
        }
        Setup(paramList);
    }


    /// <summary>
    /// Stops at the shorter of the two lists. With 6 params and 5 cells, the sixth param is
    /// dropped; with fewer params, the extra cells keep whatever they showed before.
    /// </summary>
    public void Setup(List<OtherItemAbilityCell.Param> list)
    {
        for (int i = 0; i < list.Count
            && i < _cellList.Count; i++)
        {
            OtherItemAbilityCell cell = _cellList[i];
            cell.Setup(list[i]);
        }
    }
}
