/*
 * Wraps a shop listing whose goods are a cutie cure item, adding that item's id to the shared
 * listing fields of ShopItemCommonData. Name, explanations and expiry come from the master entry
 * that MasterDataManager returns for cutieCureItemId. Price, amount and the shop id come from the
 * listing itself. For sorting, the listing reports the shop id, name, price, amount and master
 * expiry, and answers 0 for every stat, skill, grade, personality and weather key.
 */
using Obtero.Common;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
    /// <summary>
    /// Json Requestデータ定義
    /// </summary>
    [Serializable]
    public class ShopCutieCureItemLargeData : ShopItemCommonData, ShopItemDataEntity, SortItemDataEntity, SortOrderEntity
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ShopCutieCureItemLargeData() { }

        /// <summary>
        /// プロパティ定義
        /// </summary>
        [JsonProperty("cutie_cure_item_id")]
        public int cutieCureItemId;

        /// <summary>
        /// データをマージする
        /// </summary>
        /// <param name="data"></param>
        public virtual void Merge(ShopItemCommonData data)
        {
            // Copies the ten shared listing fields from data as they are, including nullable
            // sortOrder, imageNumber and shopPickupId. cutieCureItemId is left untouched, so it
            // must already be set.
            id = data.id;
            sortOrder = data.sortOrder;
            startAt = data.startAt;
            endAt = data.endAt;
            coin = data.coin;
            gold = data.gold;
            amount = data.amount;
            imageNumber = data.imageNumber;
            type = data.type;
            shopPickupId = data.shopPickupId;
        }

        #region ShopItemDataEntity
        public int GetShopItemId()
        {
            return id;
        }

        /// <summary>
        /// Returns the cure item id, not the listing id that GetShopItemId gives; the two come from
        /// different JSON keys.
        /// </summary>
        public int GetId()
        {
            return cutieCureItemId;
        }

        public ItemBase.ItemType GetItemType()
        {
            return ItemBase.ItemType.CutieCure;
        }

        public ItemData.Category GetCategory()
        {
            // Logs an error on every call. The returned int.MaxValue cast is a sentinel, not a
            // category read from data.
            UnityEngine.Debug.LogError("This method returns int.MaxValue because CutieCureItemData is not override ItemData.");
            return (ItemData.Category)int.MaxValue;
        }

        public string GetName()
        {
            // A missing master entry yields an empty string here rather than an exception.
            var item = GetItemMasterData();
            if (item != null)
            {
                return item.name;
            }
            return string.Empty;
        }

        public bool IsMultiItem()
        {
            return false;
        }

        public int GetAmount()
        {
            return amount;
        }

        public string GetShortExplanation()
        {
            // Unlike GetName, this reads the master entry without a null check, so cutieCureItemId
            // must resolve in MasterDataManager. GetExplanation and GetSortDate have the same
            // requirement.
            return GetItemMasterData().shortExplanation;
        }
        public string GetExplanation()
        {
            return GetItemMasterData().explanation;
        }

        public ItemBase GetItemMasterData()
        {
            return MasterDataManager.GetCutieCureItemData(cutieCureItemId);
        }

        #endregion

        #region SortItemDataEntity
        public long GetSortUniqueId()
        {
            return id;
        }

        public string GetSortName()
        {
            return GetName();
        }

        public int GetSortPrice()
        {
            // Gold-priced listings get 10,000,000 added, so they sort after coin prices below
            // that. For example, gold 300 with coin 0 gives 10,000,300, while coin 500 gives 500.
            // IsGold decides which branch applies.
            return IsGold() ? gold + 10000000 : coin;
        }

        public int GetSortAmount()
        {
            return GetAmount();
        }

        public int GetSortPower()
        {
            return 0;
        }

        public int GetSortMeet()
        {
            return 0;
        }

        public int GetSortRun()
        {
            return 0;
        }

        public int GetSortFielding()
        {
            return 0;
        }

        public int GetSortVelocity()
        {
            return 0;
        }

        public int GetSortControl()
        {
            return 0;
        }

        public int GetSortBreakingBall()
        {
            return 0;
        }

        public int GetSortGrade()
        {
            return 0;
        }

        public int GetSortExperiencePoint()
        {
            return 0;
        }

        public int GetSortSkillNormal()
        {
            return 0;
        }

        public int GetSortSkillActive()
        {
            return 0;
        }

        public DateTime GetSortDate()
        {
            return GetItemMasterData().expiredAt;
        }

        public int GetSortSkillLevel()
        {
            return 0;
        }

        public int GetSortPersonality()
        {
            return 0;
        }

        public int GetSortWeather()
        {
            return 0;
        }
        #endregion

    }
}
