/*
 * Holds five integer settings as one JSON object with no id: a replacement border count, the brick
 * send limit, user fever seconds, a clear bonus and the ball cap.
 */
using System;
using Newtonsoft.Json;


namespace Obtero.Models.Data
{
    [Serializable]
    public class MeteorInitialConsts : AbstractEntity
    {
        [JsonProperty("replacement_border_count")]
        public int replacementBorderCount;
        [JsonProperty("sendable_max_brick_count")]
        public int sendableMaxBrickCount;
        [JsonProperty("user_event_fever_second")]
        public int userEventFeverSecond;
        [JsonProperty("clear_bonus")]
        public int clearBonus;
        [JsonProperty("max_ball_count")]
        public int maxBallCount;
    }
}
