/*
 * Describes, for each event, a combo count with the fever points and extra fever seconds tied to
 * it, keyed by a 64-bit id.
 */
using System;
using Newtonsoft.Json;


namespace Obtero.Models.Data
{
    [Serializable]
    public class MeteorComboBonusData : AbstractEntity, IdentifiableLongEntity
    {
        private long _id;

        [JsonProperty("event_id")]
        public int eventId;

        [JsonProperty("combo_count")]
        public int comboCount;

        [JsonProperty("fever_point")]
        public int feverPoint;

        [JsonProperty("bonus_fever_second")]
        public float bonusFeverSecond;

        #region 互換用
        /// <summary>
        /// The id is a long here, as IdentifiableLongEntity requires, unlike the int ids of most
        /// records in this folder.
        /// </summary>
        [JsonProperty("id")]
        public virtual long id {
            get { return _id; }
            set { _id = value; }
        }
        #endregion
    }
}
