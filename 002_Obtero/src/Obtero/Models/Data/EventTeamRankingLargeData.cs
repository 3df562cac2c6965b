using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	/// <summary>A team's place in an event ranking, with its points by kind and term.</summary>
	[Serializable]
	public class EventTeamRankingLargeData : RankingData
	{
		[JsonProperty("team_id")]
		public int teamId;

		[JsonProperty("point")]
		public long point;

		[JsonProperty("point_type")]
		public Const.EventPointType pointType;

		[JsonProperty("team_event_points")]
		public List<TeamEventPointLargeData> teamEventPoints;

		/// <summary>The points of one kind in one term, or defaultValue when there are none.</summary>
		public long GetPoint(int termNumber, Const.EventPointType type, long defaultValue)
		{
			if (teamEventPoints != null) {
				var found = teamEventPoints.Find(p => p.type == type && p.termNumber == termNumber);
				if (found != null) {
					return found.point;
				}
			}
			return defaultValue;
		}

		/// <summary>The points of one kind over the whole event, or defaultValue when there are none.</summary>
		public long GetPoint(Const.EventPointType type, long defaultValue = 0)
		{
			if (teamEventPoints != null) {
				var points = teamEventPoints.FindAll(p => p.type == type);
				if (points.Count > 0) {
					long total = 0;
					foreach (var p in points) {
						total += p.point;
					}
					return total;
				}
			}
			return (pointType == type) ? point : defaultValue;
		}
	}
}
