/*
 * Holds the team member ranking details as a list that is null, not empty, when
 * team_member_rankings is missing.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class TeamMemberRankingListResponse : AbstractEntity
    {
        [JsonProperty ("team_member_rankings")]
        public List<TeamMemberRankingDetailData> teamMemberRankings;
    }
}
