using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	/// <summary>A day's ranking row with the ranked player.</summary>
	[Serializable]
	public class EventUserDailyRankingDetailData : EventUserDailyRankingLargeData
	{
		[JsonProperty("player")]
		public PlayerNormalData player;
	}
}
