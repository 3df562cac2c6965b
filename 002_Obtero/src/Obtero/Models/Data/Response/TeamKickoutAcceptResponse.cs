/*
 * Holds the kickout nominee data returned after accepting a kickout.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class TeamKickoutAcceptResponse : AbstractEntity
    {
        [JsonProperty ("team_kickout_nominee")]
        public TeamKickoutNomineeData teamKickoutNominee;
    }
}
