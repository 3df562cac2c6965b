/*
 * Practice start reply with the current physical value, the time it was updated and a coin count.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class PracticeStartResponse : AbstractEntity {
        [JsonProperty("current_physical")]
        public int currentPhysical;

        /// <summary>
        /// Goes through DateTimeConverter; a missing key leaves DateTime.MinValue.
        /// </summary>
        [JsonProperty("physical_updated_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public DateTime physicalUpdatedAt;

        [JsonProperty("coin")]
        public int coin;
    }
}
