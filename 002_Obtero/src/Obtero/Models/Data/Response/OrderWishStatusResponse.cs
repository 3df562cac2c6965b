namespace Obtero.Models.Data.Response
{
    using System;
    using Newtonsoft.Json;

    /// <summary>注文の願い事状況取得API返却データ</summary>
    [Serializable]
    public class OrderWishStatusResponse : AbstractEntity
    {
        /// <summary>注文の願い事情報</summary>
        [JsonProperty("order_wish_data")]
        public OrderWishData orderWishData;
    }
}
