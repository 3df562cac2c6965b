/*
 * Holds the current_physical value after a showdown start and its update time, with the time
 * parsed by DateTimeConverter.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class ShowdownStartResponse : AbstractEntity
    {
        [JsonProperty ("current_physical")]
        public int currentPhysical;
        
        [JsonConverter (typeof(DateTimeConverter))]
        [JsonProperty ("physical_updated_at")]
        public DateTime physicalUpdatedAt;
    }
}
