/*
 * Maps the user's cabinet game items and, in a separate list, the long ids under
 * locked_user_cabinet_game_item_ids.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
  [Serializable]
  public class CabinetGameItemListResponse : AbstractEntity {
    [JsonProperty("user_cabinet_game_items")]
    public List<UserCabinetGameItemData> userCabinetGameItems;
    [JsonProperty("locked_user_cabinet_game_item_ids")]
    public List<long> lockedUserCabinetGameItemIds;
  }
}
