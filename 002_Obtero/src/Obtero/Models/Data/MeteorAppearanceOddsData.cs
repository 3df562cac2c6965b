using System;
using Beltelio;
using Obtero.Common;
using Newtonsoft.Json;
using Obtero.Service;

namespace Obtero.Models.Data
{
	/// <summary>
	/// 0056 マスターボール流星一度に出現する数/KEY/TRUNCATE THEN INSERT
	/// 対応テーブル名:php_obtero.meteor_appearance_odds
	/// 対応Model名:Obtero.Models.MeteorAppearanceOddsData</summary>
	[Serializable]
	public class MeteorAppearanceOddsData : AbstractEntity
		, IdentifiableLongEntity
	{
		/// <summary>
		/// One row of the odds table for how many meteors appear at once within an event.
		/// </summary>
		private long _id;
		
		/// <summary>
		/// イベントID
		/// </summary>
		[JsonProperty("event_id")]
		public int eventId;
		/// <summary>
		/// 一度に出現する数
		/// </summary>
		[JsonProperty("meteor_num")]
		public int meteorNum;
		/// <summary>
		/// 確率
		/// </summary>
		[JsonProperty("odds")]
		public float odds;
		/// <summary>
		/// 流星数
		/// </summary>
		[JsonProperty("amount")]
		public int amount;
		

		/// <summary>
		/// ID
		/// </summary>
		[JsonProperty("id")]
		public virtual long id
		{
			get { return _id; }
			set { _id = value; }
		}
		
	}
}
