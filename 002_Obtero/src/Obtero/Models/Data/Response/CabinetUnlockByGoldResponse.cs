/*
 * Maps the gold unlock reply: the user_cabinet and locked_cabinet objects, and after_gold as an
 * int.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
  [Serializable]
  public class CabinetUnlockByGoldResponse : AbstractEntity {
    [JsonProperty("user_cabinet")]
    public UserCabinetData userCabinet;
    [JsonProperty("locked_cabinet")]
    public CabinetData lockedCabinet;
    [JsonProperty("after_gold")]
    public int afterGold;
  }
}
