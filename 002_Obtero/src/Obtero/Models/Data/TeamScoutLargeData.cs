/*
 * The JSON model of a team scout: which team scouted which user through which appeal-board entry,
 * plus the audit timestamps. The identity and time members are virtual properties over private
 * fields.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	[Serializable]
	public class TeamScoutLargeData : AbstractEntity, IdentifiableLongEntity, DateModifiedAuditEntity
	{

		/// <summary>
		/// The backing field for the long id, which makes the class satisfy IdentifiableLongEntity.
		/// </summary>
		private long _id;
		[JsonProperty("id")]
		public virtual long id
		{
			get { return _id; }
			set { _id = value; }
		}

		/// <summary>
		/// チームID
		/// </summary>
		[JsonProperty("team_id")]
		public int teamId;

		/// <summary>
		/// ユーザーID
		/// </summary>
		[JsonProperty("user_id")]
		public long userId;

		/// <summary>
		/// 逸材ボードID
		/// </summary>
		[JsonProperty("user_appeal_board_id")]
		public long userAppealBoardId;

		private DateTime _createdAt;
		/// <summary>
		/// Both timestamps are parsed by the custom Response.DateTimeConverter rather than by
		/// Json.NET's default date handling. A change to the converter therefore affects how these
		/// values are read.
		/// </summary>
		[JsonConverter( typeof( Models.Data.Response.DateTimeConverter ) )]
		[JsonProperty("created_at")]
		public virtual DateTime createdAt
		{
			get { return _createdAt; }
			set { _createdAt = value; }
		}

		private DateTime _updatedAt;
		[JsonConverter( typeof( Models.Data.Response.DateTimeConverter ) )]
		[JsonProperty("updated_at")]
		public virtual DateTime updatedAt
		{
			get { return _updatedAt; }
			set { _updatedAt = value; }
		}

	}
}
