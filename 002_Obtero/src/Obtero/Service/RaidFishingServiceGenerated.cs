
/*
 * Declares the fishing raid flow in three calls. PrepareStart takes the user's fishing raid id and
 * an optional game item, while Start and Complete take the eventId and a raidToken string. None of
 * the success callbacks carries data.
 */
namespace Obtero.Service
{
	public abstract class RaidFishingServiceGenerated : AbstractService
	{
		public delegate void OnSuccessPrepareStart();

		public delegate void OnSuccessStart();

		public delegate void OnSuccessComplete();

		public abstract void PrepareStart(
			long userFishingRaidId,
			long? selectedUserGameItemId,
			bool isUseAmulet,
			RaidFishingServiceGenerated.OnSuccessPrepareStart onSuccess,
			OnFailure onFailure
		);

		public abstract void Start(
			int eventId,
			string raidToken,
			RaidFishingServiceGenerated.OnSuccessStart onSuccess,
			OnFailure onFailure
		);

		/// <summary>
		/// Reports int damage together with the player and ability type used, and repeats the
		/// amulet flag given to PrepareStart.
		/// </summary>
		public abstract void Complete(
			int eventId,
			string raidToken,
			int damage,
			long playerId,
			Const.AbilityType abilityType,
			bool isUseAmulet,
			RaidFishingServiceGenerated.OnSuccessComplete onSuccess,
			OnFailure onFailure
		);


		protected RaidFishingServiceGenerated()
		{

		}

		public static RaidFishingService New()
		{
			return new RaidFishingService();
		}
	}
}
