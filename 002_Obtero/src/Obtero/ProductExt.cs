/*
 * Extension methods that turn a ProductEntity into master-data records and localized display text.
 * Each typed getter checks productType and, on a match, looks up MasterDataManager using
 * productNumber as the key; otherwise it returns null. GetItemBase dispatches to those getters.
 * GetProductName and SetProductNameAndNum apply the same per-type naming rules: the first folds a
 * count into one string, and the second returns name and count separately. When a master lookup
 * yields null, the localized "product_empty_name" text stands in for the name.
 */
using Obtero.Models.Data;
using Obtero.Common;

namespace Obtero
{
    public static class ProductExt
    {
        /// <summary>
        /// Only the six listed types are routed, so an Avatar or Cutie product returns null here
        /// even though GetAvatar and GetCutieData exist; any other type also gives null.
        /// </summary>
        public static ItemBase GetItemBase(this ProductEntity product)
        {
            switch (product.productType)
            {
                case Const.ProductType.Item:
                    return product.GetItem();
                case Const.ProductType.GameItem:
                    return product.GetGameItem();
                case Const.ProductType.CutieGrowth:
                    return product.GetCutieGrowthItem();
                case Const.ProductType.CutieCure:
                    return product.GetCutieCureItem();
                case Const.ProductType.CutieUtility:
                    return product.GetCutieUtilityItem();
                case Const.ProductType.Skillbook:
                    return product.GetSkillBookItem();
                default:
                    return null;
            }
        }

        /// <summary>
        /// The type guard lets any typed getter be called on any product: a mismatched type returns
        /// null instead of looking up the same number in an unrelated master table.
        /// </summary>
        public static ItemData GetItem(this ProductEntity product)
        {
            if (product.productType == Const.ProductType.Item)
            {
                return MasterDataManager.GetItem(product.productNumber);
            }
            return null;
        }

        public static GameItemData GetGameItem(this ProductEntity product)
        {
            if (product.productType == Const.ProductType.GameItem)
            {
                return MasterDataManager.GetGameItem(product.productNumber);
            }
            return null;
        }

        public static AvatarData GetAvatar(this ProductEntity product)
        {
            if (product.productType == Const.ProductType.Avatar)
            {
                return MasterDataManager.GetAvatar(product.productNumber);
            }
            return null;
        }

        public static CutieGrowthItemData GetCutieGrowthItem(this ProductEntity product)
        {
            if (product.productType == Const.ProductType.CutieGrowth)
            {
                return MasterDataManager.GetCutieGrowthItemData(product.productNumber);
            }
            return null;
        }

        public static CutieCureItemData GetCutieCureItem(this ProductEntity product)
        {
            if (product.productType == Const.ProductType.CutieCure)
            {
                return MasterDataManager.GetCutieCureItemData(product.productNumber);
            }
            return null;
        }

        public static CutieUtilityItemData GetCutieUtilityItem(this ProductEntity product)
        {
            if (product.productType == Const.ProductType.CutieUtility)
            {
                return MasterDataManager.GetCutieUtilityItemData(product.productNumber);
            }
            return null;
        }

        public static SkillBookData GetSkillBookItem(this ProductEntity product)
        {
            if (product.productType == Const.ProductType.Skillbook)
            {
                return MasterDataManager.GetSkillBookData(product.productNumber);
            }
            return null;
        }

        /// <summary>
        /// Cutie records are reachable only through this getter, since GetItemBase has no Cutie
        /// case.
        /// </summary>
        public static CutieData GetCutieData(this ProductEntity product)
        {
            if (product.productType == Const.ProductType.Cutie)
            {
                return MasterDataManager.GetCutie(product.productNumber);
            }
            return null;
        }

        /// <summary>
        /// Reuses SetProductNameAndNum and drops the count. For example, a Medal product with
        /// productNumber 5 yields just the localized "medal" text rather than the "medal_with_num"
        /// string GetProductName builds.
        /// </summary>
        public static string GetProductNameWithOutAmount(this ProductEntity product)
        {
            string name = string.Empty;
            // The starting values are placeholders; SetProductNameAndNum assigns both out
            // parameters on every path.
            int unusedCount = 1;
            product.SetProductNameAndNum(out name, out unusedCount);

            return name;
        }

        /// <summary>
        /// For Coin, Gold, GachaPoint, GachaVoucher and Medal, productNumber is the quantity
        /// formatted into a template, not a master-data key; the other types use it to look up a
        /// record.
        /// </summary>
        public static string GetProductName(this ProductEntity product)
        {
            switch (product.productType)
            {
                case Const.ProductType.Coin:
                    return string.Format(Localization.instance.Get("price_coin"), product.productNumber);
                case Const.ProductType.Item:
                case Const.ProductType.GameItem:
                    ItemBase item = product.GetItemBase();
                    // The count is shown only above one: amount 3 gives the "num_item_with_name"
                    // template filled with the name and 3, while amount 0 or 1 gives the bare
                    // name.
                    if (product.amount > 1)
                    {
                        return string.Format(Localization.instance.Get("num_item_with_name"), item != null ? item.name : GetEmptyName(), product.amount);
                    }
                    return item != null ? item.name : GetEmptyName();
                case Const.ProductType.Gold:
                    return string.Format(Localization.instance.Get("price_gold"), product.productNumber);
                case Const.ProductType.GachaPoint:
                    return string.Format(Localization.instance.Get("price_gacha_point"), product.productNumber);
                case Const.ProductType.GachaVoucher:
                    return string.Format(Localization.instance.Get("price_gacha_voucher"), product.productNumber);
                case Const.ProductType.Medal:
                    return string.Format(Localization.instance.Get("medal_with_num"), product.productNumber);
                case Const.ProductType.Avatar:
                    AvatarData avatar = product.GetAvatar();
                    return avatar != null ? avatar.name : GetEmptyName();
                case Const.ProductType.CutieGrowth:
                case Const.ProductType.CutieCure:
                case Const.ProductType.CutieUtility:
                // These four types take name and count from SetProductNameAndNum, where the count
                // is product.amount as is. Only a count above 1 is wrapped in the template, so
                // amount 0 shows the bare name.
                case Const.ProductType.Skillbook:
                    {
                        string name = string.Empty;
                        int itemCount = 1;
                        product.SetProductNameAndNum(out name, out itemCount);
                        if (itemCount > 1)
                        {
                            return string.Format(Localization.instance.Get("num_item_with_name"), name, itemCount);
                        }
                        return name;
                    }
                // Unlike SetProductNameAndNum, which reports product.amount for Cutie, this shows
                // only the name with no count.
                case Const.ProductType.Cutie:
                    CutieData data = product.GetCutieData();
                    return data != null ? data.name : GetEmptyName();
                // Unknown maps to the placeholder name, whereas any type not listed falls through
                // to an empty string.
                case Const.ProductType.Unknown:
                    return GetEmptyName();
                default:
                    break;
            }

            return string.Empty;
        }

        /// <summary>
        /// num starts at 1, and only some cases replace it. Item and GameItem take amount only when
        /// it exceeds 1, so amount 0 still reports 1. The Cutie item types, Skillbook and Cutie
        /// copy amount unchanged, 0 included. Coin, Gold, gacha, Avatar, Unknown and unlisted types
        /// keep 1.
        /// </summary>
        public static void SetProductNameAndNum(this ProductEntity product, out string name, out int num)
        {
            num = 1;
            switch (product.productType)
            {
                case Const.ProductType.Coin:
                    name = string.Format(Localization.instance.Get("price_coin"), product.productNumber);
                    break;
                case Const.ProductType.Item:
                case Const.ProductType.GameItem:
                    ItemBase item = product.GetItemBase();
                    name = item != null ? item.name : GetEmptyName();

                    if (product.amount > 1)
                    {
                        num = product.amount;
                    }
                    break;
                case Const.ProductType.Gold:
                    name = string.Format(Localization.instance.Get("price_gold"), product.productNumber);
                    break;
                case Const.ProductType.GachaPoint:
                    name = string.Format(Localization.instance.Get("price_gacha_point"), product.productNumber);
                    break;
                case Const.ProductType.GachaVoucher:
                    name = string.Format(Localization.instance.Get("price_gacha_voucher"), product.productNumber);
                    break;
                // Medal splits differently from the other currencies: the name is the plain
                // "medal" text and productNumber becomes the count, so productNumber 5 gives
                // ("medal", 5).
                case Const.ProductType.Medal:
                    name = Localization.instance.Get("medal");
                    num = product.productNumber;
                    break;
                case Const.ProductType.Avatar:
                    AvatarData avatar = product.GetAvatar();
                    name = avatar != null ? avatar.name : GetEmptyName();
                    break;
                case Const.ProductType.CutieGrowth:
                    CutieGrowthItemData growthItem = product.GetCutieGrowthItem();
                    name = growthItem != null ? growthItem.name : GetEmptyName();
                    num = product.amount;
                    break;
                case Const.ProductType.CutieCure:
                    CutieCureItemData cureItem = product.GetCutieCureItem();
                    name = cureItem != null ? cureItem.name : GetEmptyName();
                    num = product.amount;
                    break;
                case Const.ProductType.CutieUtility:
                    CutieUtilityItemData utilItem = product.GetCutieUtilityItem();
                    name = utilItem != null ? utilItem.name : GetEmptyName();
                    num = product.amount;
                    break;
                case Const.ProductType.Skillbook:
                    SkillBookData skillbook = product.GetSkillBookItem();
                    name = skillbook != null ? skillbook.name : GetEmptyName();
                    num = product.amount;
                    break;
                case Const.ProductType.Cutie:
                    CutieData data = product.GetCutieData();
                    name = data != null ? data.name : GetEmptyName();
                    num = product.amount;
                    break;
                case Const.ProductType.Unknown:
                    name = GetEmptyName();
                    break;
                // Unlisted types get an empty name, not the placeholder, with the count left at 1.
                default:
                    name = string.Empty;
                    break;
            }
        }

        /// <summary>
        /// Placeholder used whenever a master lookup returns null or the type is Unknown.
        /// </summary>
        private static string GetEmptyName()
        {
            return Localization.instance.Get("product_empty_name");
        }

    }
}
