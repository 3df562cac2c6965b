/*
 * Reward row linked to a medal exchange through medalExchangeId, describing what is granted by
 * product type, product number, amount and product parameters. These sit behind virtual properties
 * that satisfy IdentifiableEntity and ProductEntity, so generic reward handling can read them.
 * MedalExchangeLargeData.GetIncentiveData fetches a row of this type through MasterDataManager
 * using the exchange's id. Values come from JSON and are not checked here.
 */
using System;
using Beltelio;
using Obtero.Common;
using Newtonsoft.Json;
using Obtero.Service;

namespace Obtero.Models.Data
{
	/// <summary>
	/// 0193 メダル獲得数とキャンペーン期間との紐付け/DETAIL/TRUNCATE THEN INSERT
	/// 対応テーブル名:php_obtero.medal_exchange_incentives
	/// 対応Model名:Obtero.Models.MedalExchangeIncentiveLargeData</summary>
	[Serializable]
	public class MedalExchangeIncentiveLargeData : AbstractEntity
		, IdentifiableEntity
		, ProductEntity
	{
		private int _id;

		private Const.ProductType _productType;

		private int _productNumber;

		private int _amount;

		/// <summary>
		/// A reference-type field, so it stays null when the JSON has no product_parameters key.
		/// </summary>
		private ProductParameters _productParameters;
		/// <summary>
		/// 参照したメダルベースの参照先
		/// </summary>
		[JsonProperty("medal_exchange_id")]
		public int medalExchangeId;
		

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
		/// reward_item の item_type
		/// </summary>
		[JsonProperty("product_type")]
		public virtual Const.ProductType productType
		{
			get { return _productType; }
			set { _productType = value; }
		}

		/// <summary>
		/// 各種マスタへの参照
		/// </summary>
		[JsonProperty("product_number")]
		public virtual int productNumber
		{
			get { return _productNumber; }
			set { _productNumber = value; }
		}

		/// <summary>
		/// reward_item の amount
		/// </summary>
		[JsonProperty("amount")]
		public virtual int amount
		{
			get { return _amount; }
			set { _amount = value; }
		}

		/// <summary>
		/// reward_item の product_parameters
		/// </summary>
		[JsonProperty("product_parameters")]
		public virtual ProductParameters productParameters
		{
			get { return _productParameters; }
			set { _productParameters = value; }
		}
	}
}
