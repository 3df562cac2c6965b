/*
 * Holds the kickout nominee list and a nullable accepted count, which stays null instead of 0 when
 * total_accepted_count is absent.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class TeamKickoutNomineeListResponse : AbstractEntity
    {
        [JsonProperty ("total_accepted_count")]
        public int? totalAcceptedCount;
        
        [JsonProperty ("team_kickout_nominees")]
        public List<TeamKickoutNomineeData> teamKickoutNominees;
    }
}
