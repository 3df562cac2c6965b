/*
 * Holds team_id as a nullable int, so an absent or null value stays null.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
  [Serializable]
  public class ApplyingTeamResponse : AbstractEntity {
    [JsonProperty("team_id")]
    public int? teamId;
  }
}
