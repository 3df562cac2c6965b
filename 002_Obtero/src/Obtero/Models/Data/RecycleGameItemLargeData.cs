/*
 * Serializable recycle record for a game item, mapped field by field from snake_case JSON. It
 * holds an ID, the referenced user game item, experience and slot values, the recycle coin count,
 * audit timestamps and seven ability stats. The virtual properties only wrap private fields, and
 * the plain public fields carry the rest. RecycleGameItemDetailData reads its recycleCoin directly
 * from this record.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data {

	/// <summary>
	/// ゲーム道具リサイクルデータ
	/// </summary>
	[Serializable]
	public class RecycleGameItemLargeData :
		AbstractEntity,
		IdentifiableLongEntity,
		DateModifiedAuditEntity,
		AbilityEntity
	{
		/// <summary>
		/// ID
		/// </summary>
		private long _id;
		/// <summary>
		/// RecycleGameItemDetailData reports this value as its recycleItemId.
		/// </summary>
		[JsonProperty("id")]
		public virtual long id {
			get { return _id;	}
			set { _id = value;	}
		}

		/// <summary>
		/// Long ID taken from user_game_item_id; it is stored as is, with no lookup or check here.
		/// </summary>
		[JsonProperty("user_game_item_id")]
		public long userGameItemId;

		[JsonProperty("experience_point")]
		public int experiencePoint;

		[JsonProperty("extension_slot")]
		public int extensionSlot;

		/// <summary>
		/// ゲーム道具リサイクル時に得られるコイン数
		/// </summary>
		[JsonProperty("recycle_coin")]
		public int recycleCoin;


		private DateTime _createdAt;
		/// <summary>
		/// Both timestamps are parsed through the project's DateTimeConverter instead of Json.NET's
		/// default date handling.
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

		/// <summary>
		/// The seven ability stats below are plain get/set wrappers with no range check, so any int
		/// from the JSON is kept unchanged.
		/// </summary>
		private int _power;
		/// <summary>
		/// パワー
		/// </summary>
		[JsonProperty("power")]
		public virtual int power {
			get { return _power;	}
			set { _power = value;	}
		}

		private int _meet;
		/// <summary>
		/// ミート
		/// </summary>
		[JsonProperty("meet")]
		public virtual int meet {
			get { return _meet;	}
			set { _meet = value;	}
		}

		private int _fielding;
		/// <summary>
		/// 守備
		/// </summary>
		[JsonProperty("fielding")]
		public virtual int fielding {
			get { return _fielding;	}
			set { _fielding = value;	}
		}

		private int _run;
		/// <summary>
		/// 走力
		/// </summary>
		[JsonProperty("run")]
		public virtual int run {
			get { return _run;	}
			set { _run = value;	}
		}

		private int _velocity;
		/// <summary>
		/// 球速
		/// </summary>
		[JsonProperty("velocity")]
		public virtual int velocity {
			get { return _velocity;	}
			set { _velocity = value;	}
		}

		private int _control;
		/// <summary>
		/// 制球
		/// </summary>
		[JsonProperty("control")]
		public virtual int control {
			get { return _control;	}
			set { _control = value;	}
		}

		private int _breakingBall;
		/// <summary>
		/// 変化球 
		/// </summary>
		[JsonProperty("breaking_ball")]
		public virtual int breakingBall {
			get { return _breakingBall;	}
			set { _breakingBall = value;	}
		}

	

		/// <summary>
		/// Parameterless constructor so Json.NET can create the instance before filling its
		/// members.
		/// </summary>
		public RecycleGameItemLargeData() {}



	}


}
