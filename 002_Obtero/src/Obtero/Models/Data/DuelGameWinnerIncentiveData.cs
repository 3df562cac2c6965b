/*
 * A product entry tied to an event and an NPC team level, with the values ProductEntity requires:
 * product type, product number, amount and parameters. Every value comes straight from JSON, and
 * the class adds no logic beyond the property accessors.
 */
using System;
using Newtonsoft.Json;
using Beltelio.Util;

namespace Obtero.Models.Data
{
	[Serializable]
	public class DuelGameWinnerIncentiveData : AbstractEntity, IdentifiableEntity, ProductEntity
	{
		private int _id;
		/// <summary>
		/// id and the product values are virtual properties over private fields, while eventId and
		/// npcTeamLevel are plain fields; a subclass that overrides these properties can bypass the
		/// backing fields.
		/// </summary>
		[JsonProperty("id")]
		public virtual int id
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

		/// <summary>
		///  Event ID
		/// </summary>
		[JsonProperty("event_id")]
		public int eventId;

		/// <summary>
		///  PlayerのいるNPCチームのレベル
		/// </summary>
		[JsonProperty("npc_team_level")]
		public int npcTeamLevel;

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

		public DuelGameWinnerIncentiveData () : base()
		{
		}
	}
}
