/*
 * Declares avatar operations for subclasses. List passes back the user's unlocked avatars. Receive
 * takes an unlocked-avatar id, a player name and a Const.FieldingPositionType, and passes back a
 * PlayerLargeData. Change takes only a player id and reports just success or failure.
 */
using System.Collections.Generic;
using Obtero.Models.Data;

namespace Obtero.Service
{
	public abstract class AvatarServiceGenerated: AbstractService
	{
		public delegate void OnSuccessList(List<UserUnlockedAvatarLargeData> userUnlockedAvatars);
		public abstract void List(OnSuccessList onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessReceive(PlayerLargeData newestPlayer);
		public abstract void Receive(long userUnlockedAvatarId, string playerName, Const.FieldingPositionType positionType, OnSuccessReceive onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessChange();
		public abstract void Change(long playerId, OnSuccessChange onSuccess, OnFailure onFailure);
		
		protected AvatarServiceGenerated() {}

		public static AvatarService New()
		{
			return new AvatarService();
		}
	}
}
