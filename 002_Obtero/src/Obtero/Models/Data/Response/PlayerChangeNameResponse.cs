namespace Obtero.Models.Data.Response
{
    using System;
    using Newtonsoft.Json;

    /// <summary>選手の名前を変更する</summary> 
    [Serializable]
    public class PlayerChangeNameResponse : AbstractEntity
    {
        /// <summary>選手情報</summary>
        [JsonProperty("player")]
        public PlayerLargeData player;
    }
}
