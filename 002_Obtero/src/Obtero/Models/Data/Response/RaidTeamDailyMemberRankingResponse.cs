/*
 * Holds only the list of per-member daily event points, which stays null rather than empty when
 * user_event_daily_points is missing.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class RaidTeamDailyMemberRankingResponse : AbstractEntity
    {
		[JsonProperty("user_event_daily_points")]
        public List<UserEventDailyPointTeamData> userEventDailyPoints;

		#region Transient

		#endregion
    }
    
}
