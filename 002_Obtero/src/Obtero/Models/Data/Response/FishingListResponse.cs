/*
 * Carries one list of UserEventDailyPointTeamData read from the user_event_daily_points key, and
 * the list stays null when the JSON lacks that key.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class FishingListResponse : AbstractEntity
    {
        [JsonProperty("user_event_daily_points")]

        public List<UserEventDailyPointTeamData> userEventDailyPoints;
    }
}
