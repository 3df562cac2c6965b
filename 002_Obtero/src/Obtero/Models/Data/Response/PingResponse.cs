namespace Obtero.Models.Data.Response
{
    using System;
    using Newtonsoft.Json;

    /// <summary>PING取得API返却データ</summary>
    [Serializable]
    public class PingResponse : AbstractEntity
    {
        /// <summary>現在Tick値</summary>
        [JsonProperty("tick")]
        public int tick;
    }
}
