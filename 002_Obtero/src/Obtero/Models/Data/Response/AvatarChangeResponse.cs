/*
 * Maps the user and player objects from the avatar change reply onto typed fields.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
  [Serializable]
  public class AvatarChangeResponse : AbstractEntity
  {
    [JsonProperty("user")]
    public UserLargeData user;
    [JsonProperty("player")]
    public PlayerLargeData player;
  }
}
