/*
 * Maps user_raid, user_event_points and event_user_ranking to public fields.
 * RaidTeamDetailResponse exposes the same three keys as virtual properties instead.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class RaidUserResponseBase : AbstractEntity
    {      
		[JsonProperty("user_raid")]
        public UserRaidLargeData userRaid;
		[JsonProperty("user_event_points")]
        public List<UserEventPointLargeData> userEventPoints;
		[JsonProperty("event_user_ranking")]
        public EventUserRankingLargeData eventUserRanking;
    }
    
}
