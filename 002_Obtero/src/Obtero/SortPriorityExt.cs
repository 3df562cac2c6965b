/*
 * Sorts a list by descending sortPriority by subtracting a's priority from b's; a null entity or
 * an unset priority counts as 0, so values 5, unset, 2 end up as 5, 2, unset.
 */
using System.Collections.Generic;
using Obtero.Models.Data;

namespace Obtero
{
    public static class SortPriorityExt
    {
        public static void ExecuteSortByPriority<T>(this List<T> list) where T : SortPriorityEntity
        {
            list.Sort(delegate(T a, T b) { return GetSortPriority(b) - GetSortPriority(a); });
        }

        // Tips: サーバ側が数字にすると高い程優先度高いと見るので減算で。
        public static int GetSortPriority(this SortPriorityEntity sortableEntity)
        {
            if (sortableEntity == null || !sortableEntity.sortPriority.HasValue)
            {
                return 0;
            }
            return sortableEntity.sortPriority.Value;
        }
    }
}
