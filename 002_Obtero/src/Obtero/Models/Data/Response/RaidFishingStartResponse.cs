/*
 * Holds the current physical value, its update time parsed by DateTimeConverter instead of the
 * default date handling, and one cheer entry.
 */
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class RaidFishingStartResponse : AbstractEntity
    {      
		[JsonProperty("current_physical")]
        public int currentPhysical;
		[JsonProperty("physical_updated_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public System.DateTime physicalUpdatedAt;
		[JsonProperty("team_event_cheer")]
        public TeamEventCheerDetailData teamEventCheer;

		#region Transient
		#endregion
    }
    
}
