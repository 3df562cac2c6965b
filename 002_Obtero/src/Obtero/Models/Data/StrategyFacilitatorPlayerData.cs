/*
 * Adds the equipped item and the last access time to the base player record. Unlike the fishing
 * and showdown entries, it has no expiry check.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	/// <summary>The player who leads the team's strategy board.</summary>
	[Serializable]
	public class StrategyFacilitatorPlayerData : PlayerNormalData, EquippedPlayerEntity
	{
		[JsonProperty("equipped_item")]
		public virtual EquippedItemData equippedItem { get; set; }

		[JsonProperty("last_accessed_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public DateTime lastAccessedAt;
	}
}
