/*
 * Declares the fishing event flow for subclasses: Enter, PrepareStart, then Start and Challenge on
 * a userFishingId, plus UpdateInfo, ConsumeItem and FishingLists. isUseAmulet is passed to
 * PrepareStart, Start and Challenge alike. Only ConsumeItem and FishingLists pass data back.
 */
using At.Pkgs.Logging;
using System.Collections.Generic;
using Obtero.Models.Data;

namespace Obtero.Service
{
	public abstract class FishingServiceGenerated : AbstractService
	{
		public delegate void OnSuccessEnter();
		public abstract void Enter(int eventId, OnSuccessEnter onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessPrepareStart();
		public abstract void PrepareStart(int eventId, long playerId, Const.AbilityType abilityType, long? selectedUserGameItemId, bool isUseAmulet, OnSuccessPrepareStart onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessStart();
		/// <summary>
		/// Start and Challenge identify the run by the long userFishingId, which no success
		/// delegate here returns.
		/// </summary>
		public abstract void Start(long userFishingId, int eventId, bool isUseAmulet, OnSuccessStart onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessChallenge();
		/// <summary>
		/// isTapDecideButton is a plain bool passed with each Challenge call.
		/// </summary>
		public abstract void Challenge(long userFishingId, bool isTapDecideButton, int eventId, bool isUseAmulet, OnSuccessChallenge onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessUpdateInfo();
		public abstract void UpdateInfo(int eventId, OnSuccessUpdateInfo onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessConsumeItem(object cardResult);
		public abstract void ConsumeItem(int eventId, int itemId, string teamEventCheerExpiredAt, OnSuccessConsumeItem onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessFishingLists(List<UserEventDailyPointTeamData> userEventDailyPoints);
		/// <summary>
		/// teamId and phase are nullable but eventId is not. Results come back as a list of
		/// UserEventDailyPointTeamData.
		/// </summary>
		public abstract void FishingLists(int? teamId, int eventId, int? phase, OnSuccessFishingLists onSuccess, OnFailure onFailure);
		
		protected FishingServiceGenerated() {}

		public static FishingService New()
		{
			return new FishingService();
		}
	}
}
