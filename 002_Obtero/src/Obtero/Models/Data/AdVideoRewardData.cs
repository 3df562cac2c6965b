/*
 * JSON-mapped ad video reward record holding a reward type, amount, platform type, an id and a
 * validity period. The id and both period dates are virtual properties over private fields, while
 * the other values are public fields the serializer fills directly.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data {
    [Serializable]
    public class AdVideoRewardData : AbstractEntity,
        IdentifiableEntity,
        TermEntity {
        private System.Int32 _id;

        // 有効期間（開始）
        private System.DateTime _startAt;

        // 有効期間（終了）
        private System.DateTime _endAt;

        // 報酬種類 -> Const.AdVideoRewardType
        [JsonProperty("type")]
        public Const.AdVideoRewardType type;

        // 数量
        [JsonProperty("amount")]
        public int amount;

        // プラットフォーム種類 -> Const.AdVideoPlatformType
        [JsonProperty("platform_type")]
        public Const.AdVideoPlatformType platformType;

        public AdVideoRewardData() {
        }

        [JsonProperty("id")]
        public virtual int id {
            get { return this._id; }
            set { this._id = value; }
        }

        /// <summary>
        /// Both period dates are read and written through DateTimeConverter instead of the default
        /// JSON date handling, so the JSON form must be one that converter accepts.
        /// </summary>
        [JsonConverter(typeof(DateTimeConverter))]
        [JsonProperty("start_at")]
        public virtual System.DateTime startAt {
            get { return this._startAt; }
            set { this._startAt = value; }
        }

        [JsonConverter(typeof(DateTimeConverter))]
        [JsonProperty("end_at")]
        public virtual System.DateTime endAt {
            get { return this._endAt; }
            set { this._endAt = value; }
        }
    }
}
