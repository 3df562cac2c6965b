/*
 * Holds one serif for a cutie, read from JSON: the character expression, the cheek flag, an
 * animation name, a serif key and the serif text.
 */
namespace Obtero.Models.Data
{
    using System;
    using Newtonsoft.Json;
    using Obtero.Common;
    using Obtero.Models.Data.Response;
    using Newtonsoft.Json.Converters;

    [Serializable]
    public class CutieSerifData : AbstractEntity, IdentifiableEntity
    {
        private int _id;

        [JsonProperty("id")]
        public virtual int id { get { return this._id; } set { this._id = value; } }

        [JsonProperty("cutie_id")]
        public int cutieId;
        [JsonProperty("expression")]
        public Const.CharacterExpression expression;
        /// <summary>
        /// Read through BoolConverter instead of Json.NET's default bool conversion, so the JSON
        /// forms accepted are set by that converter.
        /// </summary>
        [JsonProperty("cheek")]
        [JsonConverter(typeof(BoolConverter))]
        public bool cheek;
        [JsonProperty("animation")]
        public string animation;
        [JsonProperty("serif_key")]
        public string serifKey;
        [JsonProperty("serif")]
        public string serif;
    }
}
