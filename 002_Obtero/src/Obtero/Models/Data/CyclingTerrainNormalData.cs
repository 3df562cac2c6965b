/*
 * Holds one terrain of an event's cycling practice, read from JSON, with its Type (normal,
 * rainbow, collection or chance time), its practice id and its terrain number.
 */
namespace Obtero.Models.Data
{
    using System;
    using Newtonsoft.Json;

    [Serializable]
    public class CyclingTerrainNormalData : AbstractEntity, IdentifiableEntity
    {
        private int _id;

        [JsonProperty("id")]
        public virtual int id { get { return this._id; } set { this._id = value; } }

        /// <summary>
        /// Numbered from 1, so a 0 or any other number in the JSON becomes an unnamed value rather
        /// than a parse error.
        /// </summary>
        public enum Type
        {
            Normal = 1,
            Rainbow = 2,
            Collection = 3,
            ChanceTime = 4,
        }

        [JsonProperty("type")]
        public Type type;
        [JsonProperty("practice_id")]
        public int practiceId;
        [JsonProperty("event_id")]
        public int eventId;
        [JsonProperty("terrain_number")]
        public int terrainNumber;

        /// <summary>A terrain's place in UserCyclingData.cyclingTerrains (0 is the first terrain).</summary>
        public enum CyclingTerrainId
        {
            Terrain5 = 4,
        }
    }
}
