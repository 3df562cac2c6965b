/*
 * Player-stats contract: loadPlayerStats takes an API client and a bool flag and returns a pending
 * result of Stats_LoadPlayerStatsResultObject.
 */
#pragma warning disable 0108
namespace Com.Google.Android.Gms.Games.Stats {
  public interface Stats {
    global::Com.Google.Android.Gms.Common.Api.PendingResult<global::Com.Google.Android.Gms.Games.Stats.Stats_LoadPlayerStatsResultObject> loadPlayerStats(global::Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
  }
}
#pragma warning restore 0108
