/*
 * Deserializes showdown practice state from JSON: the event id, the current ally player number and
 * a nested fever point detail object, which stays null when the JSON lacks it.
 */
#region

using Newtonsoft.Json;

#endregion

namespace Obtero.Models.Data
{
    [System.Serializable]
    public class ShowdownPracticeData : AbstractEntity
    {
        [JsonProperty("team_event_fever_point")]
        public TeamEventFeverPointDetailData teamEventFeverPoint;

        [JsonProperty("event_id")]
        public int eventId;

        [JsonProperty("current_ally_player_num")]
        public int currentAllyPlayerNum;

        public ShowdownPracticeData()
        {
        }
    }
}
