/*
 * Holds user_unlocked_avatars as a list, which stays null rather than empty when the key is
 * missing.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
  [Serializable]
  public class AvatarListResponse : AbstractEntity
  {
    [JsonProperty("user_unlocked_avatars")]
    public List<UserUnlockedAvatarLargeData> userUnlockedAvatars;
  }
}
