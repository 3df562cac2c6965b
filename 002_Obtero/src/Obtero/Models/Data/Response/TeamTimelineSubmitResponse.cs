/*
 * Holds the timeline list returned after submitting, bound to the "team_timelines" key.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class TeamTimelineSubmitResponse : AbstractEntity
	{
		#region TeamTimelineSubmitResponse_1

		[JsonProperty("team_timelines")]
		
		public List<TeamTimelineLargeData> teamTimelines = default(List<TeamTimelineLargeData>);
		#endregion
	}
}
