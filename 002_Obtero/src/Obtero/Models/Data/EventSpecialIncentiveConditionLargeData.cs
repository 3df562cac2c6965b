/*
 * Master-data row giving how many points of one kind are needed to earn an event special incentive
 * during one term, filled from JSON by Newtonsoft.Json. Because point is a long, required totals
 * beyond the int range still fit.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    /// <summary>イベント特別報酬の、公開期間ごとの獲得条件のマスタ</summary>
    [Serializable]
    public class EventSpecialIncentiveConditionLargeData : AbstractEntity, IdentifiableEntity
    {
        private int _id;

        /// <summary>イベント特別報酬ID</summary>
        [JsonProperty("event_special_incentive_product_id")]
        public int eventSpecialIncentiveProductId;

        /// <summary>公開期間番号</summary>
        [JsonProperty("term_number")]
        public int termNumber;

        /// <summary>数えるポイントの種類</summary>
        [JsonProperty("point_type")]
        public int pointType;

        /// <summary>必要なポイント</summary>
        [JsonProperty("point")]
        public long point;

        /// <summary>ID</summary>
        [JsonProperty("id")]
        public virtual int id {
            get { return _id; }
            set { _id = value; }
        }

        public Const.EventPointType GetPointType()
        {
            // Plain cast with no range check, so a pointType missing from the enum yields an
            // unnamed enum value rather than an error.
            return (Const.EventPointType)pointType;
        }
    }
}
