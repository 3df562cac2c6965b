/*
 * Callback contract that receives a finished result of type R, which must implement Result.
 */
#pragma warning disable 0108
namespace Com.Google.Android.Gms.Common.Api {
  public interface ResultCallback<R> where R : global::Com.Google.Android.Gms.Common.Api.Result {
    void onResult(R arg_Result_1);
  }
}
#pragma warning restore 0108
