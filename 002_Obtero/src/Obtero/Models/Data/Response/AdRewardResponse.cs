/*
 * Maps the ad reward reply's message text and today_remaining_times count onto fields.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
  [Serializable]
  public class AdRewardResponse : AbstractEntity {
    [JsonProperty("message")]
    public string message;
    [JsonProperty("today_remaining_times")]
    public int todayRemainingTimes;
  }
}
