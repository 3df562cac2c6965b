/*
 * JSON pair of a game item grade and the odds for that grade, with the odds held as a string.
 */
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	[System.Serializable]
	public class GachaOddsData : AbstractEntity
	{
		// ゲームアイテムグレード
		[JsonProperty("game_item_grade")]
		public int gameItemGrade;

		// 確立
		[JsonProperty("percent")]
		public string percent;

		#region コンストラクタ
		public GachaOddsData()
		{
		}
		#endregion
	}
}
