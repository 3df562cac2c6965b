/*
 * Maps one showdown action for a user's team in an event, with opponent status and raw and final
 * points, and adds client-only play state. playingStatus is JsonIgnore and set to NotPlayed by the
 * constructor, so it is never read from the server. IsExpiredForPlaying measures a five-minute
 * play window from updatedAt.
 */
using System;
using Beltelio.Util;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class UserShowdownActionData : AbstractEntity, IdentifiableLongEntity, DateModifiedAuditEntity
    {
        /// <summary>
        /// Numbered from 1, so a default value of 0 matches none of the members.
        /// </summary>
        public enum OpponentStatus
        {
            /// <summary>
            /// 全滅していない
            /// </summary>
            Alive = 1,

            /// <summary>
            /// 全滅した
            /// </summary>
            Destroyed = 2,

            /// <summary>
            /// 全敵滅した
            /// </summary>
            AllDestroyed = 3,
        }

        /// <summary>
        /// NotPlayed is 0, the enum default, which matches what the constructor assigns.
        /// </summary>
        public enum PlayingStatus
        {
            /// <summary>
            /// 未 または エラー
            /// </summary>
            NotPlayed = 0,

            /// <summary>
            /// 遊び中
            /// </summary>
            Playing = 1,

            /// <summary>
            /// 遊んだ
            /// </summary>
            Played = 2,

            /// <summary>
            /// スキップ
            /// </summary>
            Skipped = 3,
        }

        private long _id;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        public UserShowdownActionData()
        {
            playingStatus = PlayingStatus.NotPlayed;
        }

        [JsonProperty("user_id")]
        public long userId;

        [JsonProperty("team_id")]
        public int teamId;

        [JsonProperty("event_id")]
        public int eventId;

        [JsonProperty("showdown_opponent_status")]
        public OpponentStatus showdownOpponentStatus;

        [JsonProperty("raw_point")]
        public long rawPoint;

        [JsonProperty("point")]
        public long point;

        /// <summary>
        /// Nullable, so a missing or null key leaves null rather than 0.
        /// </summary>
        [JsonProperty("upgraded_level")]
        public int? upgradedLevel;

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

        [JsonIgnore]
        public PlayingStatus playingStatus { get; set; }

        private const int _playableMinutes = 5;

        /// <summary>
        /// プレイ中で有効期限切れか
        /// </summary>
        public bool IsExpiredForPlaying()
        {
            // Example: with updatedAt 12:00 and now 12:06, 12:05 < 12:06 gives true. At exactly
            // 12:05 the result is still false because the comparison is strict.
            return this.updatedAt.AddMinutes(_playableMinutes) < DateTimeUtil.Now;
        }
    }
}
