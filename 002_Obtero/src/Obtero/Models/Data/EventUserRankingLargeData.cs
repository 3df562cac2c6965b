using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	/// <summary>A user's place in an event ranking.</summary>
	[Serializable]
	public class EventUserRankingLargeData : RankingData
	{
		[JsonProperty("point")]
		public long point;

		[JsonProperty("point_type")]
		public Const.EventPointType pointType;
	}
}
