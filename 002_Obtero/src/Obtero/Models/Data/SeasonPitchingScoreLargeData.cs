/*
 * Adds season and block IDs to the minimum pitching record.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{

	[Serializable]
	public class SeasonPitchingScoreLargeData :
		SeasonPitchingScoreMinimumData
	{

		[JsonProperty("season_id")]
		public int seasonId;

		[JsonProperty("block_id")]
		public int blockId;

		public SeasonPitchingScoreLargeData() { }

		/// <summary>
		/// Copies all eight minimum-level stats; seasonId and blockId are left unchanged.
		/// </summary>
		public virtual void Merge(SeasonPitchingScoreMinimumData data)
		{
			strikeout = data.strikeout;
			inning = data.inning;
			game = data.game;
			win = data.win;
			lose = data.lose;
			walk = data.walk;
			earnedRun = data.earnedRun;
			earnedRunAverage = data.earnedRunAverage;
		}

	}


}
