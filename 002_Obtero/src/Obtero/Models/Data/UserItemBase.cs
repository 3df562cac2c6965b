/*
 * Base class for user-owned items shown in item lists and sale screens. It maps the shared JSON
 * fields (id, user id, equip flag, timestamps). masterId, masterData, canSellAmount and
 * GetSaleCoin throw NotImplementedException here, so a subclass must override canSellAmount and
 * GetSaleCoin before canSell is read. The GetSort methods return neutral defaults (0, an empty
 * name, DateTime.MinValue) that subclasses override for the sort keys they support.
 */
#pragma warning disable 0414
using System;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	[Serializable]	
	public class UserItemBase : AbstractEntity, 
		IdentifiableLongEntity,
		DateModifiedAuditEntity,
		SortItemDataEntity
	{
		#region プロパティ
		[JsonProperty("user_id")]
		public long userId;

		[JsonProperty("is_equipped")]
		[JsonConverter(typeof(BoolConverter))]
		public bool isEquipped;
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

		[JsonIgnore]
		public virtual int masterId
		{
			get
			{
				throw new NotImplementedException( "請在移轉目的地覆寫" );
			}
		}

		[JsonIgnore]
		public virtual ItemBase masterData
		{
			get
			{
				throw new NotImplementedException( "請在移轉目的地覆寫" );
			}
		}

		[JsonIgnore]
		public virtual bool canSell
		{
			get
			{
				// Both conditions must hold: 2 sellable with sale price 0 cannot be sold. &&
				// short-circuits, so GetSaleCoin is not called when the amount is 0 or less.
				return (this.canSellAmount > 0) && (this.GetSaleCoin() > 0);
			}
		}

		[JsonIgnore]
		public virtual int canSellAmount
		{
			get
			{
				throw new NotImplementedException( "請在移轉目的地覆寫" );
			}
		}

		[JsonIgnore]
		public virtual bool isRegisteredEquipmentSet
		{
			get
			{
				// Defaults to false. Subclasses override it, and their canSellAmount reads it to
				// hold back equipped copies.
				return false;
			}
		}

		/// <summary>
		/// 売値を取得する(ソート用)
		/// </summary>
		/// <returns>アイテムを売ったときの値段</returns>
		public virtual int GetSaleCoin()
		{
			throw new NotImplementedException( "請在移轉目的地覆寫" );
		}

		#region UserItemListで使用するインターフェース
		public long GetSortUniqueId()
		{
			// Non-virtual, so the record id is always the unique key in list sorting.
			return this.id;
		}

		public virtual string GetSortName()
		{
			return string.Empty;
		}

		public virtual int GetSortPrice()
		{
			return 0;
		}

		public virtual int GetSortAmount()
		{
			return 0;
		}

		public virtual int GetSortPower()
		{
			return 0;
		}

		public virtual int GetSortMeet()
		{
			return 0;
		}

		public virtual int GetSortRun()
		{
			return 0;
		}

		public virtual int GetSortFielding()
		{
			return 0;
		}

		public virtual int GetSortVelocity()
		{
			return 0;
		}

		public virtual int GetSortControl()
		{
			return 0;
		}

		public virtual int GetSortBreakingBall()
		{
			return 0;
		}

		public virtual int GetSortGrade()
		{
			return 0;
		}

		public virtual int GetSortExperiencePoint()
		{
			return 0;
		}

		public virtual int GetSortSkillNormal()
		{
			return 0;
		}

		public virtual int GetSortSkillActive()
		{
			return 0;
		}
		
		public virtual int GetSortSkillLevel()
		{
			return 0;
		}

		public virtual int GetSortPersonality()
		{
			return 0;
		}
		
		public virtual DateTime GetSortDate()
		{
			// MinValue puts items without a date before all dated ones in ascending order.
			return DateTime.MinValue;
		}

		public virtual int GetSortWeather()
		{
			return 0;
		}
		#endregion
	}
}
