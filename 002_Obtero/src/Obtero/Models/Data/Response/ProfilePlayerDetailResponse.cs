/*
 * Player profile detail reply; besides the player, it still maps two trophy fields marked
 * Obsolete.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class ProfilePlayerDetailResponse : AbstractEntity {
        [JsonProperty("player")]
        public ProfilePlayerDetailPlayerData player;

        /// <summary>
        /// The Obsolete attribute does not stop Json.NET from filling the field.
        /// </summary>
        [JsonProperty("trophy")]
        [Obsolete]
        public PlayerTrophyLargeData trophy;

        [JsonProperty("trophy_count")]
        [Obsolete]
        public int trophyCount;
    }
}
