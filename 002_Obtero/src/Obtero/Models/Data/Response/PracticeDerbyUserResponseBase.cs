/*
 * Fields shared by derby practice replies: derby state, event points, a story and event rankings.
 * The Merge methods of both subclasses copy exactly these four from one instance into another.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class PracticeDerbyUserResponseBase : AbstractEntity {
        [JsonProperty("user_derby")]
        public UserDerbyLargeData userDerby;

        [JsonProperty("user_event_points")]
        public List<UserEventPointLargeData> userEventPoints;

        [JsonProperty("story")]
        public StoryData story;

        /// <summary>
        /// A list here, whereas PracticeRaidUserResponseBase holds a single eventUserRanking.
        /// </summary>
        [JsonProperty("event_user_rankings")]
        public List<EventUserRankingLargeData> eventUserRankings;
    }
}
