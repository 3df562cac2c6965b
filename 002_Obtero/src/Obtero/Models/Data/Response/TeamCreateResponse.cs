/*
 * Holds the team data returned after a team is created.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class TeamCreateResponse : AbstractEntity
    {
        [JsonProperty ("team")]
        public TeamLargeData team;
    }
}
