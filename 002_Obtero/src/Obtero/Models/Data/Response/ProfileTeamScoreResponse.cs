/*
 * Team score reply: season score details, trophies with a separate total count, and minimal block
 * and league records.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class ProfileTeamScoreResponse : AbstractEntity {
        [JsonProperty("team_season_scores")]
        public List<TeamSeasonScoreDetailData> teamSeasonScores;

        [JsonProperty("team_trophies")]
        public List<TeamTrophyLargeData> teamTrophies;

        /// <summary>
        /// Read from the JSON, not counted from teamTrophies, so the two values can differ.
        /// </summary>
        [JsonProperty("total_team_trophies_num")]
        public int totalTeamTrophiesNum;

        [JsonProperty("block")]
        public BlockMinimumData block;

        [JsonProperty("league")]
        public LeagueMinimumData league;
    }
}
