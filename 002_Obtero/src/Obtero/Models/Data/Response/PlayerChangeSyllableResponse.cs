namespace Obtero.Models.Data.Response
{
    using System;
    using Newtonsoft.Json;

    /// <summary>選手の音を変更する</summary> 
    [Serializable]
    public class PlayerChangeSyllableResponse : AbstractEntity
    {
        /// <summary>選手情報</summary>
        [JsonProperty("player")]
        public PlayerNormalData player;
    }
}
