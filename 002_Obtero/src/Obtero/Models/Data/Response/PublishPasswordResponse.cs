/*
 * Reply carrying a password string from the server, which is null if the key is missing.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class PublishPasswordResponse : AbstractEntity {
        [JsonProperty("password")]
        public string password;
    }
}
