/*
 * Holds one news entry as read from JSON by Newtonsoft.Json, mapping snake_case keys onto fields,
 * with the display time parsed by DateTimeConverter and a read flag kept only on the client.
 */
using Obtero.Common;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
    [Serializable]
    public class NewsMinimumData : AbstractEntity, IdentifiableEntity {
        [JsonProperty("id")]
        public virtual int id {
            get {
                return _id;
            }
            set
            {
                this._id = value;
            }
        }
        private int _id;

        [JsonProperty("title")]
        public string title;

        [JsonProperty("displayed_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public System.DateTime displayedAt;

        [JsonProperty("character_type")]
        public Const.CharacterType characterType;

        [JsonProperty("character_id")]
        public int characterId;

        [JsonProperty("view_type")]
        public SubjectItemDataBase.ViewType viewType;

        [JsonProperty("image_name")]
        public string imageName;

        [JsonProperty("label")]
        public string label;

        /// <summary>
        /// Excluded from JSON, so a deserialized entry never carries a read state from the
        /// response; the constructor starts it at false and callers set it afterwards.
        /// </summary>
        [JsonIgnore]
        public bool isRead { get; set; }
        public NewsMinimumData()
        {
            this.isRead = false;
        }
    }
}
