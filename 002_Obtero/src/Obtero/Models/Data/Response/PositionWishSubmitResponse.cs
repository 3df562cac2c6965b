/*
 * Reply model with the same positions list and suspension time as PositionWishListResponse, but
 * without the bench wish data.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using static Obtero.Const;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class PositionWishSubmitResponse : AbstractEntity {
        [JsonProperty("positions")]
        public List<Obtero.Const.WishPosition> positions;

        [JsonProperty("suspend_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public DateTime? suspendAt;
    }
}
