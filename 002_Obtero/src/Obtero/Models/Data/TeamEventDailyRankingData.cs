/*
 * Maps a team event daily ranking response: the ranking detail rows, the list of group phase
 * numbers, the current phase and the end time read through DateTimeConverter.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Beltelio;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
    /// <summary>
    /// Both lists stay null when the payload omits them, so callers must check before iterating.
    /// </summary>
    [System.Serializable]
    public class TeamEventDailyRankingData : AbstractEntity
    {
        /// <summary>イベント順位</summary>
        [JsonProperty("event_team_daily_rankings")        ] public List<EventTeamDailyRankingDetailData> eventTeamDailyRankings;
        /// <summary>イベントデイリー順位フェーズ</summary>
        [JsonProperty("event_daily_group_phases")        ] public List<int> eventDailyGroupPhases;
        /// <summary>フェーズ</summary>
        [JsonProperty("phase")     ] public int    phase;
        /// <summary>終了日時</summary>
        [JsonConverter(typeof(DateTimeConverter))]
        [JsonProperty("end_at")   ] public System.DateTime endAt;
    }
}
