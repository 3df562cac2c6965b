/*
 * Holds a user's derby record: event and derby ids, an accumulated point total and a best
 * distance, along with an id and created and updated timestamps. derbyData looks up its derby
 * master record using the practice id from the current PracticeState, not derbyId. The two update
 * methods overwrite the stored values directly.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;
using Obtero.Models.State;
using Obtero.Common;
using Obtero.Service;

namespace Obtero.Models.Data
{
    [Serializable]
    public class UserDerbyLargeData : AbstractEntity, IdentifiableLongEntity, DateModifiedAuditEntity
    {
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

        [JsonProperty("event_id")]
        public int eventId;
        [JsonProperty("derby_id")]
        public int derbyId;

        [JsonProperty("user_id")]
        public long userId;

        [JsonProperty("derby_sum_point")]
        public long derbySumPoint;

        [JsonProperty("derby_max_distance")]
        public float derbyMaxDistance;

        // 練習に使っているマスターデーター
        private DerbyLargeData _derbyData;

        [JsonIgnore]
        public DerbyLargeData derbyData
        {
            get
            {
                // A service instance is created and the practice state is read on every access,
                // even after the result has been cached.
                PracticeState state = PracticeDerbyServiceGenerated.New().GetState();
                int practiceId = state.practice.id;
                // Only the practice id seen on the first access matters, because the lookup result
                // is cached afterwards.
                if (_derbyData == null)
                {
                    _derbyData = MasterDataManager.GetDerby(practiceId);
                }
                return _derbyData;
            }
        }

        /// <summary>
        /// 成功回数更新
        /// </summary>
        public void UpdateSuccessCount( long count ) {
            // Replaces the total with count without comparing it to the previous value, so any
            // best-value logic belongs to the caller.
            derbySumPoint = count;
        }

        /// <summary>
        /// 最高記録距離更新
        /// </summary>
        public void UpdateMaxDistance ( float distance ) {
            // Overwrites the best distance unconditionally, even when the new distance is smaller.
            derbyMaxDistance = distance;
        }

        public UserDerbyLargeData() { }
    }
}
