/*
 * Maps a user's state against one raid in an event, with an Alive or Dead status and remaining
 * life. It loads the raid's master data from MasterDataManager on first access. id and the
 * timestamps are virtual properties over private fields, and the timestamps are parsed by
 * DateTimeConverter.
 */
using System;
using Beltelio.Util;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using Obtero.Common;

namespace Obtero.Models.Data
{
    [Serializable]
    public class UserRaidLargeData : AbstractEntity, IdentifiableLongEntity, DateModifiedAuditEntity
    {
        /// <summary>
        /// Alive is 1 and Dead is 2, so a default status of 0 matches neither.
        /// </summary>
        public enum Status
        {
            /// <summary>
            /// 倒していない
            /// </summary>
            Alive = 1,

            /// <summary>
            /// 倒した
            /// </summary>
            Dead = 2,
        }

        private long _id;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        public UserRaidLargeData()
        {
        }

        [JsonProperty("event_id")]
        public int eventId;

        [JsonProperty("raid_id")]
        public int raidId;

        [JsonProperty("user_id")]
        public long userId;

        [JsonProperty("status")]
        public Status status;

        [JsonProperty("remain_life")]
        public int remainLife;

        [JsonProperty("id")]
        public virtual long id
        {
            get { return _id; }
            set { _id = value; }
        }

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

        private RaidLargeData _raidData;

        /// <summary>
        /// Cached after the first non-null lookup by raidId, and the cache stays even if raidId
        /// later changes. JsonIgnore keeps the property out of serialization.
        /// </summary>
        [JsonIgnore]
        public RaidLargeData raidData
        {
            get
            {
                if (_raidData == null)
                {
                    _raidData = MasterDataManager.GetRaid(raidId);
                }

                return _raidData;
            }
        }
    }
}
