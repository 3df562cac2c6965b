/*
 * JSON record that pairs a gacha point amount with a coin amount under an id. Only id is a
 * property, to satisfy IdentifiableEntity.
 */
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	[System.Serializable]
	public class GachaPointExchangeLargeData : AbstractEntity, IdentifiableEntity
	{
		private int _id;

		// ガチャポイント数
		[JsonProperty("gacha_point")]
		public int gachaPoint;

		// コイン数
		[JsonProperty("coin")]
		public int coin;

		#region コンストラクタ
		public GachaPointExchangeLargeData()
		{
		}
		#endregion

		#region IdentifiableEntity
		[JsonProperty("id")]
		public virtual int id {
			get { return _id; }
			set { _id = value; }
		}
		#endregion // IdentifiableEntity
	}
}
