/*
 * Holds the current physical value, its update time parsed by DateTimeConverter, the user's items
 * and the team's cheers. Each list stays null when its key is missing.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class RaidTeamStartResponse : AbstractEntity
    {      
		[JsonProperty("current_physical")]
        public int currentPhysical;
		[JsonProperty("physical_updated_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public System.DateTime physicalUpdatedAt;
		[JsonProperty("user_items")]
        public List<UserItemLargeData> userItems;
		[JsonProperty("team_event_cheers")]
        public List<TeamEventCheerDetailData> teamEventCheers;

		#region Transient
		#endregion
    }
    
}
