/*
 * Turns a sort type picked by the user into a comparison function for each kind of list: general
 * sortable items, shop items, and the cutie growth, cure and utility items. Each getter switches
 * on SortType and returns a method group, and the delegate type it returns picks the overload, so
 * one name such as SortName or SortPrice resolves to the version for that entity type. Comparers
 * take a SortOrder and pass it to SortUtil, which does the actual compare. The helpers at the top
 * give the default order for a type, its reverse, and a sprite name part for an order.
 */
using Obtero.Models.Data;
using Obtero.Logic;
using static Obtero.Const;
using System.Runtime.CompilerServices;

namespace Obtero
{
    public static class SortExt
    {
        /// <summary>
        /// Signature shared by the general comparers; they pass the order argument through, so one
        /// function serves both directions.
        /// </summary>
        public delegate int SortDelegate(Obtero.SortItemDataEntity a, Obtero.SortItemDataEntity b, Const.SortOrder order);
        public delegate int ShopSortDelegate(ShopItemDataEntity a, ShopItemDataEntity b, Const.SortOrder order);
        public delegate int CutieGrowthSortDelegate(UserCutieGrowthItemData a, UserCutieGrowthItemData b, Const.SortOrder order);
        public delegate int CutieCureSortDelegate(UserCutieCureItemData a, UserCutieCureItemData b, Const.SortOrder order);
        public delegate int CutieUtilitySortDelegate(UserCutieUtilityItemData a, UserCutieUtilityItemData b, Const.SortOrder order);

        /// <summary>
        /// Returns "up" for ascending and "down" for descending; any other value yields null, so
        /// callers get no name for it.
        /// </summary>
        public static string GetSortOrderSpritePartName(this Const.SortOrder self)
        {
            switch (self)
            {
                case Const.SortOrder.Ascending: return "up";
                case Const.SortOrder.Descending: return "down";
            }
            return null;
        }

        /// <summary>
        /// Swaps ascending and descending; any other value falls back to Descending instead of
        /// throwing.
        /// </summary>
        public static Const.SortOrder GetReverseOrder(this Const.SortOrder self)
        {
            switch (self)
            {
                case Const.SortOrder.Ascending: return Const.SortOrder.Descending;
                case Const.SortOrder.Descending: return Const.SortOrder.Ascending;
            }
            return Const.SortOrder.Descending;
        }

        /// <summary>
        /// Only Name starts ascending; every other sort type, including ones with no case here,
        /// starts descending.
        /// </summary>
        public static Const.SortOrder GetDefault(this Const.SortType self)
        {
            switch (self)
            {
                case SortType.Name:
                    return Const.SortOrder.Ascending;
                default:
                    break;
            }
            return Const.SortOrder.Descending;
        }

        /// <summary>
        /// Types with no case here, such as Kind, which only the shop getter handles, fall to
        /// SortDummy, and every pair then compares equal.
        /// </summary>
        public static SortDelegate GetSortDelegate(this Const.SortType self)
        {
            switch (self)
            {
                case SortType.Price:
                    // Each case converts a method group to SortDelegate, which binds the
                    // SortItemDataEntity overload of that name.
                    return SortPrice;
                case SortType.Name:
                    return SortName;
                case SortType.Power:
                    return SortPower;
                case SortType.Meet:
                    return SortMeet;
                case SortType.Run:
                    return SortRun;
                case SortType.Fielding:
                    return SortFielding;
                case SortType.Velocity:
                    return SortVelocity;
                case SortType.Control:
                    return SortControl;
                case SortType.BreakingBall:
                    return SortBreakingBall;
                case SortType.Amount:
                    return SortAmount;
                case SortType.Grade:
                    return SortGrade;
                case SortType.GetDate:
                    return SortDate;
                case SortType.ExperiencePoint:
                    return SortExperiencePoint;
                case SortType.SkillNormal:
                    return SortSkillNormal;
                case SortType.SkillActive:
                    return SortSkillActive;
                case SortType.Personality:
                    return SortPersonality;
                case SortType.SkillLevel:
                    return SortSkillLevel;
                case SortType.Weather:
                    return SortWeather;
                default:
                    return SortDummy;
            }
        }

        /// <summary>
        /// Compares the unique ids as longs, always ascending whatever order the list uses, so this
        /// result never flips when the user reverses a sort.
        /// </summary>
        public static int SortUniqueId(Obtero.SortItemDataEntity a, Obtero.SortItemDataEntity b)
        {
            return SortUtil.CompareLong(a.GetSortUniqueId(), b.GetSortUniqueId(), Const.SortOrder.Ascending);
        }

        // データエンティティの具象が違うので応対する型に合わせて関数化させる。
        private static int SortPrice(Obtero.SortItemDataEntity a, Obtero.SortItemDataEntity b, Const.SortOrder order)
        {
            // Like the comparers below, it reads one value through a SortItemDataEntity accessor
            // and lets SortUtil apply the order, so a new sort type needs an accessor, a comparer
            // and a case in GetSortDelegate.
            return SortUtil.CompareInt(a.GetSortPrice(), b.GetSortPrice(), order);
        }

        private static int SortName(Obtero.SortItemDataEntity a, Obtero.SortItemDataEntity b, Const.SortOrder order)
        {
            // Names go through CompareString, so their order follows SortUtil's string comparison
            // rather than a numeric key.
            return SortUtil.CompareString(a.GetSortName(), b.GetSortName(), order);
        }

        private static int SortPower(Obtero.SortItemDataEntity a, Obtero.SortItemDataEntity b, Const.SortOrder order)
        {
            return SortUtil.CompareInt(a.GetSortPower(), b.GetSortPower(), order);
        }

        private static int SortMeet(Obtero.SortItemDataEntity a, Obtero.SortItemDataEntity b, Const.SortOrder order)
        {
            return SortUtil.CompareInt(a.GetSortMeet(), b.GetSortMeet(), order);
        }

        private static int SortRun(Obtero.SortItemDataEntity a, Obtero.SortItemDataEntity b, Const.SortOrder order)
        {
            return SortUtil.CompareInt(a.GetSortRun(), b.GetSortRun(), order);
        }

        private static int SortFielding(Obtero.SortItemDataEntity a, Obtero.SortItemDataEntity b, Const.SortOrder order)
        {
            return SortUtil.CompareInt(a.GetSortFielding(), b.GetSortFielding(), order);
        }

        private static int SortVelocity(Obtero.SortItemDataEntity a, Obtero.SortItemDataEntity b, Const.SortOrder order)
        {
            return SortUtil.CompareInt(a.GetSortVelocity(), b.GetSortVelocity(), order);
        }

        private static int SortControl(Obtero.SortItemDataEntity a, Obtero.SortItemDataEntity b, Const.SortOrder order)
        {
            return SortUtil.CompareInt(a.GetSortControl(), b.GetSortControl(), order);
        }

        private static int SortBreakingBall(Obtero.SortItemDataEntity a, Obtero.SortItemDataEntity b, Const.SortOrder order)
        {
            return SortUtil.CompareInt(a.GetSortBreakingBall(), b.GetSortBreakingBall(), order);
        }

        private static int SortAmount(Obtero.SortItemDataEntity a, Obtero.SortItemDataEntity b, Const.SortOrder order)
        {
            return SortUtil.CompareInt(a.GetSortAmount(), b.GetSortAmount(), order);
        }

        private static int SortGrade(Obtero.SortItemDataEntity a, Obtero.SortItemDataEntity b, Const.SortOrder order)
        {
            return SortUtil.CompareInt(a.GetSortGrade(), b.GetSortGrade(), order);
        }

        private static int SortDate(Obtero.SortItemDataEntity a, Obtero.SortItemDataEntity b, Const.SortOrder order)
        {
            // Uses CompareDate for the GetSortDate values; apart from SortUniqueId's CompareLong,
            // it is the only general comparer that uses neither CompareInt nor CompareString.
            return SortUtil.CompareDate(a.GetSortDate(), b.GetSortDate(), order);
        }

        private static int SortExperiencePoint(Obtero.SortItemDataEntity a, Obtero.SortItemDataEntity b, Const.SortOrder order)
        {
            return SortUtil.CompareInt(a.GetSortExperiencePoint(), b.GetSortExperiencePoint(), order);
        }

        private static int SortSkillNormal(Obtero.SortItemDataEntity a, Obtero.SortItemDataEntity b, Const.SortOrder order)
        {
            return SortUtil.CompareInt(a.GetSortSkillNormal(), b.GetSortSkillNormal(), order);
        }

        private static int SortSkillActive(Obtero.SortItemDataEntity a, Obtero.SortItemDataEntity b, Const.SortOrder order)
        {
            return SortUtil.CompareInt(a.GetSortSkillActive(), b.GetSortSkillActive(), order);
        }

        /// <summary>
        /// GetSortDelegate does not return this. It ranks fielders by the sum of power, meet, run
        /// and fielding; for example 50+40+30+20 = 140 is compared against 45+45+25+20 = 135.
        /// </summary>
        public static int SortFielderTotal(Obtero.SortItemDataEntity a, Obtero.SortItemDataEntity b, Const.SortOrder order)
        {
            int totalA = a.GetSortPower() + a.GetSortMeet() + a.GetSortRun() + a.GetSortFielding();
            int totalB = b.GetSortPower() + b.GetSortMeet() + b.GetSortRun() + b.GetSortFielding();
            return SortUtil.CompareInt(totalA, totalB, order);
        }

        /// <summary>
        /// Sums velocity, control, breaking ball and fielding, so fielding counts toward both this
        /// total and the fielder total.
        /// </summary>
        public static int SortPitcherTotal(Obtero.SortItemDataEntity a, Obtero.SortItemDataEntity b, Const.SortOrder order)
        {
            int totalA = a.GetSortVelocity() + a.GetSortControl() + a.GetSortBreakingBall() + a.GetSortFielding();
            int totalB = b.GetSortVelocity() + b.GetSortControl() + b.GetSortBreakingBall() + b.GetSortFielding();
            return SortUtil.CompareInt(totalA, totalB, order);
        }

        public static int SortSkillLevel(Obtero.SortItemDataEntity a, Obtero.SortItemDataEntity b, Const.SortOrder order)
        {
            return SortUtil.CompareInt(a.GetSortSkillLevel(), b.GetSortSkillLevel(), order);
        }

        public static int SortPersonality(Obtero.SortItemDataEntity a, Obtero.SortItemDataEntity b, Const.SortOrder order)
        {
            return SortUtil.CompareInt(a.GetSortPersonality(), b.GetSortPersonality(), order);
        }

        /// <summary>
        /// In ascending sorts an item with weather 0 is compared as this value, so it ranks after
        /// any weather value below it.
        /// </summary>
        private static readonly int ascWeatherBottom = 99;
        private static int SortWeather(Obtero.SortItemDataEntity a, Obtero.SortItemDataEntity b, Const.SortOrder order)
        {
            int weatherA, weatherB;
            weatherA = a.GetSortWeather();
            weatherB = b.GetSortWeather();
            // Only an ascending sort remaps 0. For example, weathers 0, 2, 1 compare as 99, 2, 1
            // and sort as 1, 2, then the item with 0. A descending sort compares the raw 0.
            if (order == Const.SortOrder.Ascending) {
                const int WEATHER_NOTHING = 0;
                weatherA = weatherA == WEATHER_NOTHING ? ascWeatherBottom : weatherA;
                weatherB = weatherB == WEATHER_NOTHING ? ascWeatherBottom : weatherB;
            }
            return SortUtil.CompareInt(weatherA, weatherB, order);
        }

        /// <summary>
        /// Returns 0 for every pair, so all items compare equal and List.Sort decides their
        /// relative order.
        /// </summary>
        private static int SortDummy(Obtero.SortItemDataEntity a, Obtero.SortItemDataEntity b, Const.SortOrder order)
        {
            return 0;
        }

        //----- ショップ関係
        public static ShopSortDelegate GetShopSortDelegate(this Const.SortType self)
        {
            switch (self)
            {
                // Price and the dummy resolve to the ShopItemDataEntity overloads because the
                // return type is ShopSortDelegate; Kind sorts by the item's GetSortOrder value.
                case SortType.Price:
                    return SortPrice;
                case SortType.Kind:
                    return SortKind;
                default:
                    return SortDummy;
            }
        }
        private static int SortPrice(ShopItemDataEntity a, ShopItemDataEntity b, Const.SortOrder order)
        {
            return SortUtil.CompareInt(a.GetSortPrice(), b.GetSortPrice(), order);
        }

        private static int SortKind(ShopItemDataEntity a, ShopItemDataEntity b, Const.SortOrder order)
        {
            return SortUtil.CompareInt(a.GetSortOrder(), b.GetSortOrder(), order);
        }

        private static int SortDummy(ShopItemDataEntity a, ShopItemDataEntity b, Const.SortOrder order)
        {
            return 0;
        }


        //----- 育成
        public static CutieGrowthSortDelegate GetCutieGrowthSortDelegate(this Const.SortType self)
        {
            switch (self)
            {
                // Types with no case here default to name order, whereas the general getter falls
                // back to the comparer that returns 0.
                case SortType.Name:
                    return SortName;
                case SortType.Amount:
                    return SortAmount;
                case SortType.Vitality:
                    return SortVitality;
                case SortType.Intelligence:
                    return SortIntelligence;
                case SortType.Charm:
                    return SortCharm;
                case SortType.Love:
                    return SortLove;
                case SortType.WaitTime:
                    return SortWaitTime;
                default:
                    return SortName;
            }
        }


        private static int SortName(UserCutieGrowthItemData a, UserCutieGrowthItemData b, Const.SortOrder order)
        {
            // A null master compares as an empty name instead of throwing.
            return SortUtil.CompareString(a.master != null ? a.master.name : string.Empty, b.master != null ? b.master.name : string.Empty, order);
        }

        private static int SortAmount(UserCutieGrowthItemData a, UserCutieGrowthItemData b, Const.SortOrder order)
        {
            // Growth items compare by how many the user holds, read directly from havingAmount.
            return SortUtil.CompareInt(a.havingAmount, b.havingAmount, order);
        }

        /// <summary>
        /// An item whose master has a nonzero effect for the ability ranks before one whose effect
        /// is 0. The effect sizes are compared in the chosen order only when both are nonzero. For
        /// example, 3 and 5 go through CompareInt, while 3 and 0 give -1 in either direction. If
        /// either master is null, or both effects are 0, the pair compares equal.
        /// </summary>
        private static int SortAbility(Const.CutieAbilityType abilityType, UserCutieGrowthItemData a, UserCutieGrowthItemData b,Const.SortOrder order)
        {
            if (a.master != null && b.master != null)
            {
                // 属性が1上昇以上かつ1上昇以上
                if (a.master.GetEffect(abilityType) != 0 && b.master.GetEffect(abilityType) != 0)
                {
                    return SortUtil.CompareInt(a.master.GetEffect(abilityType), b.master.GetEffect(abilityType), order);
                }
                // 属性が1上昇以上かつ0
                else if (a.master.GetEffect(abilityType) != 0)
                {
                    // This return ignores order, so an item with an effect stays ahead of one
                    // without, even after the user reverses the sort.
                    return -1;
                }
                // 属性が0かつ1上昇以上
                if (b.master.GetEffect(abilityType) != 0)
                {
                    return 1;
                }
            }
            // 両方属性が0の場合は0を返却。
            return 0;
        }

        private static int SortVitality(UserCutieGrowthItemData a, UserCutieGrowthItemData b, Const.SortOrder order)
        {
            return SortAbility(CutieAbilityType.Vitality, a, b, order);
        }

        private static int SortIntelligence(UserCutieGrowthItemData a, UserCutieGrowthItemData b, Const.SortOrder order)
        {
            return SortAbility(CutieAbilityType.Intelligence, a, b, order);
        }

        private static int SortCharm(UserCutieGrowthItemData a, UserCutieGrowthItemData b, Const.SortOrder order)
        {
            return SortAbility(CutieAbilityType.Charm, a, b, order);
        }

        private static int SortLove(UserCutieGrowthItemData a, UserCutieGrowthItemData b, Const.SortOrder order)
        {
            return SortAbility(CutieAbilityType.Love, a, b, order);
        }

        private static int SortWaitTime(UserCutieGrowthItemData a, UserCutieGrowthItemData b, Const.SortOrder order)
        {
            // A missing master counts as a wait of 0 seconds.
            return SortUtil.CompareInt(a.master != null ? a.master.waitSeconds : 0, b.master != null ? b.master.waitSeconds : 0, order);
        }
        

        //----- 治療
        public static CutieCureSortDelegate GetCutieCureSortDelegate(this Const.SortType self)
        {
            // Cure items offer only name and amount, and any other type falls back to name, as in
            // the growth getter.
            switch (self)
            {
                case SortType.Name:
                    return SortName;
                case SortType.Amount:
                    return SortAmount;
                default:
                    return SortName;
            }
        }
        
        private static int SortName(UserCutieCureItemData a, UserCutieCureItemData b,Const.SortOrder order)
        {
            // When the master is missing, an empty string is compared as the name, the same as in
            // the growth and utility name comparers.
            return SortUtil.CompareString(a.master != null ? a.master.name : string.Empty, b.master != null ? b.master.name : string.Empty, order);
        }
        private static int SortAmount(UserCutieCureItemData a, UserCutieCureItemData b,Const.SortOrder order)
        {
            return SortUtil.CompareInt(a.havingAmount, b.havingAmount, order);
        }


        //----- ユーティリティ
        public static CutieUtilitySortDelegate GetCutieUtilitySortDelegate(this Const.SortType self)
        {
            // Utility items offer the same two sorts as cure items, name and amount, and default
            // to name.
            switch (self)
            {
                case SortType.Name:
                    return SortName;
                case SortType.Amount:
                    return SortAmount;
                default:
                    return SortName;
            }
        }
        private static int SortName(UserCutieUtilityItemData a, UserCutieUtilityItemData b, Const.SortOrder order)
        {
            return SortUtil.CompareString(a.master != null ? a.master.name : string.Empty, b.master != null ? b.master.name : string.Empty, order);
        }

        private static int SortAmount(UserCutieUtilityItemData a, UserCutieUtilityItemData b, Const.SortOrder order)
        {
            // Compares the held count in havingAmount without reading the master, so it works even
            // when the master is null.
            return SortUtil.CompareInt(a.havingAmount, b.havingAmount, order);
        }
    }
}
