/*
 * Decoded reply holding one fishing challenge record, cheer details, user and team event rankings
 * and an amulet flag, each filled by Newtonsoft.Json from its JsonProperty key.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class FishingPrepareStartResponse : AbstractEntity
    {
        [JsonProperty("user_fishing")]

        public UserFishingChallengeData userFishing;

        [JsonProperty("team_event_cheers")]

        public List<TeamEventCheerDetailData> teamEventCheers;

        [JsonProperty("event_user_ranking")]

        public EventUserRankingLargeData eventUserRanking;

        [JsonProperty("event_team_ranking")]

        public EventTeamRankingLargeData eventTeamRanking;

        /// <summary>
        /// Read through the project's BoolConverter instead of Newtonsoft's default boolean
        /// handling, and the JSON forms it accepts are defined there.
        /// </summary>
        [JsonProperty("is_use_amulet")]
        [JsonConverter(typeof(Obtero.Models.Data.Response.BoolConverter))]

        public Boolean isUseAmulet;
    }
}
