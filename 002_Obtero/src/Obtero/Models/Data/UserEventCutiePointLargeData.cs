/*
 * Adds a cutie id to an event point record.
 */
using Obtero.Common;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
    [Serializable]
    public class UserEventCutiePointLargeData : UserEventPointLargeData
    {

        [JsonProperty("cutie_id")]
        public int cutieId;

        public UserEventCutiePointLargeData() {}

        /// <summary>
        /// Copies the base point fields from a plain event point record and leaves cutieId
        /// unchanged, so it has to be set separately.
        /// </summary>
        public virtual void Merge(UserEventPointLargeData data) {
            id = data.id;
            eventId = data.eventId;
            type = data.type;
            point = data.point;
            termNumber = data.termNumber;
            createdAt = data.createdAt;
            updatedAt = data.updatedAt;
            userId = data.userId;
        }
    }
}
