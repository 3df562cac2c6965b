/*
 * Holds a user's membership in a team viral campaign: whether they founded it and its status.
 */
using System;
using Newtonsoft.Json;
using Beltelio.Util;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data {
	[Serializable]
	public class UserViralCampaignLargeData : AbstractEntity, IdentifiableEntity {
		public enum Status {
			None,
			Progress,
			Achieved,
			Waive
		}

		[JsonProperty("id")]
		public virtual int id { get; set; }

		[JsonProperty("team_viral_campaign_id")]
		public int teamViralCampaignId;

		[JsonProperty("is_founder")]
		[JsonConverter(typeof(BoolConverter))]
		public bool isFounder;

		/// <summary>
		/// Newtonsoft.Json reads a numeric status in declaration order, so 0 maps to None and 3 to
		/// Waive.
		/// </summary>
		[JsonProperty("status")]
		public Status status;
	}
}
