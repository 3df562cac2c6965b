using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	/// <summary>A team member ranking row with the ranked player.</summary>
	[Serializable]
	public class TeamMemberRankingDetailData : TeamMemberRankingLargeData
	{
		[JsonProperty("player")]
		public PlayerNormalData player;
	}
}
