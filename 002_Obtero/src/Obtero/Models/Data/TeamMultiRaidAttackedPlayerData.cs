using System;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	/// <summary>A teammate who has attacked a team multi raid, and when.</summary>
	[Serializable]
	public class TeamMultiRaidAttackedPlayerData : PlayerNormalData, EquippedPlayerEntity
	{
		[JsonProperty("equipped_item")]
		public virtual EquippedItemData equippedItem { get; set; }

		[JsonProperty("team_multi_raid_id")]
		public long teamMultiRaidId;

		[JsonProperty("last_attacked_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public DateTime lastAttackedAt;
	}
}
