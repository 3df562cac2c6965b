/*
 * Score reply with season scores and an Obsolete total score field that Json.NET still fills.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class ProfileScoreResponse : AbstractEntity {
        [JsonProperty("player_season_scores")]
        public PlayerSeasonScoreData playerSeasonScores;

        [JsonProperty("player_total_scores")]
        [Obsolete]
        public PlayerTotalScoreData playerTotalScores;
    }
}
