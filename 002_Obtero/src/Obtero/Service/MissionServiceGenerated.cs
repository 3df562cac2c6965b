/*
 * Declares the mission operations as abstract callback-style methods on AbstractService: list
 * missions, complete one, or bulk-complete. Results arrive through the nested OnSuccess delegates,
 * and errors arrive through onFailure.
 */
using System.Collections.Generic;
using Obtero.Models.Data;

namespace Obtero.Service
{
	public abstract class MissionServiceGenerated : AbstractService
	{
		public delegate void OnSuccessList(
			List<MissionInfoData> missionList
		);

        /// <summary>
        /// Besides the updated mission, a single completion can hand back a tutorial story, any
        /// gifts that overflowed, and a flag asking the caller to fetch the mission list again.
        /// </summary>
        public delegate void OnSuccessComplete(
            MissionInfoData missionInfoData,
            StoryData tutorialStory,
            List<UserGiftLargeData> overflowUserGifts,
            bool isMissionListRefetch
        );

        /// <summary>
        /// Carries only the mission data and the refetch flag, with no story or overflow gifts,
        /// even though BulkComplete takes just one missionId.
        /// </summary>
        public delegate void OnSuccessBulkComplete(
            MissionInfoData missionInfoData,
            bool isMissionListRefetch
        );

		public abstract void List(
			MissionServiceGenerated.OnSuccessList onSuccess,
			OnFailure onFailure
		);

		public abstract void Complete(
			int missionId,
			MissionServiceGenerated.OnSuccessComplete onSuccess,
			OnFailure onFailure
		);

		public abstract void BulkComplete(
			int missionId,
			MissionServiceGenerated.OnSuccessBulkComplete onSuccess,
			OnFailure onFailure
		);


		protected MissionServiceGenerated()
		{

		}

		public static MissionService New()
		{
			return new MissionService();
		}
	}
}
