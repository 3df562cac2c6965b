/*
 * Adds the group's team and its list of event point records to a daily group entry; Merge
 * refreshes the base fields from a plain entry.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Beltelio;
using Obtero.Common;

namespace Obtero.Models.Data
{
    [System.Serializable]
    public class TeamEventDailyGroupDetailData : TeamEventDailyGroupLargeData
    {
#pragma warning disable 109
		
        [JsonProperty("team") ] public new TeamMinimumData team;
        [JsonProperty("team_event_points") ] public new List<TeamEventPointLargeData> teamEventPoints;
        /// <summary>
        /// Default constructor.
        /// </summary>
        public TeamEventDailyGroupDetailData() {}
        
#pragma warning restore 109

        /// <summary>
        /// マージ
        /// </summary>
        public virtual void Merge(TeamEventDailyGroupLargeData data)
        {
            // Copies every base field, sortOrder included even when null, while team and
            // teamEventPoints keep their values.
            this.sortOrder = data.sortOrder;
			this.teamId = data.teamId;
			this.rank = data.rank;
			this.point = data.point;

        }
    }
}
