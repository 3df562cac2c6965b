/*
 * Holds the team data returned under the team key, null if absent.
 */
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class ScoutAcceptResponse : AbstractEntity
    {
		[JsonProperty("team")]
        public TeamLargeData team;
    }
    
}
