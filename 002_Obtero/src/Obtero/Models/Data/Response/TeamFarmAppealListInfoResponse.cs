/*
 * Holds farm team appeals as FarmTeamAppealNormalData entries, a different type from the
 * FarmTeamAppealLargeData used by the single-appeal replies.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class TeamFarmAppealListInfoResponse : AbstractEntity
    {
        [JsonProperty ("team_appeal_infos")]
        public List<FarmTeamAppealNormalData> teamAppealInfos;
    }
}
