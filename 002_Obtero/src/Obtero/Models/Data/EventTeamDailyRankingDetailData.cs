using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	/// <summary>A day's team ranking row with the ranked team.</summary>
	[Serializable]
	public class EventTeamDailyRankingDetailData : EventTeamDailyRankingLargeData
	{
		[JsonProperty("team")]
		public TeamMinimumData team;
	}
}
