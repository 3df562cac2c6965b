/*
 * Maps the player_bench_wish object from the bench wish submit reply onto a typed field.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
  [Serializable]
  public class BenchWishSubmitResponse : AbstractEntity {
    [JsonProperty("player_bench_wish")]
    public PlayerBenchWishData playerBenchWish;
  }
}
