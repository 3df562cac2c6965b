/*
 * A season score row that adds the season id, runs conceded and runs scored to the normal game,
 * rank and win/lose fields.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	[Serializable]
	public class TeamSeasonScoreLargeData : TeamSeasonScoreNormalData
	{

		/// <summary>
		/// シーズンID
		/// </summary>
		[JsonProperty("season_id")]
		public int seasonId;

		/// <summary>
		/// 失点
		/// </summary>
		[JsonProperty("earned_run")]
		public int earnedRun;

		/// <summary>
		/// チームの得点
		/// </summary>
		[JsonProperty("run")]
		public int run;

		/// <summary>
		/// Copies the five TeamSeasonScoreNormalData fields. seasonId, earnedRun and run are left
		/// as they were.
		/// </summary>
		public virtual void Merge(TeamSeasonScoreNormalData data)
		{
			game = data.game;
			rank = data.rank;
			win = data.win;
			lose = data.lose;
			canPlayAtKoshien = data.canPlayAtKoshien;
		}
	}
}
