/*
 * Reward tied to one rival level in an event. JSON supplies the product (type, number, amount,
 * parameters) and the rival level ID. The level number, rival and rival name are then looked up
 * lazily from MasterDataManager, and GetConditionText combines level and name into a localized
 * message.
 */
using System;
using Newtonsoft.Json;

using Obtero.Common;
using static Obtero.Const;

namespace Obtero.Models.Data {
	/// <summary>
	/// ライバルのレベルごとの特典
	/// </summary>
	[Serializable]
	public class RivalLevelIncentiveData :
		AbstractEntity,
		IdentifiableEntity,
		ProductEntity
	{
		/// <summary>
		/// ID
		/// </summary>
		private int _id;
		[JsonProperty("id")]
		public virtual int id {
			get { return _id;	}
			set { _id = value;	}
		}

		[JsonProperty("event_id")]
		public int eventId;

		[JsonProperty("rival_level_id")]
		public int rivalLevelId;

		/// <summary>
		/// アイテム種別
		/// </summary>
		private ProductType _productType;
		[JsonProperty("product_type")]
		public virtual ProductType productType {
			get { return _productType;	}
			set { _productType = value;	}
		}

		/// <summary>
		/// アイテムの個別番号
		/// </summary>
		private int _productNumber;
		[JsonProperty("product_number")]
		public virtual int productNumber {
			get { return _productNumber;	}
			set { _productNumber = value;	}
		}

		/// <summary>
		/// アイテム量
		/// </summary>
		private int _amount;
		[JsonProperty("amount")]
		public virtual int amount {
			get { return _amount;	}
			set { _amount = value;	}
		}

		/// <summary>
		/// プロダクトパラメーター
		/// </summary>
		private ProductParameters _productParameters;
		[JsonProperty("product_parameters")]
		public virtual ProductParameters productParameters {
			get { return _productParameters;	}
			set { _productParameters = value;	}
		}


		private RivalLevelData _levelData;
		[JsonIgnore]
		public RivalLevelData levelData
		{
			get
			{
				// Cached after the first lookup. If MasterDataManager returns null, the lookup is
				// repeated on each access.
				if (_levelData==null)
				{
					_levelData = MasterDataManager.GetRivalLevel(eventId, rivalLevelId);
				}
				return _levelData;
			}
		}

		public int level
		{
			get
			{
				return levelData.level;
			}
		}

		public int rivalId
		{
			get
			{
				return levelData.rivalId;
			}
		}

		[JsonIgnore]
		private RivalData _rivalData;
		public RivalData rivalData
		{
			get
			{
				if( _rivalData == null )
				{
					// rivalId reads levelData, so the first access here triggers the level lookup
					// before the rival lookup.
					_rivalData = MasterDataManager.GetRival(eventId, rivalId);
				}
				return _rivalData;
			}
		}

		public string rivalName
		{
			get
			{
				return rivalData.name;
			}
		}

		public string GetConditionText()
		{
			// Passes level as format argument 0 and the rival name as argument 1 to the localized
			// string.
			string localized = Localization.instance.Get("duel_minigame_result_reward_condition");
			return string.Format(localized, level, rivalName);
		}

		public RivalLevelIncentiveData() {}


	}
	

}
