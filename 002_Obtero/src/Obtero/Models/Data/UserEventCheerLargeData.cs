/*
 * Holds a timed event cheer bonus for a user: its type, a ratio and an expiry time.
 */
using Beltelio.Util;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
    [Serializable]
    public class UserEventCheerLargeData : AbstractEntity, IdentifiableLongEntity
    {
        public enum Type
        {
            ExperienceImprovement = 1, //経験値アップ
            LoveCard = 2, //恋人カードドロップ率up
        }

        #region Properties(@IdentifiableLongEntity)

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
        #endregion

        [JsonProperty("type")]
        public Type type;
        [JsonProperty("event_id")]
        public int eventId;
        [JsonProperty("ratio")]
        public float ratio;
        [JsonProperty("expired_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public DateTime expiredAt;

        /// <summary>
        /// 有効
        /// </summary>
        public bool IsEnable()
        {
            // The check is strict, so the bonus stops being active at the exact moment of
            // expiredAt.
            return DateTimeUtil.Now < expiredAt;
        }
    }
}
