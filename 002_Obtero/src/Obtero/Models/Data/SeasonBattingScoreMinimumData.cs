using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data {

	/// <summary>
	/// Base batting stats shared by the larger batting records.
	/// </summary>
	[Serializable]
	public class SeasonBattingScoreMinimumData :
		AbstractEntity
	{

		/// <summary>
		/// トータルヒット数
		/// </summary>
		[JsonProperty("hit_total")]
		public int hitTotal;

		/// <summary>
		/// シングルヒット数
		/// </summary>
		[JsonProperty("hit_single")]
		public int hitSingle;

		/// <summary>
		/// ダブルヒット数
		/// </summary>
		[JsonProperty("hit_double")]
		public int hitDouble;

		/// <summary>
		/// トリプルヒット数
		/// </summary>
		[JsonProperty("hit_triple")]
		public int hitTriple;

		/// <summary>
		/// 奪三振
		/// </summary>
		[JsonProperty("strikeout")]
		public int strikeout;

		/// <summary>
		/// ホームラン数
		/// </summary>
		[JsonProperty("homerun")]
		public int homerun;

		/// <summary>
		/// 打点数
		/// </summary>
		[JsonProperty("ribby")]
		public int ribby;

		/// <summary>
		/// 打率
		/// </summary>
		[JsonProperty("batting_average")]
		public string battingAverage;

		/// <summary>
		/// 打順
		/// </summary>
		[JsonProperty("appearance")]
		public int appearance;

		public SeasonBattingScoreMinimumData() {}

	}


}
