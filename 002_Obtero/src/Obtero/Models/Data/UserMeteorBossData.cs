/*
 * Represents a user's active meteor boss. It holds server fields for event, boss id, expiry and
 * life, plus MasterDataManager lookups that chain boss to group to meteor. GetMeteorSubType and
 * GetLotsData choose between the normal and the inverted meteor by the fever flag. The expiry
 * helpers compare expiredAt with DateTimeUtil.Now. Life values are clamped at zero when set, and
 * GetRemainTimeText turns the remaining time into a minutes:seconds label.
 */
using System;
using Beltelio.Util;
using Obtero.Common;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class UserMeteorBossData : AbstractEntity, UserMeteorBossDataEntity, IdentifiableLongEntity,
        DateModifiedAuditEntity
    {
        private long _id;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        public UserMeteorBossData()
        {
        }

        [JsonProperty("event_id")]
        public int eventId;

        [JsonProperty("user_id")]
        public long userId;

        [JsonProperty("meteor_boss_id")]
        public int meteorBossId;

        /// <summary>
        /// Uses the fully qualified converter because the Response namespace is not imported here.
        /// </summary>
        [JsonProperty("expired_at")]
        [JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
        public DateTime expiredAt;

        [JsonProperty("id")]
        public virtual long id
        {
            get { return _id; }
            set { _id = value; }
        }

        [JsonProperty("created_at")]
        [JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
        public virtual DateTime createdAt
        {
            get { return _createdAt; }
            set { _createdAt = value; }
        }

        [JsonProperty("updated_at")]
        [JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
        public virtual DateTime updatedAt
        {
            get { return _updatedAt; }
            set { _updatedAt = value; }
        }

        /// <summary>
        /// Goes negative once expiredAt has passed; GetRemainTimeText clamps that to zero.
        /// </summary>
        public TimeSpan GetRemainTime()
        {
            return (this.expiredAt - DateTimeUtil.Now);
        }

        /// <summary>
        /// The comparison is strict, so at the exact expiry instant the boss is not yet expired.
        /// </summary>
        public bool IsExpired()
        {
            return (this.expiredAt < DateTimeUtil.Now);
        }

        /// <summary>
        /// These lookups run on every read and nothing is cached. meteorData yields null when the
        /// group lookup does. invertedMeteorData yields null when invertedMeteorId is zero or
        /// negative.
        /// </summary>
        [JsonIgnore]
        public MeteorBossData meteorBossData => MasterDataManager.GetMeteorBoss(meteorBossId);

        [JsonIgnore]
        public MeteorGroupData meteorGroupData => MasterDataManager.GetMeteorGroup(meteorBossData.meteorGroupId);

        [JsonIgnore]
        public MeteorData meteorData => (meteorGroupData != null) ? MasterDataManager.GetMeteor(meteorGroupData.meteorId):null;

        [JsonIgnore]
        public MeteorData invertedMeteorData => (meteorGroupData.invertedMeteorId > 0) ? MasterDataManager.GetMeteor(meteorGroupData.invertedMeteorId) : null;
        
        /// <summary>
        /// With isFever true but no inverted meteor, this falls through to the normal meteor; with
        /// neither meteor it returns None. Example: invertedMeteorId 0 with fever on gives the
        /// normal meteor's subType.
        /// </summary>
        public MeteorData.MeteorSubType GetMeteorSubType(bool isFever = false)
        {
            if (isFever && invertedMeteorData != null)
            {
                return invertedMeteorData.subType;
            }
            else if(meteorData != null)
            {
                return meteorData.subType;
            }

            return MeteorData.MeteorSubType.None;
        }

        /// <summary>
        /// Builds a new MeteorDrawnLotsData on each call. Fever draws from the inverted meteor with
        /// feverDropOddsData; otherwise it draws from the normal meteor with dropOddsData.
        /// </summary>
        public MeteorDrawnLotsData GetLotsData(bool isFever = false)
        {
            MeteorDrawnLotsData result = new MeteorDrawnLotsData();
            if (isFever)
            {
                result.DrawLots(invertedMeteorData, meteorBossData.feverDropOddsData);
            }
            else
            {
                result.DrawLots(meteorData, meteorBossData.dropOddsData);
            }
            return result;
        }

        #region 表示用

        private int _remainLife;

        private int _maxLife;
        
        /// <summary>
        /// Both setters clamp negatives to zero, so a server value of -5 is stored as 0.
        /// </summary>
        [JsonProperty("remain_life")]
        public int remainLife { get => _remainLife; set => _remainLife = (value < 0) ? 0 : value; }

        [JsonProperty("max_life")]
        public int maxLife { get => _maxLife; set => _maxLife = (value < 0) ? 0 : value; }

        /// <summary>
        /// エリア名
        /// </summary>
        public string bossAreaName => (meteorBossData != null) ? meteorBossData.title : string.Empty;

        /// <summary>
        /// Clamps negative time to zero. When an hour or more remains it prints total minutes,
        /// folding hours into minutes. Examples: 1h 15m 30s gives 75:30, 4m 7s gives 04:07, and an
        /// expired boss gives 00:00.
        /// </summary>
        public string GetRemainTimeText()
        {
            TimeSpan remain = GetRemainTime();
            TimeSpan zero = new TimeSpan(0, 0, 0);
            if (remain < zero) remain = zero;

            if (60 <= remain.TotalMinutes)
            {
                return String.Format("{0:00}:{1:00}", (int)remain.TotalMinutes, remain.Seconds);
            }
            else
            {
                return String.Format("{0:00}:{1:00}", remain.Minutes, remain.Seconds);
            }
        }
        #endregion
    }
}
