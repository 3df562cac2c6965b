/*
 * JSON-mapped pair of a friend count and its limit, filled from the friend and limit keys.
 */
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	[System.Serializable]
	public class FriendNumInfoData : AbstractEntity
	{
		// フレンド数
		[JsonProperty("friend")]
		public int friend;

		// 制限値
		[JsonProperty("limit")]
		public int limit;

		#region コンストラクタ
		public FriendNumInfoData()
		{
		}
		#endregion
	}
}
