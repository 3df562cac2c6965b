
/*
 * Declares the practice raid calls, Detail and Attack, keyed by a minigame type and a practice
 * token. Here isUseAmulet is an int, whereas the derby variant uses a bool.
 */
namespace Obtero.Service
{
	public abstract class PracticeRaidServiceGenerated : AbstractService
	{
		public delegate void OnSuccessDetail();

		public delegate void OnSuccessAttack();

		public abstract void Detail(
			int eventId,
			Const.MinigameType minigameType,
			string practiceToken,
			int isUseAmulet,
			PracticeRaidServiceGenerated.OnSuccessDetail onSuccess,
			OnFailure onFailure
		);

		/// <summary>
		/// successCount is nullable. Damage is sent both as dealt and as raw, and a flag says
		/// whether the bonus applies.
		/// </summary>
		public abstract void Attack(
			int? successCount,
			long userRaidId,
			Const.MinigameType minigameType,
			int damageDealt,
			int rawDamageDealt,
			bool isApplyBonusDamage,
			string practiceToken,
			int isUseAmulet,
			PracticeRaidServiceGenerated.OnSuccessAttack onSuccess,
			OnFailure onFailure
		);


		protected PracticeRaidServiceGenerated()
		{

		}

		public static PracticeRaidService New()
		{
			return new PracticeRaidService();
		}
	}
}
