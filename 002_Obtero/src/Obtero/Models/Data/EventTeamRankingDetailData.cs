using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	/// <summary>A team ranking row with the ranked team.</summary>
	[Serializable]
	public class EventTeamRankingDetailData : EventTeamRankingLargeData
	{
		[JsonProperty("team")]
		public TeamMinimumData team;
	}
}
