/*
 * Base record of one tournament game: id, season, round, section, bracket index, game id and the
 * ids of the teams. The round checks compare round with the final round that KoshienData reports
 * for a season and league.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class KoshienGameLargeData : AbstractEntity, IdentifiableLongEntity
    {
        private long _id;

        [JsonProperty("id")]
        public virtual long id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        [JsonProperty("season_id")] public int seasonId;
        [JsonProperty("round")] public int round;
        [JsonProperty("section")] public int section;
        [JsonProperty("tournament_index")] public int tournamentIndex;
        [JsonProperty("game_id")] public long gameId;
        [JsonProperty("team_ids")] public List<int> teamIds;


        /// <summary>
        /// Uses the seasonId argument, not the field of the same name. With a final round of 7, the
        /// final is round 7, the semifinal 6 and the round before that 5.
        /// </summary>
        public bool IsFinalGame(int seasonId, int leagueId)
        {
            return this.round == KoshienData.GetFinalRound(seasonId, leagueId);
        }

        public bool IsSemiFinalGame(int seasonId, int leagueId)
        {
            return this.round == KoshienData.GetFinalRound(seasonId, leagueId) - 1;
        }

        public bool IsSemiSemiFinalGame(int seasonId, int leagueId)
        {
            return this.round == KoshienData.GetFinalRound(seasonId, leagueId) - 2;
        }

    }
}
