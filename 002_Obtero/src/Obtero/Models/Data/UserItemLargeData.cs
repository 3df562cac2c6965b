/*
 * Represents a stack of one user-owned item: master item id, held amount and last used and last
 * obtained times. It resolves master data lazily through MasterDataManager.GetItem and fills in
 * the UserItemBase hooks. The sellable count is the held amount, minus one copy kept back while
 * equipped or registered in an avatar equipment set. Sort keys come from the master sale price and
 * name, the held amount and the last obtained time.
 */
#pragma warning disable 0414
using System;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	[Serializable]	
	public class UserItemLargeData : UserItemBase, 
		IdentifiableLongEntity,
		DateModifiedAuditEntity
	{
		#region プロパティ
		[JsonProperty("item_id")]
		public int itemId;

		[JsonProperty("having_amount")]
		public int havingAmount;

		[JsonProperty("last_used_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public DateTime? lastUsedAt;

		[JsonProperty("last_got_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public DateTime lastGotAt;

		#endregion プロパティ

		public  UserItemLargeData()
		{
		}

		public virtual void Merge(UserItemBase data)
		{
			this.id = data.id;
			this.createdAt = data.createdAt;
			this.updatedAt = data.updatedAt;
			this.userId = data.userId;
			this.isEquipped = data.isEquipped;
		}

		#region UserItemBase実装
		[JsonIgnore]
		public override ItemBase masterData
		{
			get
			{
				return (ItemBase)this.item;
			}
		}

		[JsonIgnore]
		public override int masterId
		{
			get
			{
				return this.itemId;
			}
		}

		private ItemData _itemData = null;
		[JsonIgnore]
		public ItemData item
		{
			get
			{
				if ( this._itemData == null )
				{
					// Fetched on first access and kept. A null result is looked up again on the
					// next read.
					this._itemData = Obtero.Common.MasterDataManager.GetItem(itemId);
				}
				return this._itemData;
			}
		}

		[JsonIgnore]
		public override int canSellAmount
		{
			get
			{
				// 初期アイテムチェック
				var canHaveQty = this.havingAmount;
				// Initial items are never sellable, whatever amount is held.
				if ( this.isInitialItem ) 
				{
					// 初期アイテムなら売却不可
					return 0;
				}

				// 編成チェック
				if ( this.isEquipped || this.isRegisteredEquipmentSet )
				{
					// 編成中のものは売却対象外
					canHaveQty--;
				}
				// For example, 3 held and equipped gives 2, and 3 held and not equipped gives 3.
				return canHaveQty;
			}
		}

		[JsonIgnore]
		public override bool isRegisteredEquipmentSet
		{
			get
			{
				
				// Only avatar items check equipment sets, matching on master itemId, so one use in
				// any set marks the whole stack. Other categories always return false.
				if ( this.item.category == ItemData.Category.AvatarItem )
				{
					foreach ( UserAvatarItemEquipmentSetData equipSetData in MyUserData.Instance.userAvatarItemEquipmentSetList )
					{
						if ( equipSetData.itemIds.Contains( this.itemId ) )
						{
							return true;
						}
					}
				}
				return false;
			}
		}

		[JsonIgnore]
		public bool isInitialItem
		{
			get
			{
				// Uses Const.initialItemIds, a separate list from the one game items check.
				return Array.IndexOf<int>(Const.initialItemIds, this.itemId) != -1;
			}
		}

		/// <summary>
		/// 外せるアバターアイテムかどうか
		/// </summary>
		[JsonIgnore]
		public bool isCanRemoveAvatarItem
		{
			get
			{
				ItemBase.ItemType itemType = this.masterData.type;

				// このアイテムタイプは外せるアイテム？
				bool alreadyCanRemove = ItemTypeExtension.CanRemoveAvatarItem( itemType );

				// このアイテムタイプは外せるアイテムがある
				bool isHaveCanRemoveAvatarItemIdByType = itemType.GetInitialIdAvatarItem() != this.itemId;

				// True when the type is removable, or when this is not the type's initial avatar
				// item. So only the initial item of a non-removable type gives false.
				return alreadyCanRemove || isHaveCanRemoveAvatarItemIdByType;
			}
		}

		public override int GetSaleCoin ()
		{
			// Taken from master data, so every stack of the same item has the same price.
			return this.item.saleCoin;
		}

		/// <summary>
		/// 売値に直す
		/// </summary>
		/// <returns>売値</returns>
		public int GetSalePriceBySort()
		{
			// ゲームアイテムと被る。
			return this.GetSaleCoin();
		}
		#endregion


		#region UserItemListで使用するインターフェース
		public override int GetSortPrice()
		{
			// Routes through GetSalePriceBySort to GetSaleCoin, so price sorting uses the master
			// sale price.
			return this.GetSalePriceBySort();
		}

		public override string GetSortName()
		{
			return this.item.GetSortName();
		}

		public override int GetSortAmount()
		{
			return this.havingAmount;
		}

		public override DateTime GetSortDate()
		{
			return this.lastGotAt;
		}
		#endregion
	}
}
