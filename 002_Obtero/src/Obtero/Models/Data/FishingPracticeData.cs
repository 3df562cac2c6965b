using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	/// <summary>
	/// The fishing entry of the practice list: the event it belongs to (none outside events),
	/// the lord fish being fought, the team's fever gauge and the day's rankings.
	/// </summary>
	[Serializable]
	public class FishingPracticeData : AbstractEntity
	{
		[JsonProperty("event_id")]
		public int? eventId;

		[JsonProperty("user_fishing_raid")]
		public UserFishingRaidLargeData userFishingRaid;

		[JsonProperty("team_event_fever_point")]
		public TeamEventFeverPointDetailData teamEventFeverPoint;

		[JsonProperty("event_user_daily_ranking")]
		public EventUserDailyRankingLargeData eventUserDailyRanking;

		[JsonProperty("event_team_daily_ranking")]
		public EventTeamDailyRankingLargeData eventTeamDailyRanking;
	}
}
