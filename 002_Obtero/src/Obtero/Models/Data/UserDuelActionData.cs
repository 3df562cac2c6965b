/*
 * Holds a user's duel action record from the server, including team, batting points and pitching
 * points. playingStatus exists only on the client because JSON ignores it, and the constructor
 * starts it at NotPlayed. IsExpiredForPlaying treats the action as playable for five minutes after
 * updatedAt.
 */
using System;
using Beltelio.Util;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
    [Serializable]
    public class UserDuelActionData : AbstractEntity, IdentifiableLongEntity, DateModifiedAuditEntity
    {
		public enum PlayingStatus {
			NotPlayed,
			Playing,
			Played,
			Skipped,
		}

        #region Properties(@IdentifiableLongEntity @DateModifiedAuditEntity)

        private long _id;

        [JsonProperty("id")]
        public virtual long id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

		[JsonProperty("event_id")]
		public int eventId;

        private DateTime _createdAt;

        [JsonProperty("created_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public virtual DateTime createdAt
        {
            get
            {
                return _createdAt;
            }
            set
            {
                _createdAt = value;
            }
        }

        private DateTime _updatedAt;

        [JsonProperty("updated_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public virtual DateTime updatedAt
        {
            get
            {
                return _updatedAt;
            }
            set
            {
                _updatedAt = value;
            }
        }

        #endregion

		[JsonProperty("user_id")]
		public long userId;
		[JsonProperty("team_id")]
		public int teamId;
        [JsonProperty("batting_point")]
        public int battingPoint;
        [JsonProperty("pitching_point")]
        public int pitchingPoint;

		/// <summary>
		/// プレイ状況
		/// </summary>
		[JsonIgnore]
		public PlayingStatus playingStatus { get; set; }

		/// <summary>
		/// Number of minutes after updatedAt during which the action still counts as playable.
		/// </summary>
		const int _playableMinutes = 5;

		public UserDuelActionData() {
			// JSON never sets this property, so a deserialized record also starts as NotPlayed.
			playingStatus = PlayingStatus.NotPlayed;
		}

		/// <summary>
		/// プレイ可能時間を超過してるかどうか
		/// </summary>
		public bool IsExpiredForPlaying(){
			// The comparison is strict: with updatedAt at 12:00, the action is still playable at
			// exactly 12:05 and expired at 12:05:01.
			return updatedAt.AddMinutes(_playableMinutes) < DateTimeUtil.Now;
		}
    }
}
