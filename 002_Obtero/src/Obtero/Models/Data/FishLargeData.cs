/*
 * Master record for one fish that a fishing event can produce, read from JSON by the snake_case
 * key on each field. The id goes through a virtual property backed by _id, which lets the record
 * serve as an identifiable entity.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    /// <summary>釣りイベントで出現し得る魚のマスタ</summary>
    [Serializable]
    public class FishLargeData : AbstractEntity, IdentifiableEntity
    {
        /// <summary>魚のランク</summary>
        public enum Rank
        {
            /// <summary>
            /// Z has the value 0, so a record whose JSON lacks rank reads as Z.
            /// </summary>
            Z = 0,
            S = 1,
            A = 2,
            B = 3,
            C = 4,
            D = 5,
        }

        private int _id;

        /// <summary>イベントID</summary>
        [JsonProperty("event_id")]
        public int eventId;

        /// <summary>名前</summary>
        [JsonProperty("name")]
        public string name;

        /// <summary>ランク</summary>
        [JsonProperty("rank")]
        public Rank rank;

        /// <summary>画像番号</summary>
        [JsonProperty("image_number")]
        public int imageNumber;

        /// <summary>ID</summary>
        [JsonProperty("id")]
        public virtual int id {
            get { return _id; }
            set { _id = value; }
        }
    }
}
