/*
 * Holds the per-session state of the cycling event stage: initial data, the user's cycling record,
 * the run's CyclingInfo, cutie and practice data, and snapshots of earlier ranking and point
 * values. It saves and restores itself for resuming under the keys "cyclingInitial" and
 * "cyclingState"; JsonIgnore keeps the snapshots and match points out of that data. Helpers read
 * the active love card cheer and team cheer, falling back to a ratio of 1.0 or the current time
 * when none is active. SavePreviousGameState copies CyclingInfo's latest values into the
 * snapshots, and ResetResultData builds one empty result per terrain.
 */
using System;
using System.Collections.Generic;
using Beltelio;
using Newtonsoft.Json;
using Obtero.Models.Data;
using Obtero.Common;


namespace Obtero.Models.State {
    
	public class CyclingState : EventStageState {
		private int _practicdId;
		
        /// <summary>
        /// The constructor creates the initial data, cycling record and run info, so their getters
        /// start out non-null.
        /// </summary>
        public CyclingState() {
            this.initialData = new EventStageInitData();
			this.userCycling = new UserCyclingData ();
			this.cyclingInfo = new CyclingInfo ();
        }
		
		/// <summary>
		/// Cycling has no mini game info, so this is always null.
		/// </summary>
		public override MiniGameInfo miniGame {
			get {
				return null;
			}
		}
        
		/// <summary>
		/// Wraps the base class's _initialData field, cast to EventStageInitData.
		/// </summary>
		protected override EventStageInitData initialData {
			get {
				return( EventStageInitData )this._initialData;
			}
			set {
				this._initialData = value;
			}
		}
		
		//cycling data
		public int practiceId{
			get{ return _practicdId; }
			set{ _practicdId = value; }
		}

        public CyclingInfo cyclingInfo { get; set; }

		public UserCyclingData userCycling { get; set; }

        public int cutieId { get; set; }

        [JsonIgnore]
        public int matchPoint { get; set; }

        [JsonIgnore]
        public int matchRawPoint { get; set; }
        
        [JsonIgnore]
        public EventUserRankingLargeData initRanking { get; set; }
        
        [JsonIgnore]
        public UserEventCutiePointLargeData initCutiePoint { get; set; }
        
        [JsonIgnore]
        public EventCutieUserRankingLargeData initCutieRanking { get; set; }

        [JsonIgnore]
        public UserEventPointWithIncentiveLevelData initUserEventPointWithIncentiveLevel { get; set; }

    	public int hasEventCutie {get;set;}

        public PracticeLargeData practiceData { get; set; }

		/// <summary>
		/// Returns the item id of the first entry in the practice's collection, or 0 with a warning
		/// when it is empty; practiceData must be set first.
		/// </summary>
		public int GetGoodsItemId(){
            var goodsId = 0;
            var list = MasterDataManager.GetCollectionItemList(practiceData.collectionId);
            if (list.Count > 0) {
                goodsId = list[0].itemId;
            }

            if (list.Count == 0) {
                UnityEngine.Debug.LogWarning("no collections!!!");
            }
            return goodsId;
		}

        /// <summary>
        /// These keys must match the literal strings used in RestoreFromResumeData and
        /// DeleteResumeData.
        /// </summary>
        public override string initialDataExportKey {
            get { return "cyclingInitial"; }
        }

        public override string stateExportKey {
            get { return "cyclingState"; }
        }

        public void SaveResumeInitialData() {
            SaveResumeInitialData<EventStageInitData>();
        }

        public override void SaveResumeData() {
            SaveResumeData<CyclingState>();
        }

        /// <summary>
        /// Declared with new, so it hides the base static and is picked only when called through
        /// CyclingState.
        /// </summary>
        public static new CyclingState RestoreFromResumeData() {
            return RestoreFromResumeData<EventStageInitData, CyclingState>("cyclingInitial", "cyclingState");
        }

        public static new void DeleteResumeData() {
            ResumableState.DeleteResumeData("cyclingInitial", "cyclingState");
        }

        public UserEventCheerLargeData GetUserCheerTime() {
            return GetEnableUserEventCheer(UserEventCheerLargeData.Type.LoveCard);
        }

        /// <summary>
        /// False when there is no active love card cheer.
        /// </summary>
        public bool IsEnableLoveCardBonus() {
            var data = GetUserCheerTime();
            if (data == null) {
                return false;
            }
            return data.IsEnable();
        }

        /// <summary>
        /// With no cheer, the current time is returned, so the time left works out to zero.
        /// </summary>
        public DateTime LoveCardBonusExpiredAt() {
            var userCheer = GetUserCheerTime();
            if(userCheer != null) {
                return userCheer.expiredAt;
            }

            return Beltelio.Util.DateTimeUtil.Now;
        }
        
        /// <summary>
        /// Defaults to 1.0 when there is no love card cheer.
        /// </summary>
        public float GetLoveCardRatio() {
            var userCheer = GetUserCheerTime();
            return userCheer != null ? userCheer.ratio : 1.0f;
        }

        public float loveCardRatioForGame { get; set; }

        public TeamEventCheerLargeData GetTeamCheerTime() {
            return GetEnableTeamEventCheer(TeamEventCheerLargeData.Type.GoldHeartBonusStage);
        }

        public bool IsEnableTeamCheerBonus() {
            var data = GetTeamCheerTime();
            if (data == null) {
                return false;
            }
            return data.IsEnable();
        }

        public DateTime TeamTimeExpiredAt() {
            var teamCheer = GetTeamCheerTime();
            if(teamCheer != null) {
                return teamCheer.expiredAt;
            }

            return Beltelio.Util.DateTimeUtil.Now;
        }

        public bool isEnableGoldStageForGame { get; set; }

        /// <summary>
        /// Copies the latest ranking and point values from CyclingInfo into the init fields.
        /// </summary>
        public void SavePreviousGameState() {
            initCutiePoint      = cyclingInfo.userEventCutiePoint;
            initCutieRanking    = cyclingInfo.cutieUserRanking;
            initRanking         = cyclingInfo.userRanking;
            initUserEventPointWithIncentiveLevel = cyclingInfo.userEventPointWithIncentiveLevel;
        }

        /// <summary>
        /// Builds one empty result per cycling terrain in order, plus one for the first amulet
        /// terrain if there is any; 3 terrains and 2 amulet terrains give 4 entries.
        /// </summary>
        public void ResetResultData() {
            cyclingInfo.resultDatas = new List<CyclingTerrainResultData>();
            for (int i = 0; i < userCycling.cyclingTerrains.Count; i++) {
                CyclingTerrainResultData data = new CyclingTerrainResultData();
                data.SetupData(userCycling.cyclingTerrains[i].terrainNumber);
                cyclingInfo.resultDatas.Add(data);
            }
            if (userCycling.amuletTerrains.Count > 0) {
                CyclingTerrainResultData data = new CyclingTerrainResultData();
                data.SetupData(userCycling.amuletTerrains[0].terrainNumber);
                cyclingInfo.resultDatas.Add(data);
            }
        }
	}	
}
