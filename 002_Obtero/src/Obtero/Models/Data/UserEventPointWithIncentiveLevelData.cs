/*
 * Extends an event point record with the incentive level and incentive point read from JSON. Merge
 * copies every base value, userId included, from a UserEventPointLargeData onto this instance and
 * leaves the two incentive fields unchanged.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;

namespace Obtero.Models.Data
{
	[Serializable]
	public class UserEventPointWithIncentiveLevelData : UserEventPointLargeData
	{
		/// <summary>
		/// 獲得インセンティブレベル
		/// </summary>
		[JsonProperty("incentive_level")]
		public int incentiveLevel;

		/// <summary>
		/// 取得インセンティブポイント
		/// </summary>
		[JsonProperty("incentive_point")]
		public int incentivePoint;

		public UserEventPointWithIncentiveLevelData() { }

		public virtual void Merge(UserEventPointLargeData data)
		{
			this.id = data.id;
			this.eventId = data.eventId;
			this.type = data.type;
			this.point = data.point;
			this.termNumber = data.termNumber;
			this.createdAt = data.createdAt;
			this.updatedAt = data.updatedAt;
			this.userId = data.userId;
		}
	}
}
