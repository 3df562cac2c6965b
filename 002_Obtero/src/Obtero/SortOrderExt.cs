/*
 * Sorts a list ascending by each entity's sortOrder, where a null entity or an unset value counts
 * as 0; for example, values 3, unset, 1 end up as unset, 1, 3.
 */
using System.Collections.Generic;
using Obtero.Models.Data;

namespace Obtero
{
    public static class SortOrderExt
    {
        public static void ExecuteSortByOrder<T>(this List<T> list) where T : SortOrderEntity
        {
            list.Sort(delegate(T a, T b) { return GetSortOrder(a) - GetSortOrder(b); });
        }

        public static int GetSortOrder(this SortOrderEntity sortableEntity)
        {
            if (sortableEntity == null || !sortableEntity.sortOrder.HasValue)
            {
                return 0;
            }
            return sortableEntity.sortOrder.Value;
        }
    }
}
