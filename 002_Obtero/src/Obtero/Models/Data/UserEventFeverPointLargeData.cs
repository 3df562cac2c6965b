/*
 * Holds a user's fever point record for an event: its type, a point count and an expiry time, plus
 * an id and created and updated timestamps, all read from JSON. The timestamps and the expiry time
 * go through DateTimeConverter. MeteorBonus, with value 1, is the only type defined.
 */
using System;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class UserEventFeverPointLargeData : AbstractEntity, IdentifiableLongEntity, DateModifiedAuditEntity
    {
        public enum Type
        {
            MeteorBonus = 1, //流れ星ボーナス
        }

        #region Properties(@IdentifiableLongEntity @DateModifiedAuditEntity)

        private long _id;

        [JsonProperty("id")]
        public virtual long id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        private DateTime _createdAt;

        [JsonProperty("created_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public virtual DateTime createdAt
        {
            get
            {
                return _createdAt;
            }
            set
            {
                _createdAt = value;
            }
        }

        private DateTime _updatedAt;

        [JsonProperty("updated_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public virtual DateTime updatedAt
        {
            get
            {
                return _updatedAt;
            }
            set
            {
                _updatedAt = value;
            }
        }

        #endregion

        [JsonProperty("event_id")]
        public int eventId;
        [JsonProperty("user_id")]
        public long userId;
        [JsonProperty("type")]
        public Type type;
        [JsonProperty("point")]
        public int point;
        /// <summary>
        /// Not nullable, unlike the start and end times on growth progress records.
        /// </summary>
        [JsonProperty("expired_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public DateTime expiredAt;

	}
}
