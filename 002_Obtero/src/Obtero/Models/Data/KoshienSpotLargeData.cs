using System;
using Beltelio;
using Obtero.Common;
using Newtonsoft.Json;
using Obtero.Service;

namespace Obtero.Models.Data
{
	/// <summary>
	/// 0804 甲子園出場校スポットマスタ/DETAIL/TRUNCATE THEN INSERT
	/// 対応テーブル名:php_obtero.koshien_spots_large
	/// 対応Model名:Obtero.Models.KoshienSpotLargeData</summary>
	[Serializable]
	public class KoshienSpotLargeData : AbstractEntity
		, IdentifiableEntity
	{
		/// <summary>
		/// Key of one season/block slot row; the table is replaced wholesale on load, so ids are
		/// only stable within one load.
		/// </summary>
		private int _id;
		
		/// <summary>
		/// シーズンID
		/// </summary>
		[JsonProperty("season_id")]
		public int seasonId;
		/// <summary>
		/// 出場校リストID
		/// </summary>
		[JsonProperty("block_id")]
		public int blockId;
		/// <summary>
		/// 出場枠
		/// </summary>
		[JsonProperty("num")]
		public int num;
		/// <summary>
		/// 追加出場枠
		/// </summary>
		[JsonProperty("additional_num")]
		public int additionalNum;
		

		/// <summary>
		/// 甲子園出場校スポットid
		/// </summary>
		[JsonProperty("id")]
		public virtual int id
		{
			// Backing field for id; the record carries only this key plus the slot counts, so
			// nothing else derives from it.
			get { return _id; }
			set { _id = value; }
		}
	}
}
