/*
 * One collection from master data with a title, a type and an active period. Its item and task
 * lists are looked up in MasterDataManager by this collection's id on every call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Obtero.Common;
using Obtero.Models.State;
using Newtonsoft.Json.Linq;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data {
	[System.Serializable]
	public class CollectionData : AbstractEntity, IdentifiableEntity, TermEntity {
		int _id;
		System.DateTime _startAt;
		System.DateTime _endAt;
		[JsonProperty("title")]
		public string title;
		[JsonProperty("type")]
		public CollectionData.CollectionType type;

		public CollectionData() {
		}

		/// <summary>
		/// The result is not cached; each call queries master data again.
		/// </summary>
		public List<CollectionItemData> GetCollectionItemList() {
			return Obtero.Common.MasterDataManager.GetCollectionItemList (this.id);
		}

		public List<CollectionTaskData> GetCollectionTaskList() {
			return Obtero.Common.MasterDataManager.GetCollectionTaskList (this.id);
		}

		[JsonProperty("id")]
		public virtual int id {
			get { return _id; }
			set { this._id = value; }
		}
		[JsonProperty("start_at"), JsonConverter (typeof (DateTimeConverter))]
		public virtual System.DateTime startAt {
			get { return _startAt; }
			set { this._startAt = value; }
		}
		[JsonProperty("end_at"), JsonConverter (typeof (DateTimeConverter))]
		public virtual System.DateTime endAt {
			get { return _endAt; }
			set { this._endAt = value; }
		}

		/// <summary>
		/// Members are matched against the numeric JSON type field, so renumbering them would
		/// misread data.
		/// </summary>
		public enum CollectionType {
			Normal = 1,
			Tutorial = 2,
			Term = 3,
			Beginner = 4,
		}
	}
}
