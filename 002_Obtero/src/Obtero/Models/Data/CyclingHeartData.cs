/*
 * Holds a heart record for an event's cycling content, read from JSON, with a numeric type and a
 * point value.
 */
namespace Obtero.Models.Data
{
    using System;
    using Newtonsoft.Json;
    
    [Serializable]
    public class CyclingHeartData : AbstractEntity, IdentifiableEntity
    {
        private int _id;

        [JsonProperty("id")]
        public virtual int id { get { return this._id; } set { this._id = value; } }

        [JsonProperty("event_id")]
        public int eventId;
        [JsonProperty("type")]
        public int type;
        [JsonProperty("point")]
        public int point;
    }
}
