/*
 * Holds the corps practice state for one event, read from JSON: the team fever point detail, the
 * team's raid enemy and the current number of ally players.
 */
namespace Obtero.Models.Data
{
    using System;
    using Newtonsoft.Json;
    [Serializable]
    public class CorpsPracticeData : AbstractEntity
    {
        [JsonProperty("event_id")]
        public int eventId;
        [JsonProperty("team_event_fever_point")]
        public TeamEventFeverPointDetailData teamEventFeverPoint;
        [JsonProperty("team_corps_raid_enemy")]
        public TeamCorpsRaidEnemyData teamCorpsRaidEnemy;
        [JsonProperty("current_ally_player_num")]
        public int currentAllyPlayerNum;
    }
}
