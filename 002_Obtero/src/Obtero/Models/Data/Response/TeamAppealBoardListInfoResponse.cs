/*
 * Holds the team appeal board details as a list that is null, not empty, when team_appeal_boards
 * is absent.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class TeamAppealBoardListInfoResponse : AbstractEntity
    {
        [JsonProperty ("team_appeal_boards")]
        public List<TeamAppealBoardDetailData> teamAppealBoards;
    }
}
