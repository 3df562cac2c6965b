using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	/// <summary>A team's place in a day's event ranking.</summary>
	[Serializable]
	public class EventTeamDailyRankingLargeData : RankingData
	{
		[JsonProperty("team_id")]
		public int teamId;

		[JsonProperty("point")]
		public long point;
	}
}
