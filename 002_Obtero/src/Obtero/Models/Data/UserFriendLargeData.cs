/*
 * The base JSON shape of a friend relationship: an id, creation and update times read through
 * DateTimeConverter, and an unread flag read through BoolConverter. The properties are virtual
 * over private fields so a subclass can override them. UserFriendData extends this type, and its
 * Merge copies id, both timestamps and isNew from an instance of it.
 */
using System;
using UnityEngine;
using Beltelio;

using Obtero.Common;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
		/// <summary>
		/// ユーザー友達関係情報
		/// </summary>
		[Serializable]
	public class UserFriendLargeData : AbstractEntity, IdentifiableLongEntity, DateModifiedAuditEntity
	{
		public UserFriendLargeData() { }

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
		/// 未読かどうか
		/// </summary>
		[JsonConverter(typeof(Obtero.Models.Data.Response.BoolConverter) )]
		[JsonProperty("is_new")]
		public bool isNew;
	}
}
