/*
 * Holds the team data returned after accepting a member request.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class TeamMemberAcceptRequestResponse : AbstractEntity
    {
        [JsonProperty ("team")]
        public TeamLargeData team;
    }
}
