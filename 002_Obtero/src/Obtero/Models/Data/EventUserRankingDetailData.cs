using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	/// <summary>A ranking row with the ranked player.</summary>
	[Serializable]
	public class EventUserRankingDetailData : EventUserRankingLargeData
	{
		[JsonProperty("player")]
		public PlayerNormalData player;
	}
}
