using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	/// <summary>
	/// Per-game pitching totals for one player, filled from JSON.
	/// </summary>
	[Serializable]
	public class GamePitchingScoreMinimumData : AbstractEntity
	{
		/// <summary>
		/// 回数を取得・設定します。
		/// </summary>
		/// <value>回数</value>
		[JsonProperty("inning")]
		public int inning;
		/// <summary>
		/// 自責点を取得・設定します。
		/// </summary>
		/// <value>自責点</value>
		[JsonProperty("earned_run")]
		public int earnedRun;
		/// <summary>
		/// 被打数を取得・設定します。
		/// </summary>
		/// <value>被打数</value>
		[JsonProperty("hit_total")]
		public int hitTotal;
		/// <summary>
		/// 被四球数を取得・設定します。
		/// </summary>
		/// <value>被四球数</value>
		[JsonProperty("walk")]
		public int walk;
		/// <summary>
		/// 奪三振数を取得・設定します。
		/// </summary>
		/// <value>奪三振数</value>
		[JsonProperty("strikeout")]
		public int strikeout;
	}
}
