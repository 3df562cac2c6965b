using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	/// <summary>
	/// Base season score. canPlayAtKoshien goes through the project BoolConverter, so the server's
	/// form of the flag is mapped to bool there.
	/// </summary>
	[Serializable]
	public class TeamSeasonScoreNormalData : AbstractEntity
	{
		/// <summary>
		/// 試合数
		/// </summary>
		[JsonProperty("game")]
		public int game;

		/// <summary>
		/// ランク
		/// </summary>
		[JsonProperty("rank")]
		public long rank;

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
		/// 甲子園の出場資格があるかどうか
		/// </summary>
		[JsonProperty("can_play_at_koshien")]
		[JsonConverter( typeof( Models.Data.Response.BoolConverter ) )]
		public bool canPlayAtKoshien;

	}

}
