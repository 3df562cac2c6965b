/*
 * Decoded reply naming the target by a 64-bit id and giving its favourite status as a boolean read
 * through BoolConverter.
 */
using System;
using Newtonsoft.Json;

using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class FriendChangeFavoriteStatusResponse : AbstractEntity
    {
        [JsonProperty("target_id")]

        public Int64 targetId;

        [JsonProperty("status")]
        [JsonConverter(typeof(Obtero.Models.Data.Response.BoolConverter))]

        public Boolean status;
    }
}
