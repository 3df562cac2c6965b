/*
 * Declares the operations of a practice session: List and Detail browse practices, PrepareStart
 * sends the practice, player, facilities and an optional pair partner, and later calls take a
 * practiceToken string. Those later calls are Start, Gameover, Complete, ConsumeCard, GetCard and
 * ResumeInfo. Every success delegate except OnSuccessConsumeCard is parameterless. The static New
 * method returns a concrete PracticeService.
 */
using System.Collections.Generic;
using Obtero.Models.Data;

namespace Obtero.Service
{
	public abstract class PracticeServiceGenerated : AbstractService
	{
		public delegate void OnSuccessList();

		public delegate void OnSuccessDetail();

		public delegate void OnSuccessPrepareStart();

		public delegate void OnSuccessStart();

		public delegate void OnSuccessGameover();

		public delegate void OnSuccessComplete();

		public delegate void OnSuccessResumeInfo();

		public delegate void OnSuccessConsumeCard(
			object cardResult
		);

		public delegate void OnSuccessGetCard();

		public abstract void List(
			PracticeServiceGenerated.OnSuccessList onSuccess,
			OnFailure onFailure
		);

		public abstract void Detail(
			int practiceId,
			long playerId,
			PracticeServiceGenerated.OnSuccessDetail onSuccess,
			OnFailure onFailure
		);

		/// <summary>
		/// pairTrainingUserId is nullable, so pair training is optional. userFacilityIds is a list
		/// of long ids.
		/// </summary>
		public abstract void PrepareStart(
			int practiceId,
			long playerId,
			List<long> userFacilityIds,
			long? pairTrainingUserId,
			PracticeServiceGenerated.OnSuccessPrepareStart onSuccess,
			OnFailure onFailure
		);

        public abstract void Start(
            string practiceToken,
            Const.OSType osType,
            PracticeServiceGenerated.OnSuccessStart onSuccess,
            OnFailure onFailure
        );

        public abstract void Gameover(
            string practiceToken,
            PracticeServiceGenerated.OnSuccessGameover onSuccess,
            OnFailure onFailure
        );

        /// <summary>
        /// Sends coin, seven separate gauge values, the consumed cards, the collected item ids and
        /// the experience lists for facilities and game items.
        /// </summary>
        public abstract void Complete(
            string practiceToken,
            int coin,
            int powerGauge,
            int meetGauge,
            int fieldingGauge,
            int runGauge,
            int velocityGauge,
            int controlGauge,
            int breakingBallGauge,
            List<int> consumedCards,
            List<int> collectionItemIds,
            List<FacilityExperienceData> facilityExperiences,
            List<GameItemExperienceData> gameItemExperiences,
            PracticeServiceGenerated.OnSuccessComplete onSuccess,
            OnFailure onFailure
        );

        /// <summary>
        /// The two expiry values are passed as strings, not DateTime.
        /// </summary>
        public abstract void ConsumeCard(
            int itemId,
            int amount,
            string practiceToken,
            string teamEventCheerExpiredAt,
            string teamBandExpiredAt,
            PracticeServiceGenerated.OnSuccessConsumeCard onSuccess,
            OnFailure onFailure
        );

        /// <summary>
        /// The unqualified OnSuccessGetCard resolves to the delegate nested in this class.
        /// ResumeInfo works the same way.
        /// </summary>
        public abstract void GetCard(
            int itemId,
            string practiceToken,
            OnSuccessGetCard onSuccess,
            OnFailure onFailure
        );

		public abstract void ResumeInfo(
			string practiceToken,
			OnSuccessResumeInfo onSuccess,
			OnFailure onFailure
		);


		protected PracticeServiceGenerated()
		{

		}

		public static PracticeService New()
		{
			return new PracticeService();
		}
	}
}
