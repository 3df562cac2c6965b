/*
 * Holds a user's daily event point entry as read from JSON: the point type, event, user and team,
 * a fractional point value, the phase and a rank.
 */
using Obtero.Common;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
    [Serializable]
    public class UserEventDailyPointLargeData : AbstractEntity, IdentifiableLongEntity
    {
        #region Properties(@IdentifiableLongEntity)

        private long _id;

        [JsonProperty("id")]
        public virtual long id {
            get {
                return _id;
            }
            set {
                _id = value;
            }
        }

        #endregion
        [JsonProperty("type")]
        public Const.EventPointType type;
        [JsonProperty("event_id")]
        public int eventId;
        [JsonProperty("user_id")]
        public long userId;
        [JsonProperty("team_id")]
        public int teamId;
        [JsonProperty("point")]
        public float point;
        [JsonProperty("phase")]
        public int phase;
        /// <summary>
        /// rank is stored as a long, while phase and teamId are ints.
        /// </summary>
        [JsonProperty("rank")]
        public long rank;
    }
}
