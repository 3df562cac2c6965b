/*
 * Holds the result payload of a corps battle, read from JSON. It carries the updated player,
 * additional ability points, user and team event points, the user and team rankings, the gifts
 * granted, and whether the enemy was destroyed.
 */
namespace Obtero.Models.Data
{
    using System;
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using Newtonsoft.Json.Converters;
    using Obtero.Models.Data.Response;

    [Serializable]
    public class CorpsResultInfoData : AbstractEntity
    {
        [JsonProperty("player")]
        public PlayerLargeData player;
        [JsonProperty("additional_ability_point")]
        public int additionalAbilityPoint;
        [JsonProperty("user_event_points")]
        public List<UserEventPointLargeData> userEventPoints;
        [JsonProperty("team_event_points")]
        public List<TeamEventPointLargeData> teamEventPoints;
        [JsonProperty("event_user_ranking")]
        public EventUserRankingLargeData eventUserRanking;
        [JsonProperty("event_team_ranking")]
        public EventTeamRankingLargeData eventTeamRanking;
        [JsonProperty("user_gifts")]
        public List<UserGiftLargeData> userGifts;
        /// <summary>
        /// Read through BoolConverter instead of Json.NET's default bool conversion, so the JSON
        /// forms accepted for this flag are set by that converter.
        /// </summary>
        [JsonProperty("is_destroy")]
        [JsonConverter(typeof(BoolConverter))]
        public bool isDestroy;
    }
}
