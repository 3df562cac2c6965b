/*
 * Equipment variant of the recycle detail. The nested recycle entry supplies the ID, while the
 * master item and the coin count both come from MasterDataManager through itemId.
 */
using System;
using Newtonsoft.Json;

using Obtero.Common;

namespace Obtero.Models.Data {

	[Serializable]
	public class RecycleItemDetailData :
		RecycleItemDetailBase
	{

		[JsonProperty("recycle_item")]
		public RecycleItemLargeData recycleItem;

		[JsonProperty("item_id")]
		public int itemId;

		public RecycleItemDetailData() {}

		/// <summary>
		/// Copies only user and friendship from another detail; recycleItem and itemId are left
		/// untouched.
		/// </summary>
		public virtual void Merge(RecycleItemDetailBase data) {
			user = data.user;
			friendship = data.friendship;
		}

		[JsonIgnore]
		public override long recycleItemId
		{
			get
			{
				return recycleItem.id;
			}
		}

		[JsonIgnore]
		public override ItemBase itemMasterData { 
			get {
				return item;
			}
		}

		[JsonIgnore]
		public ItemData item
		{
			get
			{
				return MasterDataManager.GetItem(itemId);
			}
		}

		[JsonIgnore]
		public override int recycleCoin
		{
			get
			{
				// Reads the coin count from the item master on each access, unlike the game-item
				// variant, which reads it from its recycle entry.
				return item.recycleCoin;
			}
		}

	}


}
