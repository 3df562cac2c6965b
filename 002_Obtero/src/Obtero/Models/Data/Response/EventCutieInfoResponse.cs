/*
 * Cutie event info reply: the cutie id and its list of per-user ranking emblem entries.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class EventCutieInfoResponse : AbstractEntity
	{
		[JsonProperty("cutie_id")]
		public int cutieId;

		[JsonProperty("event_cutie_user_rankings")]
		public List<EventCutieUserRankingEmblemData> eventCutieUserRankings;
	}
}
