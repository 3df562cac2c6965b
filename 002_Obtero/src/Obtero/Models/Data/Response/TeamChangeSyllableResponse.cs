/*
 * Holds the updated team data returned after the team's syllable changes.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class TeamChangeSyllableResponse : AbstractEntity
    {
        [JsonProperty ("team")]
        public TeamLargeData team;
    }
}
