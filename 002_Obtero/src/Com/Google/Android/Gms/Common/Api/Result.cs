/*
 * Result contract exposing a Status; warning 0108 on hidden members is suppressed.
 */
#pragma warning disable 0108
namespace Com.Google.Android.Gms.Common.Api {
  public interface Result {
    global::Com.Google.Android.Gms.Common.Api.Status getStatus();
  }
}
#pragma warning restore 0108
