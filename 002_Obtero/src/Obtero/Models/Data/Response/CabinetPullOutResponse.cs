/*
 * Maps the user_game_items array from the cabinet pull-out reply onto a list.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
  [Serializable]
  public class CabinetPullOutResponse : AbstractEntity {
    [JsonProperty("user_game_items")]
    public List<UserGameItemLargeData> userGameItems;
  }
}
