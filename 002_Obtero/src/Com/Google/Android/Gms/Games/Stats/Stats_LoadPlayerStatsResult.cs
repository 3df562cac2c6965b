/*
 * A Result that also carries the loaded PlayerStats, so status and stats arrive together.
 */
#pragma warning disable 0108
namespace Com.Google.Android.Gms.Games.Stats {
  public interface Stats_LoadPlayerStatsResult : global::Com.Google.Android.Gms.Common.Api.Result {
    global::Com.Google.Android.Gms.Games.Stats.PlayerStats getPlayerStats();
  }
}
#pragma warning restore 0108
