/*
 * Adds season and block IDs to the minimum batting record.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data {

	[Serializable]
	public class SeasonBattingScoreLargeData :
		SeasonBattingScoreMinimumData
	{

		[JsonProperty("season_id")]
		public int seasonId;

		[JsonProperty("block_id")]
		public int blockId;

		public SeasonBattingScoreLargeData() {}

		/// <summary>
		/// Copies all nine minimum-level stats; seasonId and blockId are left as they were.
		/// </summary>
		public virtual void Merge(SeasonBattingScoreMinimumData data) {
			hitTotal = data.hitTotal;
			hitSingle = data.hitSingle;
			hitDouble = data.hitDouble;
			hitTriple = data.hitTriple;
			strikeout = data.strikeout;
			homerun = data.homerun;
			ribby = data.ribby;
			battingAverage = data.battingAverage;
			appearance = data.appearance;
		}

	}


}
