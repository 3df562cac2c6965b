/*
 * Relays taps from a list of equipment columns to the owner. Init points each non-null column's
 * bat, glove and spike callbacks, plain and detail, at this view's handlers, and Format clears
 * them again. Each handler calls the matching public delegate, if the owner set one, with
 * UserGameItemLargeData.mainEquipItemPriority, whichever column was tapped. ShowEquipment forwards
 * display data to the column chosen by a 1-based priority.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Scene;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Service;

public class EquippedItemView : BaseScript
{
	/// <summary>
	/// Receives an equip priority; the tap handlers below always pass mainEquipItemPriority.
	/// </summary>
	public delegate void EquipmentDelegate(int index);

    public EquipmentDelegate OnBat;
    public EquipmentDelegate OnGlove;
    public EquipmentDelegate OnSpike;
    public EquipmentDelegate OnBatDetail;
    public EquipmentDelegate OnGloveDetail;
    public EquipmentDelegate OnSpikeDetail;

    [SerializeField]
    List<EquipColumns> _equipColumns;

    /// <summary>
    /// priority counts from 1, so priority 1 reads element 0, and a priority past the last column
    /// yields null.
    /// </summary>
    public EquipColumns GetColumns(int priority)
    {
        int columnIndex = priority - 1;
        if (columnIndex < _equipColumns.Count)
        {
            return _equipColumns[columnIndex];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Assigns the same six handlers to every column, so a tap in any column reaches the same
    /// delegate.
    /// </summary>
    public override void Init()
    {
        base.Init();

        foreach (var eachEquipColumn in _equipColumns)
        {
            if (eachEquipColumn != null)
            {
                eachEquipColumn.OnBat = OnTapBat;
                eachEquipColumn.OnGlove = OnTapGlove;
                eachEquipColumn.OnSpike = OnTapSpike;
                eachEquipColumn.OnBatDetail = OnTapBatDetail;
                eachEquipColumn.OnGloveDetail = OnTapGloveDetail;
                eachEquipColumn.OnSpikeDetail = OnTapSpikeDetail;
            }
        }
    }

    /// <summary>
    /// Clears all six callbacks on each column before base.Format runs.
    /// </summary>
    public override void Format()
    {
        foreach (var eachEquipColumn in _equipColumns)
        {
            if (eachEquipColumn != null)
            {
                eachEquipColumn.OnBat = null;
                eachEquipColumn.OnGlove = null;
                eachEquipColumn.OnSpike = null;
                eachEquipColumn.OnBatDetail = null;
                eachEquipColumn.OnGloveDetail = null;
                eachEquipColumn.OnSpikeDetail = null;
            }
        }

        base.Format();
    }

    /// <summary>
    /// The two overloads differ only in the data type passed on; when GetColumns finds no column
    /// for the priority, nothing is shown and no error is raised.
    /// </summary>
    public void ShowEquipment(bool isLocked, int priority, long userId, UserEquippedItemsData data, FieldingPositionType positionType, int stamina, AbilityEntity abilityData = null)
    {
        EquipColumns eachColumn = this.GetColumns(priority);
        if(eachColumn != null)
        {
            eachColumn.ShowEquipment(isLocked, userId, data, positionType, stamina, abilityData);
        }
    }

    public void ShowEquipment(bool isLocked, int priority, long userId, EquippedUserGameItemData data, FieldingPositionType positionType, int stamina, AbilityEntity abilityData = null)
    {
        EquipColumns eachColumn = this.GetColumns(priority);
        if (eachColumn != null)
        {
            eachColumn.ShowEquipment(isLocked, userId, data, positionType, stamina, abilityData);
        }

    }


    /// <summary>
    /// Each tap handler does nothing while its delegate is unset.
    /// </summary>
    void OnTapBat()
    {
        if (OnBat != null)
        {
            OnBat(UserGameItemLargeData.mainEquipItemPriority);
        }
    }

    void OnTapGlove()
    {
        if (OnGlove != null)
        {
            OnGlove(UserGameItemLargeData.mainEquipItemPriority);
        }
    }

    void OnTapSpike()
    {
        if (OnSpike != null)
        {
            OnSpike(UserGameItemLargeData.mainEquipItemPriority);
        }
    }

    void OnTapBatDetail()
    {
        if (OnBatDetail != null)
        {
            OnBatDetail(UserGameItemLargeData.mainEquipItemPriority);
        }
    }

    void OnTapGloveDetail()
    {
        if (OnGloveDetail != null)
        {
            OnGloveDetail(UserGameItemLargeData.mainEquipItemPriority);
        }
    }

    void OnTapSpikeDetail()
    {
        if (OnSpikeDetail != null)
        {
            OnSpikeDetail(UserGameItemLargeData.mainEquipItemPriority);
        }
    }
}
