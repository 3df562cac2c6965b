/*
 * Team battle detail reply with the same event point and ranking fields as
 * PracticeTeamBattleAttackResponse, plus bonus damage.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class PracticeTeamBattleDetailResponse : AbstractEntity {
        [JsonProperty("team_event_points")]
        public List<TeamEventPointLargeData> teamEventPoints;

        [JsonProperty("user_event_points")]
        public List<UserEventPointLargeData> userEventPoints;

        [JsonProperty("event_user_ranking")]
        public EventUserRankingLargeData eventUserRanking;

        /// <summary>
        /// Int, so a missing key reads as 0 bonus damage.
        /// </summary>
        [JsonProperty("bonus_damage")]
        public int bonusDamage;
    }
}
