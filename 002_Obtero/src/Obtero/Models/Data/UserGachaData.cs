using Obtero.Common;
using Beltelio;
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	/// <summary>
	/// プレイヤーガチャデータ
	/// </summary>
	[Serializable]
	public class UserGachaData : AbstractEntity
	{
		/// <summary>
		/// ガチャID
		/// </summary>
		[JsonProperty("gacha_id")]
		public int gachaId;

		/// <summary>
		/// アクションしたかどうか
		/// </summary>
		[JsonConverter(typeof(Obtero.Models.Data.Response.BoolConverter))]
		[JsonProperty("is_draw_action")]
		public bool isDrawAction;

		/// <summary>
		/// アクションした回数
		/// </summary>
		[JsonProperty("draw_action_count")]
		public int drawActionCount;
				
		/// <summary>
		/// Per-gacha draw state; isDrawAction is converted through BoolConverter from the server
		/// value.
		/// </summary>
		public UserGachaData(){ }
	}
}
