/*
 * Maps one titled section that belongs to an event explanation, linked through eventExplanationId.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data;

namespace Obtero.Models.Data
{
    /// <summary>イベント補足説明セクションマスタ</summary>
    [Serializable]
    public class EventExplanationSectionLargeData : AbstractEntity, IdentifiableEntity
    {
        /// <summary>
        /// Backing store for the virtual id property that IdentifiableEntity requires.
        /// </summary>
        private int _id;
        /// <summary>イベント補足説明ID</summary>
        [JsonProperty("event_explanation_id")]
        public int eventExplanationId;

        /// <summary>セクションタイトル</summary>
        [JsonProperty("title")]
        public string title;

        /// <summary>ID</summary>
        [JsonProperty("id")]
        public virtual int id {
            get { return _id; }
            set { _id = value; }
        }
    }
}
