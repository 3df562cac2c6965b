/*
 * Reply body mapped by Json.NET: one PlayerLargeData read from the "player" key, left null if the
 * key is absent.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class PlayerRemoveResponse : AbstractEntity {
        [JsonProperty("player")]
        public PlayerLargeData player;
    }
}
