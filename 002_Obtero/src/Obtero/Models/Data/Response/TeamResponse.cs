/*
 * Maps a team record from snake_case JSON keys onto properties: ids, names, kana, uniform,
 * position counts, member count, block, prefecture and league.
 */
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
  public class TeamResponse
  {
    [JsonProperty("admin_user_id")]
    public int adminUserId { get; set; }
    [JsonProperty("uniform_type")]
    public int uniformType { get; set; }
    [JsonProperty("short_name")]
    public string shortName { get; set; }
    [JsonProperty("name")]
    public string name { get; set; }
    /// <summary>
    /// Int properties like this one default to zero when their key is missing.
    /// </summary>
    [JsonProperty("outfielder_num")]
    public int outfielderNum { get; set; }
    [JsonProperty("catcher_num")]
    public int catcherNum { get; set; }
    [JsonProperty("kana")]
    public string kana { get; set; }
    [JsonProperty("block_id")]
    public int blockId { get; set; }
    [JsonProperty("pitcher_num")]
    public int pitcherNum { get; set; }
    [JsonProperty("infielder_num")]
    public int infielderNum { get; set; }
    [JsonProperty("user_num")]
    public int userNum { get; set; }
    /// <summary>
    /// This is read through BoolConverter, so 1 is true, 0 is false and a JSON null throws.
    /// </summary>
    [JsonProperty("is_deleted")]
    [JsonConverter(typeof(BoolConverter))]
    public bool isDeleted { get; set; }
    [JsonProperty("id")]
    public int id { get; set; }
    [JsonProperty("prefecture")]
    public int prefecture { get; set; }
    [JsonProperty("league_id")]
    public int leagueId { get; set; }
  }
}
