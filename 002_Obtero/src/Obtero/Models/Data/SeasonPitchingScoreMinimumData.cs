using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{

	[Serializable]
	public class SeasonPitchingScoreMinimumData :
		AbstractEntity
	{

		/// <summary>
		/// 奪三振
		/// </summary>
		[JsonProperty("strikeout")]
		public int strikeout;

		/// <summary>
		/// イニング
		/// </summary>
		[JsonProperty("inning")]
		public int inning;

		/// <summary>
		/// 出場試合数
		/// </summary>
		[JsonProperty("game")]
		public int game;

		/// <summary>
		/// 勝ち数
		/// </summary>
		[JsonProperty("win")]
		public int win;

		/// <summary>
		/// 負け数
		/// </summary>
		[JsonProperty("lose")]
		public int lose;

		/// <summary>
		/// 四死球数
		/// </summary>
		[JsonProperty("walk")]
		public int walk;

		/// <summary>
		/// 自責点
		/// </summary>
		[JsonProperty("earned_run")]
		public int earnedRun;

		/// <summary>
		/// 防御率
		/// </summary>
		[JsonProperty("earned_run_average")]
		public string earnedRunAverage;

		public SeasonPitchingScoreMinimumData() { }

	}


}
