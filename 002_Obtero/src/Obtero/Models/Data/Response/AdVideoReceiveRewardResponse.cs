/*
 * Maps the user_ad_video and after_receiving_reward_user objects onto typed fields, and either one
 * stays null if its key is absent.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
  [Serializable]
  public class AdVideoReceiveRewardResponse : AbstractEntity {
    [JsonProperty("user_ad_video")]
    public UserAdVideoData userAdVideo;
    [JsonProperty("after_receiving_reward_user")]
    public AfterReceivingRewardUserData afterReceivingRewardUser;
  }
}
