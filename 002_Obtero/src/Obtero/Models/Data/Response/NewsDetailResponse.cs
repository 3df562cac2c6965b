namespace Obtero.Models.Data.Response
{
    using System;
    using Newtonsoft.Json;

    /// <summary>お知らせ詳細取得API返却データ</summary>
    [Serializable] public class NewsDetailResponse : AbstractEntity
    {
        /// <summary>お知らせ情報</summary>
        [JsonProperty("news")]
        public NewsLargeData news;
    }
}
