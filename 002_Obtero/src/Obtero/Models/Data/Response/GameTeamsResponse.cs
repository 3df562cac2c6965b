/*
 * Bundles what one reply sends together: the game, the block, the game teams, the switch
 * histories, the pitcher record, the cheer info and the season, each mapped from its snake_case
 * JSON key.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class GameTeamsResponse : AbstractEntity {
	
		[JsonProperty("game")]
		public GameMinimumData game;
		
		[JsonProperty("block")]
		public BlockDetailData block;
		
		[JsonProperty("game_teams")]
		public List<GameTeamData> gameTeams;
		
		[JsonProperty("switch_histories")]
		public List<GameSwitchHistoryMinimumData> switchHistories;
		
		[JsonProperty("pitcher_record")]
		public PitcherRecordData pitcherRecord;
		
		/// <summary>
		/// Kept as a string, not parsed into a number or a date.
		/// </summary>
		[JsonProperty("modified_epoch")]
		public string modifiedEpoch;
		
		[JsonProperty("game_cheer_info")]
		public List<GameCheerInfoData> gameCheerInfo;
		
		[JsonProperty("season")]
		public SeasonLargeData season;
		
	}
}
