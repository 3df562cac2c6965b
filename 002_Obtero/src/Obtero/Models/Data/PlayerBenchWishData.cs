/*
 * Pairs a player id with a bench-wish status from JSON.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
    [Serializable]
    public class PlayerBenchWishData : AbstractEntity {
        [JsonProperty("player_id")]
        public long playerId;

        [JsonProperty("status")]
        public Status status;

        public PlayerBenchWishData()
        {
        }

        /// <summary>
        /// No member has the value 0, so an unset status (default 0) matches neither Enabled nor
        /// Disabled.
        /// </summary>
        public enum Status
        {
            Enabled = 1,
            Disabled = 2,
        }
    }
}
