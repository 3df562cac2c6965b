/*
 * Maps the user's cabinets, the locked_cabinet object and cabinet_league_id, which is nullable and
 * stays null when absent or null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
  [Serializable]
  public class CabinetListResponse : AbstractEntity {
    [JsonProperty("user_cabinets")]
    public List<UserCabinetData> userCabinets;
    [JsonProperty("locked_cabinet")]
    public CabinetData lockedCabinet;
    [JsonProperty("cabinet_league_id")]
    public int? cabinetLeagueId;
  }
}
