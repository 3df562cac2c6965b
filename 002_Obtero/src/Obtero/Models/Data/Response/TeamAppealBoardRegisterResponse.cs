/*
 * Holds the appeal board detail returned after registering a team appeal.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class TeamAppealBoardRegisterResponse : AbstractEntity
    {
        [JsonProperty ("team_appeal_board")]
        public TeamAppealBoardDetailData teamAppealBoard;
    }
}
