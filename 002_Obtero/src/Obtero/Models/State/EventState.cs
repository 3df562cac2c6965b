/*
 * Keeps state shared by event screens: a header story, copies of server response objects kept for
 * later screens in the sourceReplacer members, paged overall and daily rankings for users and
 * teams, and one-shot start tab indices. Each ranking holder is created once and then emptied or
 * refilled by its Clear and Store methods. GetEventPointIncentiveSection adds up the stored user
 * points for one event and point type and asks master data for the matching reward section.
 */
using System.Collections.Generic;
using Obtero.Common;
using Obtero.Models.Data;

namespace Obtero.Models.State
{
	public class EventState : IBaseState
	{
		/// <summary>
		/// ヘッダーに表示するストーリーを1つ保持する
		/// </summary>
		public StoryData headerStory;

        // EventStageベースのミニゲームのレスポンス退避用
		private EventLargeData _sourceReplacerEventData;
        public EventLargeData GetEventDataForSourceReplacer() { return _sourceReplacerEventData; }
        public void SetEventDataForSourceReplacer(EventLargeData data) { _sourceReplacerEventData = data; }

        private RankingListParam _userRanking = new RankingListParam();
		/// <summary>
		/// Getter only, so ClearRankingDatas empties this same object and references held elsewhere
		/// stay valid.
		/// </summary>
		public RankingListParam userRanking { get { return _userRanking; } }

		public void ClearRankingDatas()
		{
			_userRanking.Clear();
		}
		public void StoreRankingResponse(int page, int pageRows, List<EventUserRankingDetailData> eventUserRankings)
		{
			// Each call stores one page, then records pageRows as the per-page row count, so the
			// latest response sets it.
			_userRanking.SetPageData(page, eventUserRankings);
			_userRanking.SetPageMaxRows(pageRows);
		}

        // NOTE:EventUserPointData.classType == C_REAPERT...なUserEventPointLargeDataの退避
        public List<UserEventPointLargeData> sourceReplacerUserEventPoints { get; set; }
        // NOTE: same EventUserPointData.classType == C_TEAM_REAPERT...の場合
        public List<TeamEventPointLargeData> sourceReplacerTeamEventPoints { get; set;}
        /// <summary>
        /// NOTE: 現状Teamイベント/Teamマルチといった、React情報処理用。「userRank」「teamRank」
        /// </summary>
		public List<EventUserRankingLargeData> sourceReplacerEventUserRankings { get; set; }
        public EventTeamRankingLargeData sourceReplacerEventTeamRanking { get; set; }

        public EventUserDailyRankingLargeData sourceReplacerEventUserDailyRanking { get; set; }
        public EventTeamDailyRankingLargeData sourceReplacerEventTeamDailyRanking { get; set; }
        public int? sourceReplacerLastPhase { get; set; }
        public int sourceReplacerIsCalcTerm { get; set; }

        public List<TeamEventDailyGroupDetailData> sourceReplacerTeamEventDailyGroupDetailDatas { get; set; }
        public TeamEventDailyGroupLargeData sourceReplacerTeamEventDailyGroupData { get; set; }
        public TeamMultiRaidLargeData sourceReplacerTeamMultiRaid { get; set; }
        public UserFishingRaidLargeData sourceReplacerUserFishingRaid { get; set; }
        public TeamEventFeverPointDetailData sourceReplacerFeverDetail { get; set; }
        public TeamCorpsRaidEnemyData sourceReplacerTeamCorpsRaidBoss { get; set; }
        public DuelGameInfoData sourceReplacerDuelGameInfo { get; set; }
        public UserMeteorBossData sourceReplacerUserMeteorBossData { get; set; } // NOTE: CsvInitializerProxyのレスポンスからここにセットし、ダンジョン配置ポップアップなどで読み込む。
        public UserEventCutiePointLargeData sourceReplacerUserEventCutiePoint { get; set; }
        public EventCutieUserRankingLargeData sourceReplacerEventCutieUserRanking { get; set; }
        public Dictionary<string, string> sourceReplacerInformation { get; set; }

        public int lastShowEventId { get; set; }
        
        private RankingListParam _teamRanking = new RankingListParam();
		public RankingListParam teamRanking { get { return _teamRanking; } }

		public void ClearTeamRankingDatas()
		{
			_teamRanking.Clear();
		}
		public void StoreTeamRankingResponse(int page, int pageRows, List<EventTeamRankingDetailData> eventTeamRankings)
		{
			_teamRanking.SetPageData(page, eventTeamRankings);
			_teamRanking.SetPageMaxRows(pageRows);
		}

		private DailyRankingListParam _teamDailyRanking = new DailyRankingListParam();
		public DailyRankingListParam teamDailyRanking { get { return _teamDailyRanking; } }

		public void ClearTeamDailyRankingDatas()
		{
			_teamDailyRanking.Clear();
		}
		public void StoreTeamDailyRankingResponse(int page, int pageRows, int selectedPhase, List<EventTeamDailyRankingDetailData> eventTeamRankings)
		{
			// The daily variants record the selected phase first and then store the page and row
			// count, like the overall rankings.
			_teamDailyRanking.setSelectedPhase(selectedPhase);
			_teamDailyRanking.SetPageData(page, eventTeamRankings);
			_teamDailyRanking.SetPageMaxRows(pageRows);
		}
		public EventTeamDailyRankingLargeData teamOwnDailyRanking { get; set; }

		private DailyRankingListParam _userDailyRanking = new DailyRankingListParam();
		public DailyRankingListParam userDailyRanking { get { return _userDailyRanking; } }

		public void ClearUserDailyRankingDatas()
		{
			_userDailyRanking.Clear();
		}
		public void StoreUserDailyRankingResponse(int page, int pageRows, int selectedPhase, List<EventUserDailyRankingDetailData> eventUserRankings)
		{
			_userDailyRanking.setSelectedPhase(selectedPhase);
			_userDailyRanking.SetPageData(page, eventUserRankings);
			_userDailyRanking.SetPageMaxRows(pageRows);
		}
		public EventUserDailyRankingLargeData userOwnDailyRanking { get; set; }

		public UserEventDailyPointTeamData userTeamPhaseRanking { get; set; }

		public EventPointIncentiveSectionLargeData GetEventPointIncentiveSection(int eventId, int pointType, long offset = 0, int[] termNumbers = null)
		{
			// Without stored points there is no section, and the products method then also returns
			// null.
			if(this.sourceReplacerUserEventPoints == null)
			{
				return null;
			}
			// Keeps only points of the given event whose type, cast to int, equals pointType.
			List<UserEventPointLargeData> points = this.sourceReplacerUserEventPoints.FindAll(m => m.eventId == eventId && (int)m.type == pointType);
			// The offset is the starting total added to the summed points.
			long point = offset;
			// Example: term 1 with 100 and term 2 with 250, offset 50: no term numbers gives 400,
			// while termNumbers {2} gives 300. Listed terms with no entry add nothing, and Find
			// takes only the first entry for a term.
			if (termNumbers == null || termNumbers.Length == 0)
			{
				foreach (var p in points)
				{
					point += p.point;
				}
			}
			else
			{
				foreach (int termNumber in termNumbers)
				{
					var p = points.Find(m => m.termNumber == termNumber);
                    if (p != null)
                    {
                        point += p.point;
                    }
				}
			}
			// The summed point decides the section, with pointType cast to Const.EventPointType.
			return MasterDataManager.GetEventPointIncentiveSection(eventId, (Const.EventPointType)pointType, point);
		}

        public List<EventPointIncentiveSectionProductLargeData> GetEventPointIncentiveSectionProducsts(int eventId, int pointType, long offset = 0, int[] termNumbers = null)
        {
			// Null propagates when no section is found.
			var incentive = this.GetEventPointIncentiveSection(eventId, pointType, offset, termNumbers);
			if (incentive == null)
			{
				return null;
			}
            return incentive.GetProducts();
        }

        /// <summary>
        /// One-shot tab indices keyed by string, set before a screen opens and consumed when it
        /// reads them.
        /// </summary>
        private Dictionary<string, int> _startTabIndexList = new Dictionary<string, int>();

        public void SetStartTab(string key, int tabIndex)
        {
            // Overwrites any index already stored under the key.
            _startTabIndexList[key] = tabIndex;
        }

        public int GetStartTab(string key)
        {
            // Reading removes the key, so a second call, like a call for an unknown key, returns
            // 0; a null key throws ArgumentNullException from the Dictionary.
            if (_startTabIndexList.ContainsKey(key))
            {
                int tabIndex = _startTabIndexList[key];
                _startTabIndexList.Remove(key);
                return tabIndex;
            }
            return 0;
        }

    }
}
