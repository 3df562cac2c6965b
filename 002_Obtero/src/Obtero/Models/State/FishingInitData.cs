using System.Collections.Generic;
using Obtero.Models.Data;

namespace Obtero.Models.State
{
	/// <summary>
	/// The data fishing starts from, kept for resuming: the player, the rankings and gauges
	/// before the cast, the dice and the fishing records.
	/// </summary>
	public class FishingInitData : EventStageInitData
	{
		public EventTeamDailyRankingLargeData teamDailyRankingBefore { get; set; }

		public EventUserDailyRankingLargeData userDailyRankingBefore { get; set; }

		public TeamEventFeverPointDetailData teamEventFeverPoint { get; set; }

		public TeamEventCheerDetailData cacheTeamEventCheer { get; set; }

		public int needPhysicalNormal { get; set; }

		public List<int> diceDots { get; set; }

		public UserFishingRaidLargeData userFishingRaid { get; set; }

		public UserFishingChallengeData userFishing { get; set; }
	}
}
