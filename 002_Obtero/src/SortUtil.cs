/*
 * Builds comparisons for sorting game lists by a chosen key and direction. SortInfo pairs a sort
 * type with an order, and the Compare helpers turn field differences into signed results, flipped
 * by GetOrderSign. The ExecuteSort overloads look up a delegate per SortType through SortExt,
 * chain a base, current and default key, and end on SortExt.SortUniqueId. The shop and growth
 * sorts chain only the current and default keys.
 */
using System;
using System.Collections.Generic;
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;

public static class SortUtil {
    /// <summary>
    /// A mutable key-and-direction pair; with no arguments it is Name, Descending.
    /// </summary>
    public class SortInfo {
        public SortType    type;
        public SortOrder    order;

        public SortInfo(SortType type = SortType.Name, SortOrder order = SortOrder.Descending) {
            Set(type, order);
        }

        public void Set(SortType type, SortOrder order) {
            this.type = type;
            this.order = order;
        }

        public void Set(SortInfo sortInfo) {
            this.type = sortInfo.type;
            this.order = sortInfo.order;
        }

        /// <summary>
        /// Gives an independent copy, so changes made through Set leave the source untouched.
        /// </summary>
        public SortInfo Clone() {
            return new SortInfo(this.type, this.order);
        }
    }

    /// <summary>
    /// The references are fixed but their fields are public, so edits through Set reach every
    /// caller; Clone first to get a private copy.
    /// </summary>
    public static readonly SortInfo gradeSort = new SortInfo(SortType.Grade);
    public static readonly SortInfo dateSort = new SortInfo(SortType.GetDate);

    /// <summary>
    /// Ascending gives 1 and every other order gives -1, so Descending flips each comparison.
    /// </summary>
    public static int GetOrderSign(SortOrder order) {
        return (order == SortOrder.Ascending)? 1: -1;
    }

    /// <summary>
    /// Returns the raw difference, not just its sign: a=3, b=5 gives -2 for Ascending and 2 for
    /// Descending.
    /// </summary>
    public static int CompareInt(int a, int b, SortOrder order) {
        return (a - b) * GetOrderSign(order);
    }

    public static int CompareLong(long a, long b, SortOrder order) {
        // The long difference is reduced to -1, 0 or 1 so it fits the int result: a=10, b=4,
        // Descending gives 1 * -1 = -1.
        var diff = a - b;
        var diffSign = (diff < 0)? -1: ((0 < diff)? 1: 0);
        return diffSign * GetOrderSign(order);
    }

    public static int CompareString(string a, string b, SortOrder order) {
        // Ordinal comparison uses UTF-16 code values regardless of culture, and a null string
        // sorts before any non-null one.
        return string.CompareOrdinal(a, b) * GetOrderSign(order);
    }

    public static int CompareDate(DateTime a, DateTime b, SortOrder order) {
        return DateTime.Compare(a, b) * GetOrderSign(order);
    }
    
    /// <summary>
    /// This comparer and the ability comparers below each compare one integer field through
    /// CompareInt.
    /// </summary>
    public static int ComparePower(AbilityEntity a, AbilityEntity b, SortOrder order) {
        return CompareInt(a.power, b.power, order);
    }
    
    public static int CompareMeet(AbilityEntity a, AbilityEntity b, SortOrder order) {
        return CompareInt(a.meet, b.meet, order);
    }

    public static int CompareRun(AbilityEntity a, AbilityEntity b, SortOrder order) {
        return CompareInt(a.run, b.run, order);
    }
    
    public static int CompareFielding(AbilityEntity a, AbilityEntity b, SortOrder order) {
        return CompareInt(a.fielding, b.fielding, order);
    }
    
    public static int CompareVelocity(AbilityEntity a, AbilityEntity b, SortOrder order) {
        return CompareInt(a.velocity, b.velocity, order);
    }
    
    public static int CompareControl(AbilityEntity a, AbilityEntity b, SortOrder order) {
        return CompareInt(a.control, b.control, order);
    }
    
    public static int CompareBreakingBall(AbilityEntity a, AbilityEntity b, SortOrder order) {
        return CompareInt(a.breakingBall, b.breakingBall, order);
    }
    
    public static int CompareHavingAmount(UserItemLargeData a, UserItemLargeData b, SortOrder order) {
        return CompareInt(a.havingAmount, b.havingAmount, order);
    }

    /// <summary>
    /// Items compare by the name of their master data.
    /// </summary>
    public static int CompareName(UserItemLargeData a, UserItemLargeData b, SortOrder order) {
        return CompareName(a.masterData, b.masterData, order);
    }

    public static int CompareName(ItemBase a, ItemBase b, SortOrder order) {
        return CompareString(a.name, b.name, order);
    }

    public static int CompareItemGrade(GameItemData a, GameItemData b, SortOrder order) {
        return CompareInt(a.grade, b.grade, order);
    }

    public static int CompareItemExperience(UserGameItemLargeData a, UserGameItemLargeData b, SortOrder order) {
        return CompareInt(a.experiencePoint, b.experiencePoint, order);
    }

    public static void ExecuteSort<T>(List<T> list, SortInfo currentSort, SortInfo defaultSort) where T : SortItemDataEntity {
        // Ties on the current key fall to the default key, then to SortExt.SortUniqueId as a final
        // tie-break. The default key is skipped when its type equals the current one, since it
        // would compare the same field again. With current Grade and default Name, equal grades
        // are ordered by name, then by unique id.
        SortExt.SortDelegate sortFuncCurrent = SortExt.GetSortDelegate(currentSort.type);
        SortExt.SortDelegate sortFuncDefault = currentSort.type == defaultSort.type? null: SortExt.GetSortDelegate(defaultSort.type);
        SortOrder orderCurrent = currentSort.order;
        SortOrder orderDefault = defaultSort.order;

        if (sortFuncDefault != null) {
           list.Sort(
                (a, b) => 
                {
                    int ret = sortFuncCurrent(a, b, orderCurrent);
                    if (ret == 0) {
                        ret = sortFuncDefault(a, b, orderDefault);
                        if (ret == 0) {
                            // SortUniqueId takes no order, so its direction stays fixed whatever
                            // order was chosen.
                            ret = SortExt.SortUniqueId(a, b);
                        }
                    }
                    return ret;
                }
            );
        } else {
            list.Sort(
                (a, b) => 
                {
                    int ret = sortFuncCurrent(a, b, orderCurrent);
                    if (ret == 0) {
                        ret = SortExt.SortUniqueId(a, b);
                    }
                    return ret;
                }
            );
        }
    }

    public static void ExecuteSort<T>(List<T> list, SortInfo currentSort, SortInfo defaultSort, SortInfo baseSort) where T : SortItemDataEntity {
        SortExt.SortDelegate sortFuncCurrent = SortExt.GetSortDelegate(currentSort.type);
        // Unlike the three-argument overload, this one looks up the default delegate even when its
        // type matches the current one.
        SortExt.SortDelegate sortFuncDefault = SortExt.GetSortDelegate(defaultSort.type);
        SortExt.SortDelegate sortFuncBase = baseSort != null ? SortExt.GetSortDelegate(baseSort.type) : null;
        SortOrder orderCurrent = currentSort.order;
        SortOrder orderDefault = defaultSort.order;
        SortOrder orderBase = baseSort != null ? baseSort.order : SortOrder.Descending;

        // The base key decides first and groups the list; the current and default keys order items
        // only within a group.
        if (baseSort != null) {
            list.Sort(
                (a, b) => 
                {
                    int ret = sortFuncBase(a, b, orderBase);
                    if (ret == 0) {
                        if (sortFuncDefault != null) {
                           ret = sortFuncCurrent(a, b, orderCurrent);
                            if (ret == 0) {
                                ret = sortFuncDefault(a, b, orderDefault);
                                if (ret == 0) {
                                   ret = SortExt.SortUniqueId(a, b);
                                }
                            }
                        } else {
                            ret = sortFuncCurrent(a, b, orderCurrent);
                            if (ret == 0) {
                                ret = SortExt.SortUniqueId(a, b);
                            }
                        }
                    }
                    return ret;
                }
            );
        } else {
            // Without a base key the result is the same as the three-argument sort.
            ExecuteSort(list, currentSort, defaultSort);
        }
    }

    /// <summary>
    /// Same chain as above, but the base is a caller-supplied Comparison&lt;T&gt; applied as is,
    /// with no SortOrder flipping.
    /// </summary>
    public static void ExecuteSort<T>(List<T> list, SortInfo currentSort, SortInfo defaultSort, Comparison<T> baseSort) where T : SortItemDataEntity
    {
        SortExt.SortDelegate sortFuncCurrent = SortExt.GetSortDelegate(currentSort.type);
        // As in the three-argument overload, the default key is dropped when its type matches the
        // current one.
        SortExt.SortDelegate sortFuncDefault = currentSort.type == defaultSort.type? null: SortExt.GetSortDelegate(defaultSort.type);
        SortOrder orderCurrent = currentSort.order;
        SortOrder orderDefault = defaultSort.order;

        if (baseSort != null) {
            list.Sort(
                (a, b) => 
                {
                    int ret = baseSort(a, b);
                    if (ret == 0) {
                        if (sortFuncDefault != null) {
                           ret = sortFuncCurrent(a, b, orderCurrent);
                            if (ret == 0) {
                                ret = sortFuncDefault(a, b, orderDefault);
                                if (ret == 0) {
                                   ret = SortExt.SortUniqueId(a, b);
                                }
                            }
                        } else {
                            ret = sortFuncCurrent(a, b, orderCurrent);
                            if (ret == 0) {
                                ret = SortExt.SortUniqueId(a, b);
                            }
                        }
                    }
                    return ret;
                }
            );
        } else {
            ExecuteSort(list, currentSort, defaultSort);
        }
    }

    /// <summary>
    /// Takes up to three explicit keys, each with its own order. A null second or third delegate is
    /// skipped, and the unique id settles any remaining ties.
    /// </summary>
    public static void ExecuteSort<T>(List<T> list, SortExt.SortDelegate sort1, SortOrder order1, SortExt.SortDelegate sort2 = null, SortOrder order2 = SortOrder.Descending, SortExt.SortDelegate sort3 = null, SortOrder order3 = SortOrder.Descending) where T : SortItemDataEntity {
        list.Sort(
            (a, b) => 
            {
                // Returns at the first key that differs, so later keys only break ties.
                int ret = sort1(a, b, order1);
                if (ret != 0) {
                    return ret;
                }

                if (sort2 != null) {
                    ret = sort2(a, b, order2);
                    if (ret != 0) {
                        return ret;
                    }
                }

                if (sort3 != null) {
                    ret = sort3(a, b, order3);
                    if (ret != 0) {
                        return ret;
                    }
                }

                return SortExt.SortUniqueId(a, b);
            }
        );
    }

    /// <summary>
    /// Shop items chain just the current and default keys with no unique-id tie-break, so items
    /// equal on both keep whatever order the unstable List.Sort leaves.
    /// </summary>
    public static void ExecuteShopSort<T>(List<T> list, SortInfo currentSort, SortInfo defaultSort) where T : ShopItemDataEntity {
        SortExt.ShopSortDelegate sortFuncCurrent = SortExt.GetShopSortDelegate(currentSort.type);
        SortExt.ShopSortDelegate sortFuncDefault = currentSort.type == defaultSort.type ? null : SortExt.GetShopSortDelegate(defaultSort.type);
        SortOrder orderCurrent = currentSort.order;
        SortOrder orderDefault = defaultSort.order;

        if(sortFuncDefault != null) {
            list.Sort(
                (a,b) => {
                    // The delegates take the base entity type, so each element is cast to it.
                    int ret = sortFuncCurrent((ShopItemDataEntity)a, (ShopItemDataEntity)b, orderCurrent);
                    if(ret == 0) {
                        ret = sortFuncDefault((ShopItemDataEntity)a, (ShopItemDataEntity)b, orderDefault);
                    }
                    return ret;
                }
            );
        } else {
            list.Sort(
                (a,b) => {
                    return sortFuncCurrent((ShopItemDataEntity)a, (ShopItemDataEntity)b, orderCurrent);
                }
            );
        }
    }

    /// <summary>
    /// Same two-key chain as the shop sort, applied to growth item data.
    /// </summary>
    public static void ExecuteCutieGrowthSort<T>(List<T> list,SortInfo currentSort,SortInfo defaultSort) where T : UserCutieGrowthItemData {
        SortExt.CutieGrowthSortDelegate sortFuncCurrent = SortExt.GetCutieGrowthSortDelegate(currentSort.type);
        SortExt.CutieGrowthSortDelegate sortFuncDefault = currentSort.type == defaultSort.type ? null : SortExt.GetCutieGrowthSortDelegate(defaultSort.type);
        SortOrder orderCurrent = currentSort.order;
        SortOrder orderDefault = defaultSort.order;

        if(sortFuncDefault != null) {
            list.Sort(
                (a,b) => {
                    int ret = sortFuncCurrent((UserCutieGrowthItemData)a, (UserCutieGrowthItemData)b, orderCurrent);
                    if(ret == 0) {
                        ret = sortFuncDefault((UserCutieGrowthItemData)a, (UserCutieGrowthItemData)b, orderDefault);
                    }
                    return ret;
                }
             );
        } else {
            list.Sort(
                (a,b) => {
                    return sortFuncCurrent((UserCutieGrowthItemData)a, (UserCutieGrowthItemData)b, orderCurrent);
                }
            );
        }
    }
}
