/*
 * Base for recycle detail records. It holds user and friendship from JSON, plus virtual defaults
 * (ID 0, no master item, 0 coins) that the equipment and game-item subclasses override.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data {

	[Serializable]
	public class RecycleItemDetailBase :
		AbstractEntity
	{

		public RecycleItemDetailBase() {}

		/// <summary>
		/// ユーザー
		/// </summary>
		[JsonProperty("user")]
		public UserMinimumData user;

		[JsonProperty("friendship")]
		public int friendship;

		[JsonIgnore]
		public virtual long recycleItemId {
			get {
				return 0;
			}
		}

		[JsonIgnore]
		public virtual ItemBase itemMasterData { 
			get {
				return null;
			}
		}

		[JsonIgnore]
		public virtual int recycleCoin { 
			get {
				return 0;
			}
		}

		/// <summary>
		/// Sort key for price ordering; it returns recycleCoin, so the value follows whichever
		/// subclass override applies.
		/// </summary>
		public int GetPriceBySort() {
			return recycleCoin;
		}

	}


}
