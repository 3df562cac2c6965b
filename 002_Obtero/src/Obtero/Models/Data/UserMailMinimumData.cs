/*
 * Defines the JSON shape of a mail summary and of a separate sequence-number record. The summary
 * maps snake_case keys to fields. It keeps id and both timestamps behind virtual properties over
 * private backing fields, and parses the timestamps with DateTimeConverter. The sequence record
 * repeats only the three numbering keys.
 */
using System;
using Beltelio.Util;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class UserMailMinimumData : AbstractEntity, IdentifiableLongEntity, DateModifiedAuditEntity
    {
        /// <summary>
        /// Backing fields for the virtual id, createdAt and updatedAt properties. The JSON
        /// attributes sit on the properties, so serialization goes through those properties and not
        /// through these fields.
        /// </summary>
        private long _id;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        public UserMailMinimumData()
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

        [JsonProperty("mail_id")]
        public int mailId;

        [JsonProperty("sender_id")]
        public long senderId;

        [JsonProperty("category_type")]
        public int categoryType;

        /// <summary>
        /// Read straight into the Const.CharacterType enum. categoryType, by contrast, stays a
        /// plain int.
        /// </summary>
        [JsonProperty("character_type")]
        public Const.CharacterType characterType;

        [JsonProperty("character_id")]
        public int characterId;

        [JsonProperty("subject")]
        public string subject;

        [JsonProperty("sender_name")]
        public string senderName;

        [JsonProperty("attrs")]
        public UserMailAttrsData attrs;

        /// <summary>
        /// seqNumber, categorySeqNumber and categoryType use the same keys as
        /// UserMailSeqNumberData, so the same payload fragment can fill either type.
        /// </summary>
        [JsonProperty("seq_number")]
        public int seqNumber;

        [JsonProperty("category_seq_number")]
        public int categorySeqNumber;

        [JsonProperty("view_type")]
        public SubjectItemDataBase.ViewType viewType;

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

    /// <summary>
    /// Carries only the numbering keys, with no id or timestamps.
    /// </summary>
    [Serializable]
    public class UserMailSeqNumberData : AbstractEntity
    {
        public UserMailSeqNumberData()
        {
        }

        [JsonProperty("seq_number")]
        public int seqNumber;

        [JsonProperty("category_seq_number")]
        public int categorySeqNumber;

        [JsonProperty("category_type")]
        public int categoryType;
    }
}
