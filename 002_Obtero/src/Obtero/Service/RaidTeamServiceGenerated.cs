/*
 * Declares the team raid flow: Detail, then PrepareStart with the team raid id and the item ids to
 * consume, then Start and Complete tied together by eventId and raidToken.
 * RaidTeamDailyMemberRanking returns per-member daily points. Only that ranking delegate carries
 * data.
 */
using System.Collections.Generic;
using Obtero.Models.Data;

namespace Obtero.Service
{
	public abstract class RaidTeamServiceGenerated : AbstractService
	{
		public delegate void OnSuccessDetail();

		public delegate void OnSuccessPrepareStart();

		public delegate void OnSuccessStart();

		public delegate void OnSuccessComplete();

		public delegate void OnSuccessRaidTeamDailyMemberRanking(
			List<UserEventDailyPointTeamData> userEventDailyPoints
		);

		public abstract void Detail(
			int eventId,
			RaidTeamServiceGenerated.OnSuccessDetail onSuccess,
			OnFailure onFailure
		);

        public abstract void PrepareStart(
            int eventId,
            long teamMultiRaidId,
            List<int> consumeItemIds,
            bool isUseAmulet,
            RaidTeamServiceGenerated.OnSuccessPrepareStart onSuccess,
            OnFailure onFailure
        );

		public abstract void Start(
			int eventId,
			string raidToken,
			RaidTeamServiceGenerated.OnSuccessStart onSuccess,
			OnFailure onFailure
		);

		/// <summary>
		/// Damage is long, and successCount is nullable.
		/// </summary>
		public abstract void Complete(
			int eventId,
			string raidToken,
			long damage,
			bool isUseAmulet,
			int? successCount,
			RaidTeamServiceGenerated.OnSuccessComplete onSuccess,
			OnFailure onFailure
		);

		/// <summary>
		/// teamId and phase are nullable, and eventId is required.
		/// </summary>
		public abstract void RaidTeamDailyMemberRanking(
			int? teamId,
			int eventId,
			int? phase,
			RaidTeamServiceGenerated.OnSuccessRaidTeamDailyMemberRanking onSuccess,
			OnFailure onFailure
		);


		protected RaidTeamServiceGenerated()
		{

		}

		public static RaidTeamService New()
		{
			return new RaidTeamService();
		}
	}
}
