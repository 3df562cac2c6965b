/*
 * Holds the list of campaigns read from serial_campaigns, null if that key is absent.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class SerialCampaignListInfoResponse : AbstractEntity
    {
		[JsonProperty("serial_campaigns")]
        public List<SerialCampaignLargeData> serialCampaigns;

		#region Transient

		#endregion
    }
    
}
