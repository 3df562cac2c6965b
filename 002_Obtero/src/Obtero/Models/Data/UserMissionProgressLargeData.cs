/*
 * Maps a user's progress on one mission and decides where it is exported. status and
 * cumulateStatus arrive as plain ints and are compared with the nested enums by casting. IsCleared
 * drives exportKey, and identity exposes the progress id for IReadControllable.
 */
using System;
using Beltelio.Util;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class UserMissionProgressLargeData : AbstractEntity, IdentifiableEntity, DateModifiedAuditEntity,
        IReadControllable
    {
        private int _id;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        public UserMissionProgressLargeData()
        {
        }

        [JsonProperty("id")]
        public virtual int id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Values start at 1, so a status of 0 matches no member. Only Cleared (2) is checked by
        /// the code below.
        /// </summary>
        public enum Status
        {
            /// <summary>
            /// 進行中
            /// </summary>
            Running = 1,

            /// <summary>
            /// 達成
            /// </summary>
            Cleared = 2,

            /// <summary>
            /// 完了
            /// </summary>
            Completed = 3,

            /// <summary>
            /// 期限切れ
            /// </summary>
            Expired = 4,

            /// <summary>
            /// 実質削除（簡易キャンセル）
            /// </summary>
            Canceled = 5,
        }

        /// <summary>
        /// Starts at 0 for None, unlike Status. No code here compares cumulateStatus with it.
        /// </summary>
        public enum CumulateStatus
        {
            /// <summary>
            /// 対象外
            /// </summary>
            None = 0,

            /// <summary>
            /// 達成
            /// </summary>
            Cleared = 1,

            /// <summary>
            /// 完了
            /// </summary>
            Completed = 2,
        }
        
        [JsonProperty("user_id")]
        public long userId;

        [JsonProperty("mission_id")]
        public int missionId;

        [JsonProperty("mission_value")]
        public int missionValue;

        [JsonProperty("status")]
        public int status;

        [JsonProperty("cumulate_status")]
        public int cumulateStatus;

        /// <summary>
        /// Nullable, so a missing or null key leaves null rather than DateTime.MinValue.
        /// </summary>
        [JsonProperty("expired_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public DateTime? expiredAt;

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
        /// True only for status 2. Completed (3) and every other value return false.
        /// </summary>
        public bool IsCleared()
        {
            return status == (int)Status.Cleared;
        }


        #region EntityConversion

        /// <summary>
        /// Example: status 2 is exported under missionCompletedData, while status 1 or 3 is
        /// exported under missionData.
        /// </summary>
        public string exportKey => IsCleared() ? "missionCompletedData" : "missionData";
        public int identity => id;

        #endregion
    }
}
