/*
 * Holds the timeline entries from the "team_timelines" key, or null when absent.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class TeamTimelineHistoryResponse : AbstractEntity
	{
		#region TeamTimelineHistoryResponse_1

		[JsonProperty("team_timelines")]
		
		public List<TeamTimelineLargeData> teamTimelines = default(List<TeamTimelineLargeData>);
		#endregion
	}
}
