using System;
using Newtonsoft.Json;
using Obtero.Common;

namespace Obtero.Models.Data
{
	/// <summary>A player of the rival team in a showdown, with the life left to knock down.</summary>
	[Serializable]
	public class ShowdownOpponentData : PlayerNormalData, EquippedPlayerEntity
	{
		/// <summary>The kind of opponent; the level tables are kept per kind.</summary>
		public enum Type
		{
			Player = 1,
			TEAM = 2,
			TEAM_NPC = 3,
		}

		[JsonProperty("event_id")]
		public int eventId;

		[JsonProperty("type")]
		public Type type;

		[JsonProperty("remain_life")]
		public int remainLife;

		[JsonProperty("showdown_player_status")]
		public ShowdownPlayerStatusData showdownPlayerStatus;

		[JsonProperty("equipped_item")]
		public virtual EquippedItemData equippedItem { get; set; }

		public ShowdownLevelData GetLevelData()
		{
			return MasterDataManager.GetShowdownLevelData(eventId, showdownPlayerStatus != null ? showdownPlayerStatus.level : 0, type);
		}
	}
}
