/*
 * Caches recycle shop listings by page number. Item and game item responses both add to the same
 * page dictionary: a new page is built from the response, and a page seen before is merged. The
 * pager from the latest response is kept. Readers get a page's rows, a type filtered subset capped
 * at twenty, or a row count.
 */
using System.Collections.Generic;
using System.Linq;

using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;


namespace Obtero.Models.State
{
    /// <summary>
    /// ショップ機能状態クラス
    /// </summary>
    public class ShopState : IBaseState
    {
        #region declaration
        /// <summary>
        /// Holds both item kinds through their shared base type.
        /// </summary>
        private Dictionary<int, List<RecycleItemDetailBase>> _recycleItemListPages = new Dictionary<int, List<RecycleItemDetailBase>>();
        #endregion declaration

        public ShopState()
        {
        }

        public PagerData recycleItemListPager { get; private set; }

        /// <summary>
        /// Drops only the cached pages; recycleItemListPager keeps its last value.
        /// </summary>
        public void ClearRecycleItemDatas()
        {
            _recycleItemListPages.Clear();
        }

        public void StoreRecycleItemListResponse(ShopRecycleItemListResponse response)
        {
            // The first load of a page copies the response items into a new list.
            if (!_recycleItemListPages.ContainsKey(response.pager.currentPage))
            {
                List<RecycleItemDetailBase> allRecycleItems = new List<RecycleItemDetailBase>();
                foreach (RecycleItemDetailData data in response.recycleItems)
                {
                    allRecycleItems.Add(data);
                }
                _recycleItemListPages[response.pager.currentPage] = allRecycleItems;
            }
            else
            {
                // Later loads of the same page add only items the list does not already contain,
                // compared by Equals, so reloading a page does not duplicate rows.
                foreach (RecycleItemDetailData data in response.recycleItems)
                {
                    if (!_recycleItemListPages[response.pager.currentPage].Contains(data))
                    {
                        _recycleItemListPages[response.pager.currentPage].Add(data);
                    }
                }
            }
            recycleItemListPager = response.pager;
        }

        /// <summary>
        /// Same merge as StoreRecycleItemListResponse, but for game items; both write to the same
        /// pages.
        /// </summary>
        public void StoreRecycleGameItemListResponse(ShopRecycleGameItemListResponse response)
        {
            if (!_recycleItemListPages.ContainsKey(response.pager.currentPage))
            {
                List<RecycleItemDetailBase> allRecycleItems = new List<RecycleItemDetailBase>();
                foreach (RecycleGameItemDetailData data in response.recycleGameItems)
                {
                    allRecycleItems.Add(data);
                }
                _recycleItemListPages[response.pager.currentPage] = allRecycleItems;
            }
            else
            {
                foreach (RecycleGameItemDetailData data in response.recycleGameItems)
                {
                    if (!_recycleItemListPages[response.pager.currentPage].Contains(data))
                    {
                        _recycleItemListPages[response.pager.currentPage].Add(data);
                    }
                }
            }
            recycleItemListPager = response.pager;
        }

        public List<RecycleItemDetailBase> GetRecycleItemListPageData(int page)
        {
            return _recycleItemListPages.ContainsKey(page) ? _recycleItemListPages[page] : null;
        }

        public List<RecycleItemDetailBase> GetRecycleItemListPageData(int page, ItemBase.ItemType itemType)
        {
            // A page that is not cached gives null, not an empty list.
            if (!_recycleItemListPages.ContainsKey(page)) { return null; }

            List<RecycleItemDetailBase> list = new List<RecycleItemDetailBase>();
            int itemCount = 0;
            foreach (RecycleItemDetailBase item in _recycleItemListPages[page])
            {
                if (item.itemMasterData.type == itemType)
                {
                    list.Add(item);
                    itemCount++;
                }
                // Stops once twenty matching items are collected, so a page with 25 matches
                // returns the first 20.
                if (itemCount >= 20)
                {
                    break;
                }
            }
            return list;
        }

        /// <summary>
        /// Counts every item on the page whatever its type; gives 0 when the page is not cached.
        /// </summary>
        public int GetRecycleItemListPageRows(int page)
        {
            List<RecycleItemDetailBase> recycleItemList = GetRecycleItemListPageData(page);
            return recycleItemList != null ? recycleItemList.Count : 0;
        }
    }
}
