/*
 * Decoded reply with a physical value, the time it was updated and one fishing result record.
 */
using System;
using Newtonsoft.Json;

using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class FishingStartResponse : AbstractEntity
    {
        [JsonProperty("current_physical")]

        public Int32 currentPhysical;

        /// <summary>
        /// Parsed by the project's DateTimeConverter, not by Newtonsoft's default date handling,
        /// and a missing key leaves DateTime's default value.
        /// </summary>
        [JsonProperty("physical_updated_at")]
        [JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]

        public DateTime physicalUpdatedAt;

        [JsonProperty("fishing_result")]

        public FishingResultInfoData fishingResult;
    }
}
