using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	/// <summary>The user's player in a showdown, with its showdown level.</summary>
	[Serializable]
	public class ShowdownPlayerData : PlayerLargeData
	{
		[JsonProperty("showdown_player_status")]
		public ShowdownPlayerStatusData showdownPlayerStatus;
	}
}
