/*
 * Reply model listing wished positions, an optional suspension time and bench wish data; the time
 * passes through the project's DateTimeConverter rather than Json.NET's default date handling.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using static Obtero.Const;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class PositionWishListResponse : AbstractEntity {
        [JsonProperty("positions")]
        public List<Obtero.Const.WishPosition> positions;

        /// <summary>
        /// Nullable, so a reply without "suspend_at" leaves null instead of DateTime.MinValue.
        /// </summary>
        [JsonProperty("suspend_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public DateTime? suspendAt;

        [JsonProperty("player_bench_wish")]
        public PlayerBenchWishData playerBenchWish;
    }
}
