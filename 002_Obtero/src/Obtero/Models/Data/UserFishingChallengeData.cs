/*
 * A fishing record extended with challenge details: whether a challenge exists, the challenged
 * UserFishingLargeData, and its expiry. Merge copies the base record's server fields onto this
 * instance; playingStatus and the three challenge fields keep their current values.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	[Serializable]
	public class UserFishingChallengeData : UserFishingLargeData
	{
		[JsonConverter( typeof(Obtero.Models.Data.Response.BoolConverter) )]
		[JsonProperty("has_challenge")]
		public bool hasChallenge;

		[JsonProperty("challenge_user_fishing")]
		public UserFishingLargeData challengeUserFishing;

		[JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter) )]
		[JsonProperty("expired_at")]
		public DateTime expiredAt;

		public UserFishingChallengeData()
		{
			
		}

		public virtual void Merge(UserFishingLargeData data)
		{
			this.id = data.id;
			this.createdAt = data.createdAt;
			this.updatedAt = data.updatedAt;
			this.eventId = data.eventId;
			this.userId = data.userId;
			this.fishId = data.fishId;
			this.size = data.size;
			this.status = data.status;
			this.point = data.point;
			this.feverPoint = data.feverPoint;
		}
	}
}
