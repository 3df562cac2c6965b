/*
 * Links a collection to an item by id, with an untradable flag parsed by BoolConverter. GetItem
 * resolves the item from master data on each call.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using Obtero.Common;
using Obtero.Models.State;
using Newtonsoft.Json.Linq;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data {
	[System.Serializable]
	public class CollectionItemData : AbstractEntity, IdentifiableEntity {
		int _id;
		[JsonProperty("collection_id")]
		public int collectionId;
		[JsonProperty("item_id")]
		public int itemId;
		[JsonProperty("is_untradable"), JsonConverter (typeof (BoolConverter))]
		public bool isUntradable;

		public CollectionItemData() {
		}

		public ItemData GetItem() {
			return Obtero.Common.MasterDataManager.GetItem(this.itemId);
		}

		[JsonProperty("id")]
		public virtual int id {
			get { return _id; }
			set { this._id = value; }
		}
	}
}
