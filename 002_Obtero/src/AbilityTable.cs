/*
 * Shows a player's abilities in a fixed list of pre-placed cells. It first hides every cell, then
 * shows one cell for each ability type of the player's fielding position and fills it with that
 * ability's value.
 */
using UnityEngine;
using System.Collections.Generic;
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;

public class AbilityTable : MonoBehaviour
{
    [SerializeField]
    protected List<AbilityCellBase> _cellList = new List<AbilityCellBase>();

    public virtual void Prepare()
    {
        foreach (var cell in _cellList)
        { 
            cell.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Uses the main player held in MyUserData.
    /// </summary>
    public virtual void Setup(AbilityEntity ability)
    {
        Setup((PlayerNormalData)MyUserData.Instance.mainPlayer, ability);
    }

    public virtual void Setup(PlayerNormalData player, AbilityEntity ability)
    {
        Prepare();

        var abilityTypes = player.fieldingPositionType.GetAbilityTypeList();

        // Stops at the shorter of the cell list and the type list, so with 6 cells and 4 types,
        // cells 5 and 6 stay hidden from Prepare.
        for (var i = 0; i < _cellList.Count && i < abilityTypes.Length; i++)
        {
            _cellList[i].gameObject.SetActive(true);
            _cellList[i].Setup(abilityTypes[i], ability.GetAbilityValue(abilityTypes[i]));
        }
    }
}
