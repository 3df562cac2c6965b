/*
 * Holds a team raid result as public fields mapped by JsonProperty keys. It covers the raid state,
 * attacked players, user and team event points, two rankings, one daily point entry, items, gifts,
 * a story and a destroy flag.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class RaidTeamCompleteResponse : AbstractEntity
    {
		[JsonProperty("team_multi_raid")]
        public TeamMultiRaidLargeData teamMultiRaid;
		[JsonProperty("user_event_points")]
        public List<UserEventPointLargeData> userEventPoints;
		[JsonProperty("team_event_points")]
        public List<TeamEventPointLargeData> teamEventPoints;
		[JsonProperty("attacked_players")]
        public List<TeamMultiRaidAttackedPlayerData> attackedPlayers;
		[JsonProperty("event_user_ranking")]
        public EventUserRankingLargeData eventUserRanking;
		[JsonProperty("event_team_ranking")]
        public EventTeamRankingLargeData eventTeamRanking;
		[JsonProperty("user_event_daily_point")]
        public UserEventDailyPointTeamData userEventDailyPoint;
		[JsonProperty("user_items")]
        public List<UserItemLargeData> userItems;
		[JsonProperty("user_gifts")]
        public List<UserGiftLargeData> userGifts;
		[JsonProperty("story")]
        public StoryData story;
		/// <summary>
		/// Parsed through BoolConverter. When is_destroy is absent the field keeps its default of
		/// false.
		/// </summary>
		[JsonProperty("is_destroy")]
        [JsonConverter(typeof(BoolConverter))]
        public bool isDestroy;
    }
    
}
