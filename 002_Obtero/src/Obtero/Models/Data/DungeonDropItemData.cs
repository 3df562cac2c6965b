/*
 * An item dropped in a dungeon, with a long id, the ProductEntity values and a raw grade.
 * GetDropItemGrade turns the grade into DropItemGrade and maps anything outside the known range to
 * None.
 */
using System;
using Newtonsoft.Json;
using Beltelio.Util;

namespace Obtero.Models.Data
{
	[Serializable]
	public class DungeonDropItemData : AbstractEntity, IdentifiableLongEntity, ProductEntity
	{
		public enum DropItemGrade
		{
			None = 0,
			Common = 1,
			Sliver = 2,
			Golden = 3,
		};

		/// <summary>
		/// The id is a long, matching IdentifiableLongEntity, while the other identifiable records
		/// here use int ids.
		/// </summary>
		private long _id;
		[JsonProperty("id")]
		public virtual long id
		{
			get
			{
				return this._id;
			}
			set
			{
				this._id = value;
			}
		}

		private Const.ProductType _productType;
		/// <summary>
		/// 商品タイプ
		/// </summary>
		[JsonProperty("product_type")]
		public virtual Const.ProductType productType
		{
			get
			{
				return this._productType;
			}
			set
			{
				this._productType = value;
			}
		}

		private int _productNumber;
		/// <summary>
		/// 商品タイプの数字
		/// </summary>
		[JsonProperty("product_number")]
		public virtual int productNumber
		{
			get
			{
				return this._productNumber;
			}
			set
			{
				this._productNumber = value;
			}
		}

		private int _amount;
		/// <summary>
		/// 数量
		/// </summary>
		[JsonProperty("amount")]
		public virtual int amount
		{
			get
			{
				return this._amount;
			}
			set
			{
				this._amount = value;
			}
		}

		private ProductParameters _productParameters;
		/// <summary>
		/// 商品パラメータ
		/// </summary>
		[JsonProperty("product_parameters")]
		public virtual ProductParameters productParameters
		{
			get
			{
				return this._productParameters;
			}
			set
			{
				this._productParameters = value;
			}
		}

		/// <summary>
		/// データグレード
		/// </summary>
		[JsonProperty("grade")]
		public int grade;

		public DungeonDropItemData () : base()
		{
		}

		public DropItemGrade GetDropItemGrade()
		{
			// Only 1 to 3 map to a grade: 2 gives Sliver, while 0, 4 or a negative value give
			// None.
			if (grade <= (int)DropItemGrade.Golden && grade >= (int)DropItemGrade.Common)
			{
				return (DropItemGrade)grade;
			}
			else
			{
				return DropItemGrade.None;
			}
		}
	}
}
