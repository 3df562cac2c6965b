/*
 * Defines one derby in an event, read from JSON: its practice id, minigame type, name, difficulty,
 * event point type and background, plus a scores list and a base distances list.
 */
namespace Obtero.Models.Data
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Obtero.Common;
     
    /// <summary>
    /// DerbyLargeData extends this class and copies every one of these fields in its Merge.
    /// </summary>
    [Serializable]
    public class DerbyBaseData : AbstractEntity, IdentifiableEntity
    {
        private int _id;

        [JsonProperty("id")]
        public virtual int id { get { return this._id; } set { this._id = value; } }
        
        [JsonProperty("event_id")]
        public int eventId;
        [JsonProperty("practice_id")]
        public int practiceId;
        [JsonProperty("minigame_type")]
        public Const.MinigameType minigameType;
        [JsonProperty("name")]
        public string name;
        [JsonProperty("difficulty")]
        public int difficulty;
        [JsonProperty("point_type")]
        public Const.EventPointType pointType;
        [JsonProperty("background")]
        public int background;
        [JsonProperty("scores")]
        public List<int> scores;
        [JsonProperty("base_distances")]
        public List<float> baseDistances;
    }
}
