/*
 * Full login bonus row: extends the key-only LoginBonusMinimumData with the required login day
 * count, an explanation, a validity window parsed by the project's DateTimeConverter, the reward
 * and the owning campaign. The reward (product type, number, amount, parameters) and the campaign
 * id sit behind virtual properties that satisfy ProductEntity and LoginCampaignEntity. Merge takes
 * only the key from a minimum record.
 */
using System;
using Beltelio;
using Obtero.Common;
using Newtonsoft.Json;
using Obtero.Service;

namespace Obtero.Models.Data
{
	/// <summary>
	/// 0020 ログインボーナスマスタ/DETAIL/TRUNCATE THEN INSERT
	/// 対応テーブル名:php_obtero.login_bonuses
	/// 対応Model名:Obtero.Models.LoginBonusLargeData</summary>
	[Serializable]
	public class LoginBonusLargeData : LoginBonusMinimumData
		, ProductEntity
		, LoginCampaignEntity
	{
		/// <summary>
		/// Backing fields for the interface properties below; they keep their defaults until JSON
		/// or code sets them.
		/// </summary>
		private Const.ProductType _productType;

		private int _productNumber;

		private int _amount;

		private ProductParameters _productParameters;

		private int _loginCampaignId;

		/// <summary>
		/// ログイン日数
		/// </summary>
		[JsonProperty("login_days")]
		public int loginDays;
		/// <summary>
		/// 補足説明
		/// </summary>
		[JsonProperty("explanation")]
		public string explanation;
		/// <summary>
		/// 有効期間開始日時
		/// </summary>
		[JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
		[JsonProperty("start_at")]
		public DateTime startAt;
		/// <summary>
		/// 有効期間終了日時
		/// </summary>
		[JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
		[JsonProperty("end_at")]
		public DateTime endAt;
		

		/// <summary>
		/// リワードのプロダクト種別
		/// </summary>
		[JsonProperty("product_type")]
		public virtual Const.ProductType productType
		{
			get { return _productType; }
			set { _productType = value; }
		}

		/// <summary>
		/// プロダクト番号。テーブル依存
		/// </summary>
		[JsonProperty("product_number")]
		public virtual int productNumber
		{
			get { return _productNumber; }
			set { _productNumber = value; }
		}

		/// <summary>
		/// 入手数
		/// </summary>
		[JsonProperty("amount")]
		public virtual int amount
		{
			get { return _amount; }
			set { _amount = value; }
		}

		/// <summary>
		/// アイテム固有情報。プロダクトに応じた json 構造が入る
		/// </summary>
		[JsonProperty("product_parameters")]
		public virtual ProductParameters productParameters
		{
			get { return _productParameters; }
			set { _productParameters = value; }
		}

		/// <summary>
		/// 所属キャンペーンへの参照
		/// </summary>
		[JsonProperty("login_campaign_id")]
		public virtual int loginCampaignId
		{
			get { return _loginCampaignId; }
			set { _loginCampaignId = value; }
		}

		/// <summary>
		/// エンティティを合成する．
		/// </summary>
		/// <param name="data">合成元</param>
		public virtual void Merge(LoginBonusMinimumData data)
		{
			// Only id is copied; every other field keeps its current value, so merging into a new
			// instance gives a row with the key set and all else default. data must not be null.
			id = data.id;
		}
	}
}
