using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	/// <summary>A user's place in a day's event ranking.</summary>
	[Serializable]
	public class EventUserDailyRankingLargeData : RankingData
	{
		[JsonProperty("point")]
		public long point;
	}
}
