/*
 * Holds the team data returned after the team's admin user changes.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class TeamMemberChangeAdminUserResponse : AbstractEntity
    {
        [JsonProperty ("team")]
        public TeamLargeData team;
    }
}
