/*
 * Team daily ranking reply: daily group details, the list of phase numbers, the current phase, and
 * its end time parsed by DateTimeConverter.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class EventTeamDailyRankingResponse : AbstractEntity
	{
		[JsonProperty("team_event_daily_groups")]
		public List<TeamEventDailyGroupDetailData> teamEventDailyGroups;

		[JsonProperty("event_daily_group_phases")]
		public List<int> eventDailyGroupPhases;

		[JsonProperty("phase")]
		public int phase;

		[JsonProperty("end_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public DateTime endAt;
	}
}
