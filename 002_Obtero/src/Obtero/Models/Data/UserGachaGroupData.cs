using Obtero.Common;
using Beltelio;
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	/// <summary>
	/// プレイヤーガチャグループデータ
	/// </summary>
	[Serializable]
	public class UserGachaGroupData : AbstractEntity
	{
		/// <summary>
		/// ガチャグループID
		/// </summary>
		[JsonProperty("gacha_group_id")]
		public int gachaGroupId;

		/// <summary>
		/// 引いた回数
		/// </summary>
		[JsonProperty("draw_count")]
		public int drawCount;

		/// <summary>
		/// 終了時間
		/// </summary>
		[JsonConverter( typeof(Obtero.Models.Data.Response.DateTimeConverter) )]
		[JsonProperty("end_at")]
		public DateTime endAt;
				
		/// <summary>
		/// Draw count per gacha group with the group's end time, parsed by the project's
		/// DateTimeConverter.
		/// </summary>
		public UserGachaGroupData(){ }
	}
}
