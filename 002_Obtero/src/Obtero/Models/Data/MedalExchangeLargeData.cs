/*
 * Medal exchange row holding its id and the medal count tied to the campaign; GetIncentiveData
 * uses that id to fetch the linked reward row.
 */
using System;
using Beltelio;
using Obtero.Common;
using Newtonsoft.Json;
using Obtero.Service;

namespace Obtero.Models.Data
{
	/// <summary>
	/// 0192 メダルを獲得出来るキャンペーンの期間/DETAIL/TRUNCATE THEN INSERT
	/// 対応テーブル名:php_obtero.medal_exchanges
	/// 対応Model名:Obtero.Models.MedalExchangeLargeData</summary>
	[Serializable]
	public class MedalExchangeLargeData : AbstractEntity
		, IdentifiableEntity
	{
		private int _id;
		
		/// <summary>
		/// キャンペーンに属するイベント終了時に必要なメダル数
		/// </summary>
		[JsonProperty("medal_amount")]
		public int medalAmount;
		

		/// <summary>
		/// ID
		/// </summary>
		[JsonProperty("id")]
		public virtual int id
		{
			get { return _id; }
			set { _id = value; }
		}

		/// <summary>
		/// メダルと交換出来るインセンティブデータの取得
		/// </summary>
		public MedalExchangeIncentiveLargeData GetIncentiveData()
		{
			// The lookup key is this row's id, not medalAmount; what comes back when nothing
			// matches is decided by MasterDataManager.GetMedalExchangeIncentive.
			return Obtero.Common.MasterDataManager.GetMedalExchangeIncentive(id);
		}
	}
}
