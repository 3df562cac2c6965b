using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	/// <summary>
	/// inningType is a raw int here; GameInningData casts it to Const.GameInningType with no range
	/// check.
	/// </summary>
	[Serializable]
	public class GameInningMinimumData : AbstractEntity
	{
		/// <summary>
		/// 回数を取得・設定します。
		/// </summary>
		/// <value>Inning</value>
		[JsonProperty("inning")]
		public int inning;
		/// <summary>
		/// 攻守を取得・設定します。
		/// </summary>
		/// <value>Type of the inning</value>
		[JsonProperty("inning_type")]
		public int inningType;
		/// <summary>
		/// 取得得点を取得・設定します。
		/// </summary>
		/// <value>Runs</value>
		[JsonProperty("runs")]
		public int runs;
	}
}
