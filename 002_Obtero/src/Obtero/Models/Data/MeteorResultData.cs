/*
 * Holds the outcome of a meteor play: ability type, current fever points, balls used, clear bonus,
 * chance count, the destroyed bricks and a list of 64-bit keys under valid_mks.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Obtero.Models.Data
{
    [Serializable]
    public class MeteorResultData : AbstractEntity
    {
        [JsonProperty("ability_type")]
        public int abilityType;

        [JsonProperty("current_user_event_fever_point")]
        public int currentUserEventFeverPoint;

        [JsonProperty("total_consumed_ball")]
        public int totalConsumedBall;

        /// <summary>
        /// Kept as the raw JSON string; this class does no date parsing.
        /// </summary>
        [JsonProperty("user_event_fever_expire_at")]
        public string userEventFeverExpireAt;

        [JsonProperty("clear_bonus")]
        public int clearBonus;

        [JsonProperty("chance_count")]
        public int chanceCount;

        [JsonProperty("destroyed_meteor_bricks")]
        public List<DestroyedMeteorBrickData> destroyedMeteorBricks;

        /// <summary>
        /// Nullable reference: it is null when the key is absent, so check before iterating.
        /// </summary>
        [JsonProperty("valid_mks")]
        public List<long> validMks;
    }
}
