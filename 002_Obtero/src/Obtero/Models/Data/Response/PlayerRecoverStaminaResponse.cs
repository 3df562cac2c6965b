namespace Obtero.Models.Data.Response
{
    using System;
    using Newtonsoft.Json;

    /// <summary>選手のスタミナを回復する</summary> 
    [Serializable]
    public class PlayerRecoverStaminaResponse : AbstractEntity
    {
        /// <summary>選手情報</summary>
        [JsonProperty("player")]
        public PlayerNormalData player;
        /// <summary>本日のスタミナ回復可能残回数</summary>
        [JsonProperty("remain_stamina_recovery_count")]
        public int remainStaminaRecoveryCount;
    }
}
