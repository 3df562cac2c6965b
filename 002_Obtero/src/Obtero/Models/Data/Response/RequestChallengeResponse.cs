/*
 * Holds one string from the challenge key, left null if the reply lacks it.
 */
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class RequestChallengeResponse : AbstractEntity
    {
		[JsonProperty("challenge")]
        public string challenge;

		#region Transient

		#endregion
    }
    
}
