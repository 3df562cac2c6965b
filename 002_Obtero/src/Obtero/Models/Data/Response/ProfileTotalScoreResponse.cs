/*
 * Total score reply with the player's total score detail, one trophy record and a trophy count
 * read separately from the JSON.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class ProfileTotalScoreResponse : AbstractEntity {
        [JsonProperty("player_total_score")]
        public PlayerTotalScoreDetailData playerTotalScore;

        [JsonProperty("player_trophy")]
        public PlayerTrophyLargeData playerTrophy;

        [JsonProperty("player_trophy_count")]
        public int playerTrophyCount;
    }
}
