/*
 * JSON pair of a game item id and its odds, where the odds arrive as a string rather than a
 * number.
 */
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	[System.Serializable]
	public class GachaGameItemOddsData : AbstractEntity
	{
		// 商品ID
		[JsonProperty("game_item_id")]
		public int gameItemId;

		// 確立
		[JsonProperty("percent")]
		public string percent;

		#region コンストラクタ
		public GachaGameItemOddsData()
		{
		}
		#endregion
	}
}
