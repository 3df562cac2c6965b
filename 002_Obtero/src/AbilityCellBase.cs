/*
 * Abstract row component that a table fills with an ability type and a value.
 */
using UnityEngine;
using static Obtero.Const;
using Obtero.Models.Data;

public abstract class AbilityCellBase : MonoBehaviour
{
    public abstract void Setup(AbilityType abilityType, int value);
}
