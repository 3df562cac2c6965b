/*
 * Maps one pending gift from JSON: two user ids, the gift id, the expiry time and the product
 * fields. Identity, timestamps and product values sit in private fields behind virtual properties
 * implementing IdentifiableLongEntity, DateModifiedAuditEntity and ProductEntity. Dates pass
 * through DateTimeConverter. UserGiftDetailData derives from this class, and its Merge copies
 * every value declared here.
 */
#pragma warning disable 0414
using System;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	[Serializable]	
	public class UserGiftLargeData : AbstractEntity, 
		IdentifiableLongEntity,
		DateModifiedAuditEntity,
		ProductEntity
	{
		#region プロパティ
		[JsonProperty("from_user_id")]
		public long fromUserId;

		[JsonProperty("user_id")]
		public long userId;

		[JsonProperty("gift_id")]
		public int giftId;

		/// <summary>
		/// UserGiftDetailData.HasLongRemainingTime measures this against the current time.
		/// </summary>
		[JsonProperty("expired_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public DateTime expiredAt;
		 
		#endregion

		#region IdentifiableLongEntity
		long _id;

		[JsonProperty("id")]
		public virtual long id
		{
			get {
				return _id; 	 		
			} 
			set {
				_id = value; 			
			} 
		}
		#endregion IdentifiableLongEntity

		#region DateModifiedAuditEntity
		DateTime _createdAt;
		DateTime _updatedAt;

		[JsonProperty("created_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public virtual DateTime createdAt
		{
			get {
				return _createdAt; 	 		
			} 
			set {
				_createdAt = value; 			
			} 
		}

		[JsonProperty("updated_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public virtual DateTime updatedAt
		{
			get {
				return _updatedAt; 	 		
			} 
			set {
				_updatedAt = value; 			
			} 
		}
		#endregion DateModifiedAuditEntity

		#region ProductEntity
		/// <summary>
		/// Backing fields for the ProductEntity properties. UserGiftDetailData.Merge copies all
		/// four through their properties.
		/// </summary>
		Const.ProductType _productType;
		int _productNumber;
		int _amount;
		ProductParameters _productParameters;

		[JsonProperty("product_type")]
		public virtual Const.ProductType productType
		{
			get {
				return _productType; 	 		
			} 
			set {
				_productType = value; 			
			} 
		}

		[JsonProperty("product_number")]
		public virtual int productNumber
		{
			get {
				return _productNumber; 	 		
			} 
			set {
				_productNumber = value; 			
			} 
		}

		[JsonProperty("amount")]
		public virtual int amount
		{
			get {
				return _amount; 	 		
			} 
			set {
				_amount = value; 			
			} 
		}

		[JsonProperty("product_parameters")]
		public virtual ProductParameters productParameters
		{
			get {
				return _productParameters; 	 		
			} 
			set {
				_productParameters = value; 			
			} 
		}
		#endregion ProductEntity

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public  UserGiftLargeData()
		 : base() {}
		
	}
}
