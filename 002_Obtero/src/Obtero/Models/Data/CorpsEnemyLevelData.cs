/*
 * Holds the stats for a corps enemy at a given Type, event, difficulty type and level, read from
 * JSON: life, a damages list, a bonus point and a knock-down point.
 */
namespace Obtero.Models.Data
{
    using System;
    using Newtonsoft.Json;
    using System.Collections.Generic;

    /// <summary>
    /// Has no id and implements neither identifiable interface, so DataUtil's id helpers cannot
    /// take it.
    /// </summary>
    [Serializable]
    public class CorpsEnemyLevelData : AbstractEntity
    {

        [JsonProperty("type")]
        public CorpsEnemyData.Type type;
        [JsonProperty("event_id")]
        public int eventId;
        [JsonProperty("difficulty_type")]
        public int difficultyType;
        [JsonProperty("level")]
        public int level;
        [JsonProperty("life")]
        public int life;
        [JsonProperty("damages")]
        public List<int> damages;
        [JsonProperty("bonus_point")]
        public int bonusPoint;
        [JsonProperty("knock_down_point")]
        public int knockDownPoint;
    }
}
