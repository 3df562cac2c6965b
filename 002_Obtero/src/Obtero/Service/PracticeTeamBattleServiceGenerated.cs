
/*
 * Declares the team-battle practice calls, Detail and Attack, keyed by event, minigame type and
 * practice token. Damage here is long, where the raid practice uses int.
 */
namespace Obtero.Service
{
	public abstract class PracticeTeamBattleServiceGenerated : AbstractService
	{
		public delegate void OnSuccessDetail();

		public delegate void OnSuccessAttack();

		public abstract void Detail(
			int eventId,
			Const.MinigameType minigameType,
			string practiceToken,
			PracticeTeamBattleServiceGenerated.OnSuccessDetail onSuccess,
			OnFailure onFailure
		);

		/// <summary>
		/// Sends both dealt and raw damage together with the bonus flag. The success callback has
		/// no payload.
		/// </summary>
		public abstract void Attack(
			int eventId,
			Const.MinigameType minigameType,
			long damageDealt,
			long rawDamageDealt,
			bool isApplyBonusDamage,
			string practiceToken,
			PracticeTeamBattleServiceGenerated.OnSuccessAttack onSuccess,
			OnFailure onFailure
		);


		protected PracticeTeamBattleServiceGenerated()
		{

		}

		public static PracticeTeamBattleService New()
		{
			return new PracticeTeamBattleService();
		}
	}
}
