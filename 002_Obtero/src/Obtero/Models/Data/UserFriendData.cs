using Beltelio;
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	/// <summary>
	/// ユーザー友達関係情報
	/// </summary>
	[Serializable]
	public class UserFriendData : UserFriendLargeData
	{
		public UserFriendData() { }

		/// <summary>
		/// お気に入り
		/// </summary>
		[JsonProperty("favorite_status")]
		public int? favoriteStatus;

		/// <summary>
		/// ペア育成吸収有効
		/// </summary>
		[JsonProperty("pair_training_and_collection_status")]
		public int? pairTrainingAndCollectionStatus;

		/// <summary>
		/// 友達のユーザー情報
		/// </summary>
		[JsonProperty("target_user")]
		public UserMinimumData targetUser;

		/// <summary>
		/// 友達の編成チーム
		/// </summary>
		[JsonProperty("target_user_team")]
		public TeamMinimumData targetUserTeam;

		/// <summary>
		/// 友達の対戦相手一軍選手
		/// </summary>
		[JsonProperty("target_player")]
		public AppealPlayerData targetPlayer;

		/// <summary>
		/// 基本データをMergeする
		/// </summary>
		/// <param name="data">Data.</param>
		public virtual void Merge(UserFriendLargeData data)
		{
			// Only the base friendship members are copied; the friend's user, team and player data
			// stay as they were.
			this.id = data.id;
			this.createdAt = data.createdAt;
			this.updatedAt = data.updatedAt;
			this.isNew = data.isNew; 
		}

		/// <summary>
		/// お気に入りの友達か
		/// </summary>
		public bool IsFavoriteFriend()
		{
			// Any non-null value other than 0 counts as favourite; null counts as not favourite.
			if (this.favoriteStatus != null
				&& this.favoriteStatus != 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// ペア育成吸収有効かの取得
		/// </summary>
		/// <returns><c>true</c>, if pair training and collection status was gotten, <c>false</c> otherwise.</returns>
		public bool GetPairTrainingAndCollectionStatus()
		{
			// Unlike favourites, null counts as enabled; only an explicit 0 disables it.
			if (this.pairTrainingAndCollectionStatus == null
				|| this.pairTrainingAndCollectionStatus != 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}
}
