/*
 * Extends a gift record with an explanation text. It can take the gift fields from a plain
 * UserGiftLargeData and tells whether the gift expires far in the future.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;
using Beltelio.Util;

namespace Obtero.Models.Data
{
	[Serializable]	
	public class UserGiftDetailData : UserGiftLargeData
	{
		#region プロパティ
		[JsonProperty("explanation")]
		public string explanation;
		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public  UserGiftDetailData()
			: base()
		{
		}

		#region 値の引き継ぎ
		/// <summary>
		/// 値の引き継ぎ
		/// </summary>
		/// <param name="data">引き継ぎ元</param>
		public virtual void Merge(UserGiftLargeData data)
		{
			// Copies every UserGiftLargeData field; explanation keeps its current value.
			this.id = data.id;
			this.createdAt = data.createdAt;
			this.updatedAt = data.updatedAt;
			this.productType = data.productType;
			this.productNumber = data.productNumber;
			this.amount = data.amount;
			this.productParameters = data.productParameters;
			this.fromUserId = data.fromUserId;
			this.userId = data.userId;
			this.giftId = data.giftId;
			this.expiredAt = data.expiredAt;
		}
		#endregion

		/// <summary>
		/// 受け取り期間が100日以降の場合かどうか（見た目上100>=remainingDaysではなく100<残日数となる。）
		/// </summary>
		public bool HasLongRemainingTime()
		{
			// TimeSpan.Days drops the fractional day, so 99 days and 23 hours left gives 99 and
			// false. An already expired gift gives a negative count and false.
			TimeSpan remainingTime = this.expiredAt - DateTimeUtil.Now;
			return ( 100 <= remainingTime.Days );
		}
	}
}
