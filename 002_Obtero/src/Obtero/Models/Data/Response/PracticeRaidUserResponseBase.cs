/*
 * Fields shared by raid practice replies: raid state, event points, a story and one event user
 * ranking. The subclasses' Merge methods overwrite exactly these four fields.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class PracticeRaidUserResponseBase : AbstractEntity {
        [JsonProperty("user_raid")]
        public UserRaidLargeData userRaid;

        [JsonProperty("user_event_points")]
        public List<UserEventPointLargeData> userEventPoints;

        [JsonProperty("story")]
        public StoryData story;

        [JsonProperty("event_user_ranking")]
        public EventUserRankingLargeData eventUserRanking;
    }
}
