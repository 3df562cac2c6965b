using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	/// <summary>A user's place in a day's event ranking.</summary>
	[Serializable]
	public class EventUserDailyRankingLargeData : AbstractEntity, SortOrderEntity
	{
		[JsonProperty("sort_order")]
		public virtual int? sortOrder { get; set; }

		[JsonProperty("rank")]
		public long rank;

		[JsonProperty("point")]
		public long point;
	}
}
