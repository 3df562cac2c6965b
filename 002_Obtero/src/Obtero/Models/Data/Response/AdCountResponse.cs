/*
 * Maps today_remaining_times and today_total_times from the ad count reply onto two int fields.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
  [Serializable]
  public class AdCountResponse : AbstractEntity {
    [JsonProperty("today_remaining_times")]
    public int todayRemainingTimes;
    [JsonProperty("today_total_times")]
    public int todayTotalTimes;
  }
}
