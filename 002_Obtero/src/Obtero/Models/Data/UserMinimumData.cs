/*
 * Maps the smallest user summary: id, name, player id, user code, a cutie id and the last access
 * time, which DateTimeConverter parses. It has no behavior.
 */
using System;
using Beltelio.Util;
using Obtero.Common;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class UserMinimumData : AbstractEntity, IdentifiableLongEntity
    {
        private long _id;

        public UserMinimumData()
        {
        }

        [JsonProperty("id")]
        public virtual long id
        {
            get { return _id; }
            set { _id = value; }
        }

        [JsonProperty("name")]
        public string name;

        [JsonProperty("player_id")]
        public long playerId;

        /// <summary>
        /// A non-nullable DateTime, so a missing key leaves DateTime.MinValue.
        /// </summary>
        [JsonProperty("last_accessed_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public DateTime lastAccessedAt;

        [JsonProperty("user_code")]
        public string userCode;

        [JsonProperty("user_cutie_id")]
        public long userCutieId;
    }
}
