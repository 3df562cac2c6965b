/*
 * Event information reply holding one EventUserRankingLargeData entry from event_user_ranking.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class EventInformationResponse : AbstractEntity
	{
		[JsonProperty("event_user_ranking")]
		public EventUserRankingLargeData eventUserRanking;
	}
}
