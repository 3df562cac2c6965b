/*
 * Holds raid progress, user and team event points, four rankings, an amulet flag and a list of
 * dice values, all as public fields mapped by their JsonProperty keys.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class RaidFishingPrepareStartResponse : AbstractEntity
    {
		[JsonProperty("user_fishing_raid")]
        public UserFishingRaidLargeData userFishingRaid;
		[JsonProperty("user_event_points")]
        public List<UserEventPointLargeData> userEventPoints;
		[JsonProperty("team_event_points")]
        public List<TeamEventPointLargeData> teamEventPoints;
		[JsonProperty("event_user_ranking")]
        public EventUserRankingLargeData eventUserRanking;
		[JsonProperty("event_team_ranking")]
        public EventTeamRankingLargeData eventTeamRanking;
		[JsonProperty("event_user_daily_ranking")]
        public EventUserDailyRankingLargeData eventUserDailyRanking;
		[JsonProperty("event_team_daily_ranking")]
        public EventTeamDailyRankingLargeData eventTeamDailyRanking;
		/// <summary>
		/// Read through BoolConverter instead of the default bool handling. A missing key leaves
		/// the field false.
		/// </summary>
		[JsonProperty("is_use_amulet")]
        [JsonConverter(typeof(BoolConverter))]
        public bool isUseAmulet;
		[JsonProperty("dices")]
        public List<int> dices;

		#region Transient

		#endregion
    }
    
}
