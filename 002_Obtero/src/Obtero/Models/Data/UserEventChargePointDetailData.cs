/*
 * Extends a user's charge point record with an invoke threshold, the current points and the
 * remaining invoke count. Merge copies only the base record fields.
 */
using Obtero.Common;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using System;
using Obtero.Service;
using Obtero.Models.State;
using Obtero.Models.Data;

namespace Obtero.Models.Data
{
	[Serializable]
	public class UserEventChargePointDetailData : UserEventChargePointLargeData
	{
		[JsonProperty("invoke_point")]
		public int invokePoint;
		[JsonProperty("current_point")]
		public int currentPoint;
		[JsonProperty("remain_invoke_count")]
		public int remainInvokeCount;

		public UserEventChargePointDetailData() { }

		public virtual void Merge(UserEventChargePointLargeData data) {
			id = data.id;
			eventId = data.eventId;
			type = data.type;
			userId = data.userId;
		}

		/// <summary>
		/// 現在発動ポイントのパーセンテージ(0~1)
		/// </summary>
		public float percent {
			get {
				// A threshold of zero or below gives 0. Above that the ratio is not capped, so 150
				// points against a threshold of 100 gives 1.5.
				if( invokePoint <= 0 ) return 0;
				return (float)currentPoint / (float)invokePoint;
			}
		}
	}
}
