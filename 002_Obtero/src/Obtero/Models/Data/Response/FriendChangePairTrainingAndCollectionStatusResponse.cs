/*
 * Same shape as the favourite-status reply: a 64-bit target id and a status flag read through
 * BoolConverter, here for pair training and collection.
 */
using System;
using Newtonsoft.Json;

using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class FriendChangePairTrainingAndCollectionStatusResponse : AbstractEntity
    {
        [JsonProperty("target_id")]

        public Int64 targetId;

        [JsonProperty("status")]
        [JsonConverter(typeof(Obtero.Models.Data.Response.BoolConverter))]

        public Boolean status;
    }
}
