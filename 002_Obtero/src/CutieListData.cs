/*
 * Builds the cutie list from master data as pairs of a normal cutie and its awakened form.
 * Awakened cuties are skipped as entries. For each other cutie, the first awakened cutie of the
 * same series, if any, becomes its partner, and both are joined with the player's owned and
 * unlocked records. Every pair goes into allItems, only those that should display go into
 * displayedItems, and all pairs share one CutieSeriesManager.
 */
using Obtero.Common;
using Obtero.Models.Data;
using System;
using System.Collections.Generic;

public class CutieListData : IDisposable
{
    /// <summary>
    /// Holds every pair, displayed or not, so that Dispose reaches all of them.
    /// </summary>
    public List<CutieListItemPairData> allItems { get; private set; }
    public List<CutieListItemPairData> displayedItems { get; private set; }

    public CutieListData()
    {
        allItems = new List<CutieListItemPairData>();
        displayedItems = new List<CutieListItemPairData>();
        // One manager serves every pair, so all pairs read and save primary choices through the
        // same list.
        var cutieSeriesManager = new CutieSeriesManager();

        var allCutieList = MasterDataManager.cuties;
        foreach (var cutieData in allCutieList)
        {
            // 進化済みは無視
            if (cutieData.isAwakening)
            {
                continue;
            }

            var normalCutieData = cutieData;

            // 持っているキューティー（ペット）
            var userCutieData = MyUserData.Instance.GetUserCutieData(normalCutieData.id);
            var userUnlockedCutieData = MyUserData.Instance.GetUserUnlockedCutieData(normalCutieData.id);

            // 進化ペアデータを検索
            var awakingCutieData = allCutieList.Find(x => { return x.isAwakening && x.cutieSeries == normalCutieData.cutieSeries; });

            CutieListItemData normalItemData = null;
            CutieListItemData awakingItemData = null;

            if (awakingCutieData == null)
            {
                // 進化前と進化後ペアがない場合は、進化前だけ追加
                normalItemData = new CutieListItemData(normalCutieData, userCutieData, userUnlockedCutieData);
            }
            else
            {
                // 進化前と進化後ペアがある場合は、進化前と進化後を追加
                var awakingUserCutieData = MyUserData.Instance.GetUserCutieData(awakingCutieData.id);
                var awakingUserUnlockedCutieData = MyUserData.Instance.GetUserUnlockedCutieData(awakingCutieData.id);
                normalItemData = new CutieListItemData(normalCutieData, userCutieData, userUnlockedCutieData);
                awakingItemData = new CutieListItemData(awakingCutieData, awakingUserCutieData, awakingUserUnlockedCutieData);
            }

            // ペアデータを登録する。（ペア関係の動的変更を可能にするため。）
            var itemPairData = new CutieListItemPairData(normalItemData, awakingItemData, cutieSeriesManager);
            allItems.Add(itemPairData);

            // 表示可 の場合のみ、画面表示用リストに追加する。
            if (itemPairData.shouldDisplay)
            {
                // Pairs whose entries both fail shouldDisplay stay only in allItems.
                displayedItems.Add(itemPairData);
            }
        }
    }

    public void Dispose()
    {
        for (int i = 0; i < allItems.Count; ++i)
        {
            // Each pair disposes the shared CutieSeriesManager; after the first call its list is
            // null, and the later calls do nothing.
            allItems[i].Dispose();
        }
        allItems.Clear();
        allItems = null;
        displayedItems.Clear();
        displayedItems = null;
    }
}
