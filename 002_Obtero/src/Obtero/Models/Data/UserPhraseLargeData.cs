/*
 * Maps a user's stored phrase text with its own id, a virtual property over a private field, and
 * the owning user id; it has no behavior.
 */
using System;
using Beltelio.Util;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class UserPhraseLargeData : AbstractEntity, IdentifiableLongEntity
    {
        private long _id;

        public UserPhraseLargeData()
        {
        }

        [JsonProperty("id")]
        public virtual long id
        {
            get { return _id; }
            set { _id = value; }
        }

        [JsonProperty("user_id")]
        public long userId;

        [JsonProperty("phrase")]
        public string phrase;
    }
}
