/*
 * The appeal-board details a team has scouted. It adds the scout id, an expiry time and audit
 * timestamps, all of which use the custom DateTimeConverter. Merge takes the base appeal fields
 * from a plain UserAppealBoardDetailData.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	[Serializable]
	public class TeamScoutedUserAppealData : UserAppealBoardDetailData, DateModifiedAuditEntity
	{

		/// <summary>
		/// スカウトID
		/// </summary>
		[JsonProperty("team_scout_id")]
		public long teamScoutId;

		/// <summary>
		/// 有効期限
		/// </summary>
		[JsonProperty("expired_at")]
		[JsonConverter( typeof( Models.Data.Response.DateTimeConverter ) )]
		public DateTime expiredAt;

		/// <summary>
		/// createdAt and updatedAt are virtual properties backed by private fields. Together they
		/// satisfy DateModifiedAuditEntity.
		/// </summary>
		private DateTime _createdAt;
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

		/// <summary>
		/// Copies the seven appeal-board fields listed from data. teamScoutId, expiredAt and both
		/// timestamps are not touched, so they must come from deserialization or be set separately.
		/// </summary>
		public virtual void Merge(UserAppealBoardDetailData data)
		{
			id = data.id;
			userId = data.userId;
			playStyle = data.playStyle;
			talkType = data.talkType;
			blockId = data.blockId;
			appeal = data.appeal;
			player = data.player;
		}

	}
}
