/*
 * Serializable recycle record for equipment. It holds an ID, the referenced user item and
 * created/updated timestamps, each bound to a snake_case JSON key. The virtual properties only
 * wrap private fields.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data {

	/// <summary>
	/// 装備品リサイクルデータ
	/// </summary>
	[Serializable]
	public class RecycleItemLargeData :
		AbstractEntity,
		IdentifiableLongEntity,
		DateModifiedAuditEntity
	{
		/// <summary>
		/// ID
		/// </summary>
		private long _id;
		/// <summary>
		/// RecycleItemDetailData reports this value as its recycleItemId.
		/// </summary>
		[JsonProperty("id")]
		public virtual long id {
			get { return _id;	}
			set { _id = value;	}
		}

		[JsonProperty("user_item_id")]
		public long userItemId;


		private DateTime _createdAt;
		/// <summary>
		/// Both timestamps are parsed through the project's DateTimeConverter rather than the
		/// default Json.NET date handling.
		/// </summary>
		[JsonConverter(typeof(Data.Response.DateTimeConverter))]
		[JsonProperty("created_at")]
		public virtual DateTime createdAt {
			get { return _createdAt;	}
			set { _createdAt = value;	}
		}

		private DateTime _updatedAt;
		[JsonConverter(typeof(Data.Response.DateTimeConverter))]
		[JsonProperty("updated_at")]
		public virtual DateTime updatedAt {
			get { return _updatedAt;	}
			set { _updatedAt = value;	}
		}

	

		public RecycleItemLargeData() {}



	}


}
