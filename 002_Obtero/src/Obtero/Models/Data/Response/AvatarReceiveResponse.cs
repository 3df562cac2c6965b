/*
 * Maps the players array from the avatar receive reply onto a list of PlayerLargeData.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
  [Serializable]
  public class AvatarReceiveResponse : AbstractEntity
  {
    [JsonProperty("players")]
    public List<PlayerLargeData> players;
  }
}
