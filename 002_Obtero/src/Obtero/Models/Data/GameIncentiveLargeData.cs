/*
 * Holds one game incentive read by Json.NET: an integer id plus the product type, number, amount
 * and type-dependent parameters of what it grants. Each JSON key maps to a virtual property over a
 * private field, so subclasses can override access while serialization still targets the
 * attributed properties.
 */
using Obtero.Common;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	/// <summary>
	/// ゲーム特典の大きいデータです。
	/// 試合画面や結果表示に表示されます。
	/// </summary>
	[Serializable]
	public class GameIncentiveLargeData : AbstractEntity, IdentifiableEntity, ProductEntity
	{
		/// <summary>
		/// Zero until the "id" key or a caller sets it.
		/// </summary>
		private int _id;
		private Const.ProductType _productType;
		private int _productNumber;
		private int _amount;
		/// <summary>
		/// Null when the payload has no "product_parameters" key, so check it before reading its
		/// contents.
		/// </summary>
		private ProductParameters _productParameters;

		/// <summary>
		/// ゲーム特典IDを取得・設定します。
		/// </summary>
		/// <value>ゲーム特典ID</value>
		[JsonProperty("id")]
		public virtual int id
		{
			get
			{
				return _id;
			}

			set
			{
				_id = value;
			}
		}

		/// <summary>
		/// 商品種別を取得・設定します。
		/// </summary>
		/// <value>商品種別</value>
		[JsonProperty("product_type")]
		public virtual Const.ProductType productType
		{
			get
			{
				return _productType;
			}

			set
			{
				_productType = value;
			}
		}

		/// <summary>
		/// 商品番号を取得・設定します。
		/// </summary>
		/// <value>商品番号</value>
		[JsonProperty("product_number")]
		public virtual int productNumber
		{
			get
			{
				return _productNumber;
			}

			set
			{
				_productNumber = value;
			}
		}

		/// <summary>
		/// 商品数を取得・設定します。
		/// </summary>
		/// <value>商品数</value>
		[JsonProperty("amount")]
		public virtual int amount
		{
			get
			{
				return _amount;
			}

			set
			{
				_amount = value;
			}
		}

		/// <summary>
		/// 商品のパラメータ情報を取得・設定します。
		/// このデータは商品種別によって異なります。
		/// </summary>
		/// <value>商品のパラメータ情報</value>
		[JsonProperty("product_parameters")]
		public virtual ProductParameters productParameters
		{
			get
			{
				return _productParameters;
			}

			set
			{
				_productParameters = value;
			}
		}

		#region コンストラクタ

		/// <summary>
		/// Parameterless constructor through which Json.NET can create the instance before
		/// assigning the properties.
		/// </summary>
		public GameIncentiveLargeData() : base()
		{
		}

		#endregion
	}
}
