using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	/// <summary>A team's place in a day's event ranking.</summary>
	[Serializable]
	public class EventTeamDailyRankingLargeData : AbstractEntity, SortOrderEntity
	{
		[JsonProperty("sort_order")]
		public virtual int? sortOrder { get; set; }

		[JsonProperty("team_id")]
		public int teamId;

		[JsonProperty("rank")]
		public long rank;

		[JsonProperty("point")]
		public long point;
	}
}
