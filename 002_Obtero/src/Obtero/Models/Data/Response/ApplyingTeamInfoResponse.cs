/*
 * Maps an applying team's details onto fields: the team, a ProfileService request status, its
 * season ranking, its players and an image number.
 */
using System;
using System.Collections.Generic;
using Obtero.Service;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
  [Serializable]
  public class ApplyingTeamInfoResponse : AbstractEntity {
    [JsonProperty("team")]
    public TeamLargeData team;
    [JsonProperty("team_member_request_status")]
    public ProfileService.TeamMemberRequestStatus teamMemberRequestStatus;
    [JsonProperty("season_team_ranking")]
    public TeamRankingMinimumData seasonTeamRanking;
    [JsonProperty("players")]
    public List<TeamPlayerWithYellStaminaRecoveryData> players;
    /// <summary>
    /// This is an int, so it stays zero when the key is missing.
    /// </summary>
    [JsonProperty("background_image_number")]
    public int backgroundImageNumber;
  }
}
