/*
 * Stamina reply: a PlayerNormalData snapshot plus how many stamina recoveries remain.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class PlayerStaminaInfoResponse : AbstractEntity {
        [JsonProperty("player")]
        public PlayerNormalData player;

        /// <summary>
        /// Int, so a missing key reads as 0 recoveries left.
        /// </summary>
        [JsonProperty("remain_stamina_recovery_count")]
        public int remainStaminaRecoveryCount;
    }
}
