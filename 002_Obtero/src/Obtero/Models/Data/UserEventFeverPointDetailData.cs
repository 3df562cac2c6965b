/*
 * Adds a maximum to a fever point record and derives the remaining time, the expiry state, a
 * formatted expiry text and a fill ratio.
 */
using Beltelio.Util;
using Obtero.Common;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	[Serializable]
	public class UserEventFeverPointDetailData : UserEventFeverPointLargeData
	{
		[JsonProperty("max_point")]
		public int maxPoint;

		public UserEventFeverPointDetailData() { }

		public virtual void Merge(UserEventFeverPointLargeData data) {
			id = data.id;
			createdAt = data.createdAt;
			updatedAt = data.updatedAt;
			eventId = data.eventId;
			userId = data.userId;
			type = data.type;
			point = data.point;
			expiredAt = data.expiredAt;
		}

		public TimeSpan GetRemainTime() {
			// The result turns negative once expiredAt has passed.
			return this.expiredAt - DateTimeUtil.Now; ;
		}

		public bool IsExpired() {
			return expiredAt < DateTimeUtil.Now;
		}

		public string GetExpiredAtText() {
			return expiredAt.ToString("yyyy-MM-dd HH:mm:ss");
		}

		/// <summary>
		/// ポイントのパーセンテージ(0~1)
		/// </summary>
		public float percent {
			get {
				if( maxPoint <= 0 ) return 0;
				// The ratio is clamped at 1, so 80 points against a maximum of 50 gives 1, and 20
				// points against 50 gives 0.4.
				if( maxPoint <= point ) return 1;
				return (float)point / (float)maxPoint;
			}
		}
	}
}
