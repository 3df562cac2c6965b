/*
 * Holds the list under user_rivals, which stays null rather than empty when the key is missing.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class RivalListResponse : AbstractEntity
    {
		[JsonProperty("user_rivals")]
        public List<UserRivalData> userRivals;

		#region Transient

		#endregion
    }
    
}
