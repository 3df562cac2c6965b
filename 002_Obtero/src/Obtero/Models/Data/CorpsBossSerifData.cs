/*
 * Holds one serif tied to a corps enemy in an event, read from JSON; the Type enum says which of
 * three situations it belongs to: waiting, preparing battle or time up.
 */
namespace Obtero.Models.Data
{
    using System;
    using Newtonsoft.Json;

    [Serializable]
    public class CorpsBossSerifData : AbstractEntity, IdentifiableLongEntity
    {
        public enum Type
        {
            Wait = 1,
            PrepareBattle = 2,
            TimeUp = 3,
        }

        private long _id;

        /// <summary>
        /// The id is a long, so look this record up with DataUtil.GetByLongId rather than GetById.
        /// </summary>
        [JsonProperty("id")]
        public virtual long id { get { return this._id; } set { this._id = value; } }

        [JsonProperty("event_id")]
        public int eventId;
        [JsonProperty("corps_enemy_id")]
        public int corpsEnemyId;
        [JsonProperty("type")]
        public Type type;
        [JsonProperty("serif")]
        public string serif;
    }
}
