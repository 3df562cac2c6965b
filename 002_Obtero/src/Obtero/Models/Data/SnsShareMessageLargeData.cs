/*
 * Master record for one share message and the service it targets, read from JSON by snake_case
 * keys. The id is a virtual property over _id.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    /// <summary>SNS共有メッセージのマスタ</summary>
    [Serializable]
    public class SnsShareMessageLargeData : AbstractEntity, IdentifiableEntity
    {
        /// <summary>共有先のSNS</summary>
        public enum SnsType
        {
            /// <summary>
            /// Values start at 1, so a record whose JSON lacks sns_type reads as 0, which names no
            /// member.
            /// </summary>
            Twitter = 1,
            Facebook = 2,
            Line = 3,
            Lobi = 4,
        }

        private int _id;

        /// <summary>共有先</summary>
        [JsonProperty("sns_type")]
        public SnsType snsType;

        /// <summary>メッセージ</summary>
        [JsonProperty("message")]
        public string message;

        /// <summary>ID</summary>
        [JsonProperty("id")]
        public virtual int id {
            get { return _id; }
            set { _id = value; }
        }
    }
}
