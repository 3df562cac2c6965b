/*
 * Master-data row for an event's reward list, filled from JSON by Newtonsoft.Json using the
 * JsonProperty names. Each row places one icon, name and explanation in one cell of the list,
 * keyed by event and cell position. The nullable ints iconPosition, iconBackgroundType,
 * productType and productNumber stay null when the JSON omits them or sends null, so readers must
 * check HasValue before use.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    /// <summary>イベントの報酬リストのマスタ。一行が、リストの一セルの一要素（アイコン・名前・説明）を表す。</summary>
    [Serializable]
    public class EventRewardListData : AbstractEntity, IdentifiableEntity
    {
        /// <summary>
        /// Backing field for the virtual id property; JSON fills it only through that property's
        /// setter.
        /// </summary>
        private int _id;

        /// <summary>イベントID</summary>
        [JsonProperty("event_id")]
        public int eventId;

        /// <summary>セルの位置</summary>
        [JsonProperty("cell_position")]
        public int cellPosition;

        /// <summary>要素の種類</summary>
        [JsonProperty("category")]
        public int category;

        /// <summary>アイコンの位置</summary>
        [JsonProperty("icon_position")]
        public int? iconPosition;

        /// <summary>アイコンの背景の種類</summary>
        [JsonProperty("icon_background_type")]
        public int? iconBackgroundType;

        /// <summary>見出し</summary>
        [JsonProperty("summary_name")]
        public string summaryName;

        /// <summary>名前</summary>
        [JsonProperty("caption")]
        public string caption;

        /// <summary>説明</summary>
        [JsonProperty("explanation")]
        public string explanation;

        /// <summary>商品の種類</summary>
        [JsonProperty("product_type")]
        public int? productType;

        /// <summary>商品の番号</summary>
        [JsonProperty("product_number")]
        public int? productNumber;

        /// <summary>ID</summary>
        [JsonProperty("id")]
        public virtual int id {
            get { return _id; }
            set { _id = value; }
        }
    }
}
