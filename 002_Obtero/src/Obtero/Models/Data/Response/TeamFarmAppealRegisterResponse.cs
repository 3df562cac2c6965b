/*
 * Holds the farm team appeal data returned after registering an appeal.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class TeamFarmAppealRegisterResponse : AbstractEntity
    {
        [JsonProperty ("team_appeal_info")]
        public FarmTeamAppealLargeData teamAppealInfo;
    }
}
