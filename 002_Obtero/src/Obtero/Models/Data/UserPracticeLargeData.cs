/*
 * Maps a user's practice record. practiceId, status and unlockedAt are virtual properties over
 * private fields, while id and userId are plain public fields.
 */
using System;
using Beltelio.Util;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
    [Serializable]
    public class UserPracticeLargeData : AbstractEntity, PracticeStatusEntity
    {
        private int _practiceId;
        private PracticeStatusExt.Status _status;
        private DateTime? _unlockedAt;

        public UserPracticeLargeData()
        {
        }

        [JsonProperty("id")]
        public long id;

        [JsonProperty("user_id")]
        public long userId;

        [JsonProperty("practice_id")]
        public virtual int practiceId
        {
            get { return _practiceId; }
            set { _practiceId = value; }
        }

        /// <summary>
        /// Read straight into PracticeStatusExt.Status rather than an int.
        /// </summary>
        [JsonProperty("status")]
        public virtual PracticeStatusExt.Status status
        {
            get { return _status; }
            set { _status = value; }
        }

        /// <summary>
        /// Nullable and parsed by DateTimeConverter, so a missing or null key leaves null.
        /// </summary>
        [JsonProperty("unlocked_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public virtual DateTime? unlockedAt
        {
            get { return _unlockedAt; }
            set { _unlockedAt = value; }
        }
    }
}
