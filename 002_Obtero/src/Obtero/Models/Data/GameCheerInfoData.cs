/*
 * Cheer state of one team read from JSON. It holds total, current and upper cheer counts, a
 * remaining value for the next cheer, and the number of invoked waves. audienceCount is a nullable
 * long, so it stays null when the JSON omits it.
 */
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	[System.Serializable]
	public class GameCheerInfoData : AbstractEntity
	{
		// チームID
		[JsonProperty("team_id")]
		public int teamId;

		// 累計の声援数
		[JsonProperty("total_cheer_count")]
		public int totalCheerCount;

		// 現在の声援数
		[JsonProperty("current_cheer_count")]
		public int currentCheerCount;

		// 声援数の上限
		[JsonProperty("upper_cheer_count")]
		public int upperCheerCount;

		// 次の声援数の待ち時間
		[JsonProperty("remain_cheer_count")]
		public int remainCheerCount;

		// 発動したウェーブの回数
		[JsonProperty("invoked_wave_count")]
		public int invokedWaveCount;

		// 観客数
		[JsonProperty("audience_count")]
		public long? audienceCount;

		#region コンストラクタ
		public GameCheerInfoData()
		{
		}
		#endregion
	}
}
