/*
 * Holds the ad_video_token string from the prepare-play reply.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
  [Serializable]
  public class AdVideoPreparePlayResponse : AbstractEntity {
    [JsonProperty("ad_video_token")]
    public string adVideoToken;
  }
}
