/*
 * Represents a shop listing for a bundle that has no single master item, so its name,
 * explanations, item type and category arrive in the JSON itself instead of being looked up. Both
 * master-data accessors return null and IsMultiItem returns true, which lets callers tell these
 * listings apart from master-backed ones. The listing id doubles as the item id and as the
 * fallback image number. Apart from unique id, name and price, every sort key is 0 or
 * DateTime.MinValue.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;
using Obtero.Common;

namespace Obtero.Models.Data
{
	/// <summary>
	/// Json Requestデータ定義
	/// </summary>
	[Serializable]
	public class ShopMultiItemLargeData: ShopItemCommonData, ShopItemDataEntity, SortItemDataEntity, SortOrderEntity
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ShopMultiItemLargeData() { }

		/// <summary>
		/// プロパティ定義
		/// </summary>
		[JsonProperty("name")]
		public string name;
		[JsonProperty("short_explanation")]
		public string shortExplanation;
		[JsonProperty("explanation")]
		public string explanation;
		[JsonProperty("item_type")]
		public ItemBase.ItemType itemType;
		[JsonProperty("category")]
		public ItemData.Category category;
		[Obsolete]
		[JsonProperty("has_image"), JsonConverter(typeof(BoolConverter))]
		public bool hasImage;
		
		/// <summary>
		/// データをマージする
		/// </summary>
		/// <param name="data"></param>
		public virtual void Merge(ShopItemCommonData data)
		{
			// Copies the ten shared listing fields from data; the bundle's own name, explanations,
			// item type and category are kept.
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
        /// <summary>
        /// 店舗アイテムのアイテムIdはShopItemと同じにしておく
        /// </summary>
        /// <returns></returns>
        public int GetShopItemId()
        {
            return id;
        }

        /// <summary>
        /// There is no separate item id, so this returns the listing id, the same value
        /// GetShopItemId gives.
        /// </summary>
        public int GetId()
        {
            return id;
        }

        public ItemBase.ItemType GetItemType()
        {
            return itemType;
        }

        public ItemData.Category GetCategory()
        {
            return category;
        }

        public string GetName()
        {
            return name;
        }

        public bool IsMultiItem()
        {
            return true;
        }

        public int GetAmount()
        {
            return amount;
        }

        public string GetShortExplanation()
        {
            return shortExplanation;
        }
        public string GetExplanation()
        {
            return explanation;
        }

        /// <summary>
        /// Returns null because no master entry exists, so code that reads fields from the result
        /// has to check IsMultiItem or null first.
        /// </summary>
        public ItemBase GetItemMasterData()
        {
            return null;
        }

        public ItemData GetItem()
        {
            return null;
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
            return IsGold() ? gold + 10000000 : coin;
        }

        /// <summary>
        /// Returns 0 rather than amount, so all bundles tie on the amount sort key even though
        /// GetAmount reports the real amount.
        /// </summary>
        public int GetSortAmount()
        {
            return 0;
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
            // DateTime.MinValue places bundles at the earliest end of any date sort.
            return DateTime.MinValue;
        }

        public int GetImageNumber()
        {
            // Uses imageNumber only when it is present and positive, otherwise the listing id. For
            // example, imageNumber 7 gives 7, while null or 0 with id 42 gives 42.
            if (imageNumber.HasValue && 0 < imageNumber.Value) return imageNumber.Value;
            return GetId();
        }

        #endregion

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
    }
}
