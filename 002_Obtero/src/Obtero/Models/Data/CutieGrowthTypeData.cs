/*
 * Holds a cutie growth type, identified by id, with an initial float value and a base float value,
 * read from JSON.
 */
namespace Obtero.Models.Data
{
    using System;
    using Newtonsoft.Json;

    [Serializable]
    public class CutieGrowthTypeData : AbstractEntity, IdentifiableEntity
    {
        private int _id;

        [JsonProperty("id")]
        public virtual int id { get { return this._id; } set { this._id = value; } }

        [JsonProperty("initial_value")]
        public float initialValue;
        [JsonProperty("base_value")]
        public float baseValue;
    }
}
