/*
 * One collection task with its collection id and an amount. Through master data, it reaches its
 * incentive by its own id and its parent collection by collectionId.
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
	public class CollectionTaskData : AbstractEntity, IdentifiableEntity {
		int _id;
		[JsonProperty("collection_id")]
		public int collectionId;
		[JsonProperty("amount")]
		public int amount;

		public CollectionTaskData() {
		}

		public CollectionTaskIncentiveData GetIncentive() {
			return Obtero.Common.MasterDataManager.GetCollectionTaskIncentive (this.id);
		}

	    public CollectionData GetCollection() {
	        return Obtero.Common.MasterDataManager.GetCollection (this.collectionId);
	    }

		[JsonProperty("id")]
		public virtual int id {
			get { return _id; }
			set { this._id = value; }
		}
	}
}
