/*
 * Represents a received friend request by adding the sender's user, team and appeal player to
 * UserFriendRequestLargeData. Merge copies the id, the creation and update times and the new flag
 * from another request.
 */
#pragma warning disable 0169
#pragma warning disable 1591
using System;
using Obtero.Common;

namespace Obtero.Models.Data
{
	using Newtonsoft.Json;
	using Obtero.Models.Data;
	using Obtero.Models.Data.Response;


	#pragma warning restore 0169
	#pragma warning restore 1591

	/// <summary>
	/// 受信済のユーザー友人リクエスト
	/// </summary>
	[Serializable]
	public partial class ReceivedUserFriendRequestData : UserFriendRequestLargeData
	{

		/// <summary>
		/// 申請者
		/// </summary>
		[JsonProperty("from_user")]
		public UserMinimumData fromUser;

		/// <summary>
		/// 申請者のチーム
		/// </summary>
		[JsonProperty("from_user_team")]
		public TeamMinimumData fromUserTeam;

		/// <summary>
		/// 申請者のアピールプレイヤー
		/// </summary>
		[JsonProperty("from_player")]
		public AppealPlayerData fromPlayer;
        public ReceivedUserFriendRequestData()
        {
        }

        /// <summary>
        /// The sender fields fromUser, fromUserTeam and fromPlayer are not copied and keep their
        /// current values. A null data throws when data.id is read.
        /// </summary>
        public virtual void Merge(UserFriendRequestLargeData data)
        {
            id = data.id;
            createdAt = data.createdAt;
            updatedAt = data.updatedAt;
            isNew = data.isNew;
        }
    }
}
