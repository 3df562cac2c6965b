/*
 * Declares event queries for subclasses: event detail, several ranking views, cutie info, point
 * info and two update calls. Ranking results arrive as the user's or team's own entry, a page of
 * entries, a PagerData and a needRefresh flag. The size daily rankings also add the list of
 * phases, a phase and an endAt DateTime. Every call takes an eventId, and the paged calls take a
 * nullable page.
 */
using At.Pkgs.Logging;
using System;
using System.Collections.Generic;
using Obtero.Models.Data;

namespace Obtero.Service
{
	public abstract class EventServiceGenerated : AbstractService
	{
		public delegate void OnSuccessDetail(StoryData openingStory, List<UserGiftDetailData> userGifts);
		public abstract void Detail(int eventId, OnSuccessDetail onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessRanking(EventUserRankingLargeData eventUserRanking, List<EventUserRankingDetailData> eventUserRankings, PagerData pager, bool needRefresh);
		/// <summary>
		/// termNumber and isNoRankings are plain ints, the latter not a bool, and raidType uses
		/// Const.EventRaidType.
		/// </summary>
		public abstract void Ranking(int? page, int eventId, int termNumber, Const.EventRaidType raidType, int isNoRankings, OnSuccessRanking onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessCutieRanking(EventCutieUserRankingLargeData eventUserRanking, List<EventUserRankingDetailData> eventUserRankings, PagerData pager, bool needRefresh);
		/// <summary>
		/// CutieRanking adds a cutieId and drops the raidType and isNoRankings arguments of
		/// Ranking.
		/// </summary>
		public abstract void CutieRanking(int? page, int eventId, int termNumber, int cutieId, OnSuccessCutieRanking onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessCutieInfo(int cutieId, List<EventCutieUserRankingEmblemData> userRankings);
		public abstract void CutieInfo(int eventId, int termNumber, OnSuccessCutieInfo onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessTeamRanking(EventTeamRankingLargeData eventTeamRanking, List<EventTeamRankingDetailData> eventTeamRankings, PagerData pager, bool needRefresh);
		public abstract void TeamRanking(int? page, int eventId, int termNumber, int isNoRankings, OnSuccessTeamRanking onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessInformation(EventUserRankingLargeData eventUserRanking);
		public abstract void Information(int eventId, OnSuccessInformation onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessTeamDailyRanking(List<TeamEventDailyGroupDetailData> teamEventDailyGroups, List<int> eventDailyGroupPhases, int phase, DateTime endAt);
		/// <summary>
		/// eventTeamDailyRankingPhase is nullable, and the callback passes back a phase alongside
		/// the list of phases and an endAt DateTime.
		/// </summary>
		public abstract void TeamDailyRanking(int eventId, int? eventTeamDailyRankingPhase, OnSuccessTeamDailyRanking onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessPointInfo(List<UserEventPointDetailData> userEventPoints);
		public abstract void PointInfo(int eventId, OnSuccessPointInfo onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessTeamSizeDailyRanking(EventTeamDailyRankingLargeData eventTeamRanking, List<EventTeamDailyRankingDetailData> eventTeamRankings, PagerData pager, List<int> eventDailyGroupPhases, int phase, DateTime endAt, bool needRefresh);
		/// <summary>
		/// The team and user size daily rankings share one argument list: a nullable page, the
		/// eventId and a nullable phase.
		/// </summary>
		public abstract void TeamSizeDailyRanking(int? page, int eventId, int? phase, OnSuccessTeamSizeDailyRanking onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessUserSizeDailyRanking(EventUserDailyRankingLargeData eventUserRanking, List<EventUserDailyRankingDetailData> eventUserRankings, PagerData pager, List<int> eventDailyGroupPhases, int phase, DateTime endAt, bool needRefresh);
		public abstract void UserSizeDailyRanking(int? page, int eventId, int? phase, OnSuccessUserSizeDailyRanking onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessPointIncentiveLevel();
		/// <summary>
		/// PointIncentiveLevel and UpdateExternalMissionProgress pass back no data.
		/// </summary>
		public abstract void PointIncentiveLevel(int eventId, OnSuccessPointIncentiveLevel onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessUpdateExternalMissionProgress();
		public abstract void UpdateExternalMissionProgress(int eventId, OnSuccessUpdateExternalMissionProgress onSuccess, OnFailure onFailure);
		
		protected EventServiceGenerated() {}

		public static EventService New()
		{
			return new EventService();
		}
	}
}
