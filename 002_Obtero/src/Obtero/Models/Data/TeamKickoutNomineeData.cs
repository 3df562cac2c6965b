/*
 * Adds the equipped item, the nomination id, the player's team, the last access time and the
 * acceptance state to the base player record.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	/// <summary>A player nominated for kickout from the team, with the votes still needed.</summary>
	[Serializable]
	public class TeamKickoutNomineeData : PlayerNormalData, EquippedPlayerEntity
	{
		[JsonProperty("equipped_item")]
		public virtual EquippedItemData equippedItem { get; set; }

		[JsonProperty("team_kickout_nomination_id")]
		public int teamKickoutNominationId;

		[JsonProperty("team")]
		public TeamMinimumData team;

		[JsonProperty("last_accessed_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public DateTime lastAccessedAt;

		[JsonProperty("has_accepted")]
		[JsonConverter(typeof(BoolConverter))]
		public bool hasAccepted;

		/// <summary>
		/// Nullable, so a reply without remaining_accepted_count reads as null rather than 0.
		/// </summary>
		[JsonProperty("remaining_accepted_count")]
		public int? remainingAcceptedCount;
	}
}
