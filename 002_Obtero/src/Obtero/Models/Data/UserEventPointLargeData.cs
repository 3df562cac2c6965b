/*
 * Holds one user's event point record as received in JSON. Each JsonProperty maps a snake_case key
 * onto a member, and the two timestamps are read through the project's DateTimeConverter. The
 * class has no logic of its own; UserEventPointWithIncentiveLevelData extends it and copies these
 * values across in its Merge.
 */
using Newtonsoft.Json;
 
using System;
using UnityEngine;

using Obtero.Common;

namespace Obtero.Models.Data
{
		/// <summary>
		/// Every property is virtual over a private backing field, so a subclass can override any
		/// accessor. userId alone is a plain public field, still bound to the user_id key.
		/// </summary>
		[Serializable]
	public class UserEventPointLargeData : AbstractEntity, IdentifiableLongEntity, EventPointEntity, DateModifiedAuditEntity
	{
		public UserEventPointLargeData () {}

		private long _id;
		/// <summary>
		/// リレーションシップキー
		/// </summary>
		[JsonProperty("id")]
		public virtual long
			id {
			get { return _id; }
			set { _id = value; }
		}

		private int _eventId;

		[JsonProperty("event_id")]
		public virtual int
			eventId {
			get { return _eventId; }
			set { _eventId = value; }
		}

		/// <summary>
		/// Deserialized from the type key as Const.EventPointType; the value it maps to depends on
		/// that enum's declaration.
		/// </summary>
		private Const.EventPointType _type;

		[JsonProperty("type")]
		public virtual Const.EventPointType
			type {
			get { return _type; }
			set { _type = value; }
		}

		private long _point;

		[JsonProperty("point")]
		public virtual long
			point {
			get { return _point; }
			set { _point = value; }
		}

		private int _termNumber;

		/// <summary>
		/// 周期番号
		/// </summary>
		[JsonProperty("term_number")]
		public virtual int
			termNumber {
			get { return _termNumber; }
			set { _termNumber = value; }
		}

		private DateTime _createdAt;

		/// <summary>
		/// 作成日時
		/// </summary>
		[JsonConverter( typeof(Obtero.Models.Data.Response.DateTimeConverter) )]
		[JsonProperty("created_at")]
		public virtual DateTime
			createdAt {
			get { return _createdAt; }
			set { _createdAt = value; }
		}

		private DateTime _updatedAt;

		/// <summary>
		/// 更新日時
		/// </summary>
		[JsonConverter( typeof(Obtero.Models.Data.Response.DateTimeConverter) )]
		[JsonProperty("updated_at")]
		public virtual DateTime
			updatedAt {
			get { return _updatedAt; }
			set { _updatedAt = value; }
		}
		
		/// <summary>
		/// ユーザーNo.
		/// </summary>
		[JsonProperty("user_id")]
		public long userId;
	}
}
