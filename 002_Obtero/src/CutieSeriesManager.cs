/*
 * Remembers, per cutie series, whether the awakened form should be shown first, as a list of
 * series ids kept in PlayerPrefs under one key. The constructor loads the list, IsPrimary reads
 * it, and SetPrimary updates and saves it.
 */
using Obtero.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// キューティーなかま 　進化後と進化前ペアを同時に管理 
/// </summary>
public class CutieSeriesManager : IDisposable
{
    /// <summary>
    /// Series ids, not cutie ids, whose awakened form is the chosen primary.
    /// </summary>
    private List<int> _awakingDataIds;

    public CutieSeriesManager()
    {
        // "進化後ID配列"をロードする。
        _awakingDataIds = PlayerPrefsX.GetIntArray("kwt_cutie_awaking_displayed_ids").ToList();
    }

    /// <summary>
    /// 廃棄
    /// </summary>
    public void Dispose()
    {
        if (_awakingDataIds != null)
        {
            _awakingDataIds.Clear();
            _awakingDataIds = null;
        }
    }

    public bool IsPrimary(CutieListItemData itemData)
    {
        if (itemData == null || !itemData.isGot)
        {
            return false;
        }
        var hasAwakingDataId = _awakingDataIds.Contains(itemData.cutieData.cutieSeries);
        // Example: with series 7 in the list, an owned awakened cutie of series 7 is primary and
        // an owned normal one is not; unowned cuties are never primary.
        return (itemData.cutieData.isAwakening) ? hasAwakingDataId : !hasAwakingDataId;
    }

    public void SetPrimary(CutieListItemData itemData)
    {
        // Unowned cuties can't become primary and leave the saved list untouched.
        if (!itemData.isGot)
        {
            return;
        }

        var seriesId = itemData.cutieData.cutieSeries;
        if (itemData.cutieData.isAwakening)
        {
            // The id is checked before adding, so the list holds each series at most once.
            if (!_awakingDataIds.Contains(seriesId))
            {
                _awakingDataIds.Add(seriesId);
            }
        }
        else
        {
            if (_awakingDataIds.Contains(seriesId))
            {
                _awakingDataIds.Remove(seriesId);
            }
        }

        // "進化後ID配列"をPlayerPrefsにセーブする。
        if (_awakingDataIds.Count == 0)
        {
            // An empty list deletes the key instead of saving an empty array.
            PlayerPrefs.DeleteKey("kwt_cutie_awaking_displayed_ids");
        }
        else
        {
            PlayerPrefsX.SetIntArray("kwt_cutie_awaking_displayed_ids", _awakingDataIds.ToArray());
        }
    }
}
