/*
 * Holds the fields every shop listing shares: id, sort order, coin and gold prices, amount, image
 * number, listing type, sale window and optional pickup id. It also holds the pricing and pickup
 * rules built on them. The listing subclasses inherit these fields and refill them through their
 * Merge methods.
 */
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data {
	[Serializable]
	public class ShopItemCommonData: AbstractEntity, IdentifiableEntity, SortOrderEntity, TermEntity
	{
		
		public ShopItemCommonData() { }
		
		[JsonProperty("id")]
		public virtual int id {
			get { return _id; }
			set { _id = value; }
		}
		private int _id;
		[JsonProperty("sort_order")]
		public virtual int? sortOrder {
			get { return _sortOrder; }
			set { _sortOrder = value; }
		}
		private int? _sortOrder;
		[JsonProperty("coin")]
		public int coin;
		[JsonProperty("gold")]
		public int gold;
		[JsonProperty("amount")]
		public int amount;
		[JsonProperty("image_number")]
		public int? imageNumber;
		[JsonProperty("type")]
		public ShopItemLargeData.Type type;
		[JsonConverter(typeof(DateTimeConverter))]
		[JsonProperty("start_at")]
		public virtual System.DateTime startAt {
			get { return _startAt; }
			set { _startAt = value; }
		}
		private System.DateTime _startAt;
		[JsonConverter(typeof(DateTimeConverter))]
		[JsonProperty("end_at")]
		public virtual System.DateTime endAt {
			get { return _endAt; }
			set { _endAt = value; }
		}
		private System.DateTime _endAt;
		[JsonProperty("shop_pickup_id")]
		public int? shopPickupId;
		
		#region methods
		
		public int GetPrice()
		{
			return IsGold() ? gold : coin;
		}

		/// <summary>
		/// A listing counts as gold-priced only when gold is positive and coin is zero. Gold 100
		/// with coin 0 is gold; gold 100 with coin 50 is not, and GetPrice then returns 50.
		/// </summary>
		public bool IsGold()
		{
			return 0 < gold && coin == 0;
		}

		public bool IsEvent()
		{
			return (type == ShopItemLargeData.Type.Event);
		}

		public int GetShopPickupId()
		{
			// Null maps to 0, so IsPickup treats a missing pickup id, zero and any negative value
			// alike as not picked up.
			return shopPickupId.HasValue ? shopPickupId.Value : 0;
		}

		public bool IsPickup()
		{
			return 0 < GetShopPickupId();
		}

		#endregion
	}
}
