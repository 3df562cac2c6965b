/*
 * Declares the cycling event flow for subclasses. Every call is keyed by eventId, and Enter and
 * PrepareStart also take a practiceId. Start and Complete take a token string, and isUseAmulet is
 * passed to both PrepareStart and Complete.
 */
using At.Pkgs.Logging;
using System.Collections.Generic;

namespace Obtero.Service
{
	public abstract class CyclingServiceGenerated : AbstractService
	{
		public delegate void OnSuccessEnter();
		public abstract void Enter(int eventId, int practiceId, long playerId, OnSuccessEnter onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessPrepareStart();
		public abstract void PrepareStart(int eventId, int practiceId, Const.AbilityType abilityType, int cutieId, bool isUseAmulet, OnSuccessPrepareStart onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessStart();
		public abstract void Start(int eventId, string token, OnSuccessStart onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessComplete();
		/// <summary>
		/// isPerfectRun is an int while isUseAmulet is a bool, so the two flags are passed in
		/// different forms. acquiredItemIds is a list of int item ids, and point and rawPoint are
		/// both longs.
		/// </summary>
		public abstract void Complete(int eventId, string token, long point, long rawPoint, List<int> acquiredItemIds, int isPerfectRun, bool isUseAmulet, OnSuccessComplete onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessConsumeItem(object cardResult);
		public abstract void ConsumeItem(int eventId, int itemId, OnSuccessConsumeItem onSuccess, OnFailure onFailure);
		
		protected CyclingServiceGenerated() {}

		public static CyclingService New()
		{
			return new CyclingService();
		}
	}
}
