/*
 * Joins one cutie's master data with the player's owned and unlocked records and derives its list
 * state from them.
 */
using Obtero.Common;
using Obtero.Models.Data;
using System;

/// <summary>
/// (Obtero.Models.Data)CutieData と　(Obtero.Models.Data)UserCutieData　ペアデータ
/// </summary>
public class CutieListItemData : IDisposable
{
    public CutieData cutieData { get; private set; }
    public UserCutieLargeData userCutieData { get; set; }
    public UserUnlockedCutieData userUnlockedCutieData { get; private set; }

    public bool isGot
    {
        get
        {
            // Owning a cutie means having an unlocked record; isUsable and didUsed also require
            // it.
            return userUnlockedCutieData != null;
        }
    }

    public bool isUsable
    {
        get
        {
            return (isGot && userUnlockedCutieData.isUsable);
        }
    }

    public bool didUsed
    {
        get
        {
            return (isGot && userCutieData != null);
        }
    }

    public bool isSelectedCutie
    {
        get
        {
            // Selected when the owned record's id equals the player's current cutie id.
            return userCutieData != null && (userCutieData.id == MyUserData.Instance.userCutieId);
        }
    }

    public bool shouldDisplay
    {
        get
        {
            // Owned cuties always display; unowned ones display only when not awakened and with no
            // display condition, so an unowned awakened cutie never displays.
            return isGot || (!isGot && !cutieData.isAwakening && cutieData.displayConditionType == CutieData.CutieDisplayConditionType.None);
        }
    }

    public CutieListItemData(CutieData cutieData, UserCutieLargeData userCutieData, UserUnlockedCutieData userUnlockedCutieData)
    {
        this.cutieData = cutieData;
        this.userCutieData = userCutieData;
        this.userUnlockedCutieData = userUnlockedCutieData;
    }

    /// <summary>
    /// 廃棄
    /// </summary>
    public void Dispose()
    {
        cutieData = null;
        userCutieData = null;
        userUnlockedCutieData = null;
    }
}
