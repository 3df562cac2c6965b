/*
 * Decoded game list with current and next season, schedule status, regular and interleague
 * showcase games, three rankings, block detail and a stamina recovery count. The weather attribute
 * is the only virtual property, and the class also implements WeatherAttributeEntity. Every other
 * member is a plain field that Newtonsoft.Json fills from its key.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class GameListResponse : AbstractEntity, WeatherAttributeEntity
    {
        private Obtero.Const.WeatherAttribute _weatherAttribute;

        [JsonProperty("weather_attribute")]
        public virtual Obtero.Const.WeatherAttribute weatherAttribute
        {
            get { return _weatherAttribute; }
            set { _weatherAttribute = value; }
        }

        [JsonProperty("season")]

        public SeasonLargeData season;

        [JsonProperty("next_season")]

        public SeasonLargeData nextSeason;

        [JsonProperty("schedule_status")]

        public GameData.ScheduleStatus scheduleStatus;

        /// <summary>
        /// Regular games and interleague showcase games arrive as separate lists of the same
        /// GameData type.
        /// </summary>
        [JsonProperty("games")]

        public List<GameData> games;

        [JsonProperty("interleague_showcase_games")]

        public List<GameData> interleagueShowcaseGames;

        [JsonProperty("season_team_ranking")]

        public TeamRankingWithTotalCountData seasonTeamRanking;

        [JsonProperty("interleague_team_ranking")]

        public TeamRankingWithTotalCountData interleagueTeamRanking;

        [JsonProperty("interleague_block_ranking")]

        public BlockRankingWithTotalCountData interleagueBlockRanking;

        [JsonProperty("block")]

        public BlockDetailData block;

        /// <summary>
        /// Read through BoolConverter.
        /// </summary>
        [JsonProperty("is_consecutive_pitching")]
        [JsonConverter(typeof(Obtero.Models.Data.Response.BoolConverter))]

        public Boolean isConsecutivePitching;

        /// <summary>
        /// 残りの体力回復回数です。
        /// </summary>

        [JsonProperty("remain_stamina_recovery_count")]

        public Int32 remainStaminaRecoveryCount;
    }
}
