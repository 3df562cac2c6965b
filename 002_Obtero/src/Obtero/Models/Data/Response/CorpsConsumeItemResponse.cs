using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	/// <summary>
	/// アイテム使用完了時に返却するレスポンスです。
	/// </summary>
	[System.Serializable]
	public class CorpsConsumeItemResponse: AbstractEntity
	{
		/// <summary>
		/// 使用後のユーザーアイテム
		/// </summary>
		[JsonProperty("user_item")]
		public UserItemLargeData userItem;

		/// <summary>
		/// カードなどについて、使われたときに返ってくるデータ。
		/// </summary>
		[JsonProperty("card_result")]
		public System.Object cardResult;
	}
}
