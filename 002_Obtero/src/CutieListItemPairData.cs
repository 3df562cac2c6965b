/*
 * Pairs a normal cutie with its optional awakened form and decides which one the list shows
 * (primary) and which sits behind it (secondary). The constructor fixes the order from each
 * entry's shouldDisplay and, when both can display, from the saved choice in the shared
 * CutieSeriesManager. SetPrimary changes and saves that choice.
 */
using Obtero.Common;
using Obtero.Models.Data;
using System;

/// <summary>
/// 進化前と進化後ペアデータ（表示の際に、ひとつのアイテムになってしまうので、ペアデータにして、画面表示リストを作りやすくしました。）
/// </summary>
public class CutieListItemPairData : IDisposable
{
    private CutieSeriesManager _cutieSeriesManager;

    public CutieListItemData primaryData { get; private set; }
    public CutieListItemData secondaryData { get; private set; }

    public CutieListItemData normalData { get; private set; }
    public CutieListItemData awakeningData { get; private set; }

    /// <summary>
    /// True only when an awakened form exists and both entries can display; only then may
    /// SetPrimary switch them.
    /// </summary>
    public bool isSwappable { get; private set; }

    public bool shouldDisplay
    {
        get
        {
            // The pair displays if either entry does.
            if (normalData != null && normalData.shouldDisplay)
            {
                return true;
            }
            if (awakeningData != null && awakeningData.shouldDisplay)
            {
                return true;
            }
            return false;
        }
    }

    public CutieListItemPairData(CutieListItemData normalData, CutieListItemData awakeningData, CutieSeriesManager cutieSeriesManager)
    {
        this.normalData = normalData;
        this.awakeningData = awakeningData;
        this._cutieSeriesManager = cutieSeriesManager;

        if (this.awakeningData != null)
        {
            this.isSwappable = this.normalData.shouldDisplay && this.awakeningData.shouldDisplay;
        }

        if (this.awakeningData == null)
        {
            // With no awakened form, the normal entry is primary and secondary is null.
            this.primaryData = this.normalData;
            this.secondaryData = this.awakeningData;
        }
        else if (this.isSwappable)
        {
            // The manager decides whether the normal form is primary; an unowned normal form, or a
            // series saved as awakened, puts the awakened form first.
            if (_cutieSeriesManager.IsPrimary(normalData))
            {
                this.primaryData = this.normalData;
                this.secondaryData = this.awakeningData;
            }
            else
            {
                this.primaryData = this.awakeningData;
                this.secondaryData = this.normalData;
            }
        }
        else
        {
            // When not swappable, the awakened form leads only if it alone can display, such as an
            // unowned hidden normal form with an owned awakened form; otherwise the normal form
            // leads.
            if (normalData.shouldDisplay || !awakeningData.shouldDisplay)
            {
                this.primaryData = this.normalData;
                this.secondaryData = this.awakeningData;
            }
            else
            {
                this.primaryData = this.awakeningData;
                this.secondaryData = this.normalData;
            }
        }
    }

    public void SetPrimary(CutieListItemData itemData)
    {
        if (!isSwappable)
        {
            return;
        }

        // The choice is saved before the pair is switched, and the other entry becomes secondary.
        _cutieSeriesManager.SetPrimary(itemData);
        this.primaryData = itemData;
        this.secondaryData = (itemData == this.normalData) ? this.awakeningData : this.normalData;
    }

    public void Dispose()
    {
        if (this.normalData != null)
        {
            this.normalData.Dispose();
        }
        if (this.awakeningData != null)
        {
            this.awakeningData.Dispose();
        }
        // The manager is shared across pairs, so this runs once per pair on the same object.
        this._cutieSeriesManager.Dispose();

        this.normalData = null;
        this.awakeningData = null;
        this._cutieSeriesManager = null;
        this.primaryData = null;
    }
}
