/*
 * Holds the full data for one farm team appeal, read from the team_appeal_info key.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class TeamFarmAppealInfoResponse : AbstractEntity
    {
        [JsonProperty ("team_appeal_info")]
        public FarmTeamAppealLargeData teamAppealInfo;
    }
}
