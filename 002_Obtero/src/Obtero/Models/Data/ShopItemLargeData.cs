/*
 * Represents a shop listing for a regular master item, identified by itemId on top of the shared
 * listing fields. Item type, category, name and explanations are read from the ItemData that
 * MasterDataManager.GetItem returns for itemId. Most sort keys are forwarded to that same ItemData
 * through its SortItemDataEntity implementation. Only unique id and price are computed from the
 * listing itself, and skill level, personality and weather always sort as 0.
 */
using Obtero.Common;
using System;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	/// <summary>
	/// Json Requestデータ定義
	/// </summary>
	[Serializable]
	public class ShopItemLargeData: ShopItemCommonData, ShopItemDataEntity, SortItemDataEntity, SortOrderEntity
    {
		/// <summary>
		/// アイテムのタイプ
		/// </summary>
		public enum Type
		{
			/// <summary>
			/// IsEvent in ShopItemCommonData tests for Event; the JSON type integer maps onto these
			/// members by value.
			/// </summary>
			Normal = 1,
			Event = 2,
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ShopItemLargeData() { }

		/// <summary>
		/// プロパティ定義
		/// </summary>
		[JsonProperty("item_id")]
		public int itemId;
		[Obsolete]
		[JsonProperty("game_item_id")]
		public int? gameItemId;
		[Obsolete]
		[JsonProperty("has_image"), JsonConverter(typeof(BoolConverter))]
		public bool hasImage;
		
		/// <summary>
		/// データをマージする
		/// </summary>
		/// <param name="data"></param>
		public virtual void Merge(ShopItemCommonData data)
		{
			// Copies the ten shared listing fields from data; itemId, gameItemId and hasImage keep
			// their current values.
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
        /// Returns the master item id that keys every lookup below, whereas GetShopItemId returns
        /// the listing id.
        /// </summary>
        public int GetId()
        {
            return itemId;
        }

        public ItemBase.ItemType GetItemType()
        {
            // Reads the master entry without a null check, so itemId must resolve in
            // MasterDataManager. The same holds for GetCategory, both explanations and every sort
            // key forwarded through GetSortItemData; only GetName falls back to an empty string.
            return GetItemMasterData().type;
        }

        public ItemData.Category GetCategory()
        {
            return GetItem().category;
        }

        public string GetName()
        {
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
            return GetItemMasterData().shortExplanation;
        }
        public string GetExplanation()
        {
            return GetItemMasterData().explanation;
        }

        public ItemBase GetItemMasterData()
        {
            return GetItem();
        }

        /// <summary>
        /// Each call asks MasterDataManager again and nothing is cached, so calling GetSortName and
        /// then GetSortPower makes two separate lookups.
        /// </summary>
        public ItemData GetItem()
        {
            return MasterDataManager.GetItem(itemId);
        }

        #endregion

        #region SortItemDataEntity
        /// <summary>
        /// Returns the ItemData itself typed as SortItemDataEntity, so the forwarding sort methods
        /// below yield the master item's own sort values.
        /// </summary>
        public SortItemDataEntity GetSortItemData()
        {
            return GetItem();
        }

        public long GetSortUniqueId()
        {
            return id;
        }

        public string GetSortName()
        {
            return GetSortItemData().GetSortName();
        }

        public int GetSortPrice()
        {
            // Unlike most keys, price is computed here. Gold 200 with coin 0 gives 10,000,200,
            // while coin 800 gives 800, keeping gold listings after coin listings priced under
            // 10,000,000.
            return IsGold() ? gold + 10000000 : coin;
        }

        public int GetSortAmount()
        {
            return GetSortItemData().GetSortAmount();
        }

        public int GetSortPower()
        {
            return GetSortItemData().GetSortPower();
        }

        public int GetSortMeet()
        {
            return GetSortItemData().GetSortMeet();
        }

        public int GetSortRun()
        {
            return GetSortItemData().GetSortRun();
        }

        public int GetSortFielding()
        {
            return GetSortItemData().GetSortFielding();
        }

        public int GetSortVelocity()
        {
            return GetSortItemData().GetSortVelocity();
        }

        public int GetSortControl()
        {
            return GetSortItemData().GetSortControl();
        }

        public int GetSortBreakingBall()
        {
            return GetSortItemData().GetSortBreakingBall();
        }

        public int GetSortGrade()
        {
            return GetSortItemData().GetSortGrade();
        }

        public int GetSortExperiencePoint()
        {
            return GetSortItemData().GetSortExperiencePoint();
        }

        public int GetSortSkillNormal()
        {
            return GetSortItemData().GetSortSkillNormal();
        }

        public int GetSortSkillActive()
        {
            return GetSortItemData().GetSortSkillActive();
        }

        public DateTime GetSortDate()
        {
            return GetSortItemData().GetSortDate();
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
