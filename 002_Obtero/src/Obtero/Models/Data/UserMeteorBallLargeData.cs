/*
 * Maps one user's per-event counter record: total consumed, total and chance counts, plus creation
 * and update timestamps parsed by DateTimeConverter. It maps no id key and has no logic of its
 * own.
 */
using System;
using Beltelio.Util;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class UserMeteorBallLargeData : AbstractEntity,
        DateModifiedAuditEntity
    {
        private DateTime _createdAt;
        private DateTime _updatedAt;

        public UserMeteorBallLargeData()
        {
        }

        /// <summary>
        /// With no id mapped, eventId and userId are the only key-like fields on the record.
        /// </summary>
        [JsonProperty("event_id")]
        public int eventId;

        [JsonProperty("user_id")]
        public long userId;

        [JsonProperty("total_consume_count")]
        public int totalConsumeCount;

        [JsonProperty("total_count")]
        public int totalCount;

        [JsonProperty("chance_count")]
        public int chanceCount;

        [JsonProperty("created_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public virtual DateTime createdAt
        {
            get { return _createdAt; }
            set { _createdAt = value; }
        }

        [JsonProperty("updated_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public virtual DateTime updatedAt
        {
            get { return _updatedAt; }
            set { _updatedAt = value; }
        }
    }
}
