/*
 * Combines a timeline list with an unread flag. The flag is read through BoolConverter.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class TeamTimelineUpdateInfoResponse : AbstractEntity
	{
		#region TeamTimelineUpdateInfoResponse_1

		[JsonProperty("team_timelines")]
		
		public List<TeamTimelineLargeData> teamTimelines = default(List<TeamTimelineLargeData>);
		#endregion

		#region TeamTimelineUpdateInfoResponse_2

		/// <summary>
		/// Stays false when the key is missing.
		/// </summary>
		[JsonProperty("is_unread_team_timeline")]
		[JsonConverter(typeof(BoolConverter))]
		public bool isUnreadTeamTimeline = default(bool);
		#endregion
	}
}
