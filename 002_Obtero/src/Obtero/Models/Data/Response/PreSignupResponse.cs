/*
 * Reply carrying a registration flag, converted by BoolConverter, and a token string.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class PreSignupResponse : AbstractEntity {
        [JsonProperty("is_registered")]
        [JsonConverter(typeof(BoolConverter))]
        public bool isRegistered;

        [JsonProperty("token")]
        public string token;
    }
}
