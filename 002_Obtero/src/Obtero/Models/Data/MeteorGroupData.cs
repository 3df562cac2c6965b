/*
 * Pairs a meteor of an event with a second meteor id named inverted, under a 64-bit id.
 */
using System;
using Newtonsoft.Json;
using Obtero.Common;


namespace Obtero.Models.Data
{
    [Serializable]
    public class MeteorGroupData : AbstractEntity, IdentifiableLongEntity
    {
        private long _id;

        [JsonProperty("event_id")]
        public int eventId;

        [JsonProperty("meteor_id")]
        public int meteorId;

        /// <summary>
        /// A plain int; nothing here checks that it refers to an existing meteor.
        /// </summary>
        [JsonProperty("inverted_meteor_id")]
        public int invertedMeteorId;

        #region 互換用
        [JsonProperty("id")]
        public virtual long id {
            get { return _id; }
            set { _id = value; }
        }
        #endregion
    }
}
