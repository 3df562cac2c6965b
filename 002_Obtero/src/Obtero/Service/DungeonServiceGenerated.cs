/*
 * Declares the dungeon event flow for subclasses, keyed by eventId. It covers Enter, PrepareStart
 * with a floor number and brave mode flag, Start and Complete with a token string, and revive and
 * give-up steps. No success delegate carries data except the untyped cardResult of ConsumeItem.
 */
using At.Pkgs.Logging;

namespace Obtero.Service
{
	public abstract class DungeonServiceGenerated : AbstractService
	{
		public delegate void OnSuccessEnter();
		public abstract void Enter(int eventId, long playerId, OnSuccessEnter onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessPrepareStart();
		public abstract void PrepareStart(int eventId, long playerId, Const.AbilityType abilityType, int selectedFloorNum, bool isBraveMode, OnSuccessPrepareStart onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessStart();
		public abstract void Start(int eventId, string token, OnSuccessStart onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessComplete();
		/// <summary>
		/// Complete takes only the event id and token, with no damage or point figures, unlike the
		/// corps and duel versions.
		/// </summary>
		public abstract void Complete(int eventId, string token, OnSuccessComplete onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessConsumeItem(object cardResult);
		public abstract void ConsumeItem(int eventId, int itemId, string teamEventCheerExpiredAt, OnSuccessConsumeItem onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessUpdateInfo();
		public abstract void UpdateInfo(int eventId, OnSuccessUpdateInfo onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessPrepareRevive();
		/// <summary>
		/// PrepareRevive and Revive mirror PrepareStart and Start: the second call of each pair
		/// takes a token string and the first does not.
		/// </summary>
		public abstract void PrepareRevive(int eventId, OnSuccessPrepareRevive onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessRevive();
		public abstract void Revive(int eventId, string token, OnSuccessRevive onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessGiveUp();
		public abstract void GiveUp(int eventId, OnSuccessGiveUp onSuccess, OnFailure onFailure);
		
		protected DungeonServiceGenerated() {}

		public static DungeonService New()
		{
			return new DungeonService();
		}
	}
}
