using System;
using Newtonsoft.Json;

using Obtero.Common;

namespace Obtero.Models.Data
{
	/// <summary>
	/// ゲームで使用するチームの詳細データです。
	/// 参加している選手情報やチーム情報は含まれておりません。
	/// </summary>
	[Serializable]
	public class GameTeamMinimumData : AbstractEntity
	{
		/// <summary>
		/// 試合での攻守を取得・設定します。
		/// </summary>
		/// <value>試合での攻守</value>
		[JsonProperty("inning_type")]
		public int inningType;

		/// <summary>
		/// 試合の得点を取得・設定する。
		/// </summary>
		/// <value>試合の得点</value>
		[JsonProperty("run")]
		public int run;
	}
}
