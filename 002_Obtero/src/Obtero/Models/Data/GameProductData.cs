/*
 * Holds a product as read from JSON: type, number, amount, and parameters whose contents depend on
 * the type, each exposed through a virtual property over a private field. Unlike the incentive
 * data it carries no id and implements only the product interface.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	/// <summary>
	/// ゲームの商品データです。
	/// </summary>
	[Serializable]
	public class GameProductData : AbstractEntity, ProductEntity
	{
		private Obtero.Const.ProductType _productType;
		private int _productNumber;
		private int _amount;
		/// <summary>
		/// Null when the payload omits "product_parameters".
		/// </summary>
		private ProductParameters _productParameters;

		/// <summary>
		/// 商品種別を取得・設定します。
		/// </summary>
		/// <value>商品種別</value>
		[JsonProperty("product_type")]
		public virtual Obtero.Const.ProductType productType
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
		/// 商品の個数を取得・設定します。
		/// </summary>
		/// <value>商品の個数</value>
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
		/// 商品種別により、値の内容は異なります。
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
		/// Parameterless constructor through which Json.NET can construct the object before
		/// assigning the properties.
		/// </summary>
		public GameProductData() : base()
		{
		}

		#endregion
	}
}
