/*
 * Links a gacha to one game item. gameItemId is resolved to full item data through
 * MasterDataManager, and CheckGachaGameItemType uses that item's type to decide whether the item
 * belongs in a gacha of a given item type. The skill and image properties satisfy
 * GameItemAttrsEntity and map straight to JSON keys.
 */
using System;

using Newtonsoft.Json;

using Obtero.Common;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	[Serializable]
	public class GachaGameItemData : AbstractEntity, GameItemAttrsEntity, SortOrderEntity
	{
		private int? _activeSkillId;
		private int? _normalSkillId;
		private int? _typeImageNumber;
		private int? _sortOrder;

		// 商品ID
		[JsonProperty("game_item_id")]
		public int gameItemId;

		// ピックアップフラグ
		[JsonProperty("is_featured")]
		[JsonConverter(typeof(BoolConverter))]
		public bool isFeatured;

		#region コンストラクタ
		public GachaGameItemData()
		{
		}
		#endregion

		public GameItemData GetGameItemData()
		{
			return MasterDataManager.GetGameItem(this.gameItemId);
		}

		public bool CheckGachaGameItemType(GachaData.GachaGameItemType gachaGameItemType)
		{
			// The master lookup runs on every call. If the item id has no master entry, the method
			// returns false for any requested type.
			GameItemData gameItemData = this.GetGameItemData();
			if (gameItemData != null)
			{
				switch (gachaGameItemType)
				{
					case GachaData.GachaGameItemType.Bat:
						{
							return gameItemData.type == ItemBase.ItemType.Bat;
						}
					case GachaData.GachaGameItemType.Glove:
						{
							return gameItemData.type == ItemBase.ItemType.Glove;
						}
					case GachaData.GachaGameItemType.Spike:
						{
							return gameItemData.type == ItemBase.ItemType.Spike;
						}
					case GachaData.GachaGameItemType.All:
						{
							// All accepts every item regardless of its type, as long as the item
							// exists in master data.
							return true;
						}
				}
			}
			// Reached when the item is missing or the requested value is not one of the four
			// handled cases.
			return false;
		}

		#region GameItemAttrsEntity
		// アクティブスキルID
		[JsonProperty("active_skill_id")]
		public virtual int? activeSkillId {
			get { return _activeSkillId; }
			set { _activeSkillId = value; }
		}

		// 通常スキルID
		[JsonProperty("normal_skill_id")]
		public virtual int? normalSkillId {
			get { return _normalSkillId; }
			set { _normalSkillId = value; }
		}

		// 商品種類画像No.
		[JsonProperty("type_image_number")]
		public virtual int? typeImageNumber {
			get { return _typeImageNumber; }
			set { _typeImageNumber = value; }
		}
		#endregion // GameItemAttrsEntity

		#region SortOrderEntity
		[JsonProperty("sort_order")]
		public virtual int? sortOrder {
			get { return _sortOrder; }
			set { _sortOrder = value; }
		}
		#endregion // SortOrderEntity
	}
}
