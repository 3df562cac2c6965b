/*
 * Declares the corps event flow for subclasses, keyed by eventId: Enter, PrepareStart, Start and
 * Complete, plus UpdateInfo, ConsumeItem and DropItemList. Start and Complete take a corpsToken
 * string that no success delegate here returns. Only ConsumeItem and DropItemList pass data back.
 */
using At.Pkgs.Logging;
using System.Collections.Generic;
using Obtero.Models.Data;

namespace Obtero.Service
{
	public abstract class CorpsServiceGenerated : AbstractService
	{
		public delegate void OnSuccessEnter();
		public abstract void Enter(int eventId, long playerId, OnSuccessEnter onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessPrepareStart();
		public abstract void PrepareStart(int eventId, Const.AbilityType abilityType, long teamCorpsRaidEnemyId, OnSuccessPrepareStart onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessStart();
		public abstract void Start(int eventId, string corpsToken, OnSuccessStart onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessComplete();
		/// <summary>
		/// Complete needs the player id and token together with damageDealt, rawDamageDealt as
		/// longs and an int killing blow count.
		/// </summary>
		public abstract void Complete(int eventId, long playerId, string corpsToken, long damageDealt, long rawDamageDealt, int invokedKillingBlowCount, OnSuccessComplete onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessUpdateInfo();
		public abstract void UpdateInfo(int eventId, OnSuccessUpdateInfo onSuccess, OnFailure onFailure);
		
		/// <summary>
		/// cardResult is typed object, so receivers must cast it to whatever type the
		/// implementation passes.
		/// </summary>
		public delegate void OnSuccessConsumeItem(object cardResult);
		public abstract void ConsumeItem(int eventId, int itemId, OnSuccessConsumeItem onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessDropItemList(List<UserCorpsDropItemData> itemList, PagerData pager);
		/// <summary>
		/// page and lastUserCorpsDropItemSeqNumber are nullable. The item list comes back with a
		/// PagerData beside it.
		/// </summary>
		public abstract void DropItemList(int? page, int eventId, int? lastUserCorpsDropItemSeqNumber, OnSuccessDropItemList onSuccess, OnFailure onFailure);
		
		protected CorpsServiceGenerated() {}

		public static CorpsService New()
		{
			return new CorpsService();
		}
	}
}
