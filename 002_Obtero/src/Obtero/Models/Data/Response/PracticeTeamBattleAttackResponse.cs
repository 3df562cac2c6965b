/*
 * Team battle attack reply: team and user event point lists, the user's event ranking and items.
 * Unlike the raid and derby replies, it has no base class and no Merge.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class PracticeTeamBattleAttackResponse : AbstractEntity {
        [JsonProperty("team_event_points")]
        public List<TeamEventPointLargeData> teamEventPoints;

        [JsonProperty("user_event_points")]
        public List<UserEventPointLargeData> userEventPoints;

        /// <summary>
        /// A single ranking object, not a list.
        /// </summary>
        [JsonProperty("event_user_ranking")]
        public EventUserRankingLargeData eventUserRanking;

        [JsonProperty("user_items")]
        public List<UserItemLargeData> userItems;
    }
}
