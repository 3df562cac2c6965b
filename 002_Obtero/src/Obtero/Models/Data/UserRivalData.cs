/*
 * Maps a user's state against one rival in an event and exposes the rival's master details.
 * levelData and rivalData are each fetched lazily from MasterDataManager, using eventId with
 * rivalLevelId or with rivalId, and cached. name, characterId, characterType and minigameType all
 * read through rivalData, so any of them triggers that lookup on first use.
 */
using System;
using Beltelio.Util;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using Obtero.Common;

namespace Obtero.Models.Data
{
    [Serializable]
    public class UserRivalData : AbstractEntity, IdentifiableLongEntity, DateModifiedAuditEntity
    {
        private long _id;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        public UserRivalData()
        {
        }

        [JsonProperty("event_id")]
        public int eventId;

        [JsonProperty("user_id")]
        public long userId;

        [JsonProperty("rival_id")]
        public int rivalId;

        [JsonProperty("rival_level_id")]
        public int rivalLevelId;

        /// <summary>
        /// Typed with the RivalData.Status enum rather than a nested enum.
        /// </summary>
        [JsonProperty("status")]
        public RivalData.Status status;
        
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

        /// <summary>
        /// Cache fields for the two lookups. A null result is not stored, so a missing master entry
        /// is looked up again on every read.
        /// </summary>
        [JsonIgnore]
        private RivalLevelData _levelData;
        [JsonIgnore]
        public RivalLevelData levelData
        {
            get
            {
                if (_levelData == null)
                {
                    _levelData = MasterDataManager.GetRivalLevel(eventId, rivalLevelId);
                }
                return _levelData;
            }
        }

        [JsonIgnore]
        private RivalData _rivalData;
        [JsonIgnore]
        public RivalData rivalData
        {
            get
            {
                if (_rivalData == null)
                {
                    _rivalData = MasterDataManager.GetRival(eventId, rivalId);
                }
                return _rivalData;
            }
        }

        /// <summary>
        /// These four members read through rivalData and hold no state. Once rivalData is cached,
        /// later changes to eventId or rivalId do not change what they return.
        /// </summary>
        public string name
        {
            get
            {
                return rivalData.name;
            }
        }

        public int characterId
        {
            get
            {
                return rivalData.characterId;
            }
        }

        public Const.CharacterType characterType
        {
            get
            {
                return rivalData.characterType;
            }
        }

        public Const.MinigameType minigameType
        {
            get
            {
                return rivalData.minigameType;
            }
        }
    }
}
