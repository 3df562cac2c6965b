/*
 * Represents a sent friend request together with the target user, that user's team and a featured
 * player.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data {
	[Serializable]
	public class SendUserFriendRequestData: UserFriendRequestLargeData
	{
		
		public SendUserFriendRequestData() { }
		
		[JsonProperty("target_user")]
		public UserMinimumData targetUser;
		[JsonProperty("target_user_team")]
		public TeamMinimumData targetUserTeam;
		[JsonProperty("target_player")]
		public AppealPlayerData targetPlayer;
		
		/// <summary>
		/// Copies only the four shared request fields (id, both timestamps and isNew) from data;
		/// the three target fields keep their current values.
		/// </summary>
		public virtual void Merge(UserFriendRequestLargeData data)
		{
			this.id = data.id;
			this.createdAt = data.createdAt;
			this.updatedAt = data.updatedAt;
			this.isNew = data.isNew;
		}

	}
}
