/*
 * JSON-mapped team member request that links a user, their main player and a team, with a farm
 * league id, an expiry and audit timestamps read through DateTimeConverter.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;
using Obtero.Common;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	[Serializable]
	public class TeamMemberRequestData: AbstractEntity, IdentifiableEntity, DateModifiedAuditEntity {
		/// <summary>
		/// An int id, matching IdentifiableEntity rather than the long-id interface used by the
		/// other team records.
		/// </summary>
		private int _id;
		[JsonProperty("id")]
		public virtual int id
		{
			get{ return this._id; }
			set{ this._id = value; }
		}
		
		[JsonProperty("user")]
		public UserMinimumData user;

		[JsonProperty("main_player")]
		public TeamMemberRequestPlayerData mainPlayer;
		
		[JsonProperty("team")]
		public TeamMinimumData team;
		
		/// <summary>
		/// Nullable, so a missing or null value stays null instead of 0.
		/// </summary>
		[JsonProperty("farm_league_id")]
		public int? farmLeagueId;
		
		[JsonProperty("expired_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public DateTime expiredAt;
		
		private DateTime _createdAt;
		[JsonProperty("created_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public virtual DateTime createdAt
		{
			get{ return this._createdAt; }
			set{ this._createdAt = value; }
		}
		
		private DateTime _updatedAt;
		[JsonProperty("updated_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public virtual DateTime updatedAt
		{
			get{ return this._updatedAt; }
			set{ this._updatedAt = value; }
		}
	}

}
