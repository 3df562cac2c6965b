/*
 * Holds the detail data for one team appeal board, read from the team_appeal_board key.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class TeamAppealBoardAppealInfoResponse : AbstractEntity
    {
        [JsonProperty ("team_appeal_board")]
        public TeamAppealBoardDetailData teamAppealBoard;
    }
}
