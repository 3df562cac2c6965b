/*
 * Holds a team raid reply as public fields. It carries a raid token string, the raid state,
 * attacked players, the physical value with its update time, combo ratio, event points, one daily
 * point entry, two rankings and a story.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class RaidTeamPrepareStartResponse : AbstractEntity
    {
		/// <summary>
		/// Plain string, left null by Json.NET when raid_token is missing.
		/// </summary>
		[JsonProperty("raid_token")]
        public string raidToken;
		[JsonProperty("team_multi_raid")]
        public TeamMultiRaidLargeData teamMultiRaid;
		[JsonProperty("attacked_players")]
        public List<TeamMultiRaidAttackedPlayerData> attackedPlayers;
		[JsonProperty("current_physical")]
        public int currentPhysical;
		/// <summary>
		/// Read through DateTimeConverter. A missing key leaves DateTime's default value.
		/// </summary>
		[JsonProperty("physical_updated_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public System.DateTime physicalUpdatedAt;
		[JsonProperty("combo_ratio")]
        public float comboRatio;
		[JsonProperty("user_event_points")]
        public List<UserEventPointLargeData> userEventPoints;
		[JsonProperty("team_event_points")]
        public List<TeamEventPointLargeData> teamEventPoints;
		[JsonProperty("user_event_daily_point")]
        public UserEventDailyPointTeamData userEventDailyPoint;
		[JsonProperty("event_user_ranking")]
        public EventUserRankingLargeData eventUserRanking;
		[JsonProperty("event_team_ranking")]
        public EventTeamRankingLargeData eventTeamRanking;
		[JsonProperty("story")]
        public StoryData story;

		#region Transient

		#endregion
    }
    
}
