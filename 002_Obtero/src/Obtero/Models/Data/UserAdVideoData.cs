/*
 * Records when the ad video for one reward id can next be played, and tells whether it can be
 * played now.
 */
using System;
using Newtonsoft.Json;
using Beltelio.Util;

namespace Obtero.Models.Data {
  [Serializable]
  public class UserAdVideoData : AbstractEntity {
    [JsonProperty("ad_video_reward_id")]
    public int adVideoRewardId;
    [JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
    [JsonProperty("available_at")]
    public DateTime availableAt;

    /// <summary>
    /// Uses Equals against the string "0", so the video counts as available only when
    /// RemainingTimeNumber returns exactly that string for availableAt.
    /// </summary>
    public bool IsAvailable() {
      // 再生可能0で判定
      return DateTimeUtil.RemainingTimeNumber(availableAt).Equals("0");
    }
  }
}
