/*
 * Reads is_registerable through BoolConverter, so the value 1 means true, and reads a message
 * string.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
  [Serializable]
  public class CheckDeviceResponse : AbstractEntity
  {
    [JsonProperty("is_registerable")]
    [JsonConverter(typeof(BoolConverter))]
    public bool isRegisterable;
    [JsonProperty("message")]
    public string message;
  }
}
