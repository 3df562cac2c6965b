/*
 * Short profile reply: a simple player record and a friend status as an int, which is 0 when the
 * key is missing.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class ProfileSimpleResponse : AbstractEntity {
        [JsonProperty("player")]
        public ProfilePlayerSimpleData player;

        [JsonProperty("friend_status")]
        public int friendStatus;
    }
}
