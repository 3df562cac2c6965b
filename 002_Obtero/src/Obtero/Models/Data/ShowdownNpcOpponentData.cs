using System;
using Newtonsoft.Json;
using Obtero.Common;

namespace Obtero.Models.Data
{
	/// <summary>An npc of the rival team in a showdown, with the life left to knock down.</summary>
	[Serializable]
	public class ShowdownNpcOpponentData : NpcData
	{
		[JsonProperty("event_id")]
		public int eventId;

		[JsonProperty("type")]
		public ShowdownOpponentData.Type type;

		[JsonProperty("remain_life")]
		public int remainLife;

		[JsonProperty("showdown_player_status")]
		public ShowdownPlayerStatusData showdownPlayerStatus;

		public ShowdownLevelData GetLevelData()
		{
			return MasterDataManager.GetShowdownLevelData(eventId, showdownPlayerStatus != null ? showdownPlayerStatus.level : 0, type);
		}
	}
}
