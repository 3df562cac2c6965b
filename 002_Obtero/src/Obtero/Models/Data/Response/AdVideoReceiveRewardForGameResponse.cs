/*
 * Maps the after_receiving_reward_user JSON object onto an AfterReceivingRewardUserData field.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
  [Serializable]
  public class AdVideoReceiveRewardForGameResponse : AbstractEntity {
    [JsonProperty("after_receiving_reward_user")]
    public AfterReceivingRewardUserData afterReceivingRewardUser;
  }
}
