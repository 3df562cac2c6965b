/*
 * Holds the client-side state of the pitching duel minigame: duel info, players, user actions, the
 * team timeline, rivals, the selected card and bonus display values. Members without Newtonsoft
 * JsonIgnore make up what Newtonsoft.Json would write for this state, and SaveResumeData,
 * RestoreFromResumeData and DeleteResumeData all use the same pair of keys. The nested
 * TimelineData merges fetched timeline pages into one list sorted by descending sequence number
 * and turns entries into list-item parameters. The point display methods subtract the points of
 * actions that have not finished playing, so the shown totals rise only as each action's animation
 * completes.
 */
using System;
using System.Collections.Generic;
using At.Pkgs.Logging;
using Obtero.Common;
using Obtero.Models.Data;

namespace Obtero.Models.State
{
	public class DuelState : EventStageState
	{
		/// <summary>ポーリング間隔</summary>
		public const float defaultPollingTimeInterval = 10.0f;

		[Newtonsoft.Json.JsonIgnore]
		private TimelineData _timelineData = new TimelineData();

		/// <summary>
		/// デュエル情報
		/// </summary>
		[Newtonsoft.Json.JsonIgnore]
		public List<DuelPlayerData> duelPlayers = new List<DuelPlayerData>();
		/// <summary>
		/// Unlike duelPlayers, this list has no JsonIgnore, so it is kept when the state is
		/// serialized.
		/// </summary>
		public List<int> duelNpcs = new List<int>();  // 最後に行ったNPC達の情報の記憶用
        [Newtonsoft.Json.JsonIgnore]
        public List<UserDuelActionData> duelActions = new List<UserDuelActionData>();

        /// <summary> 最後に取得したユーザーアクションID </summary>
        [Newtonsoft.Json.JsonIgnore]
        public long? lastUserActionId;

        [Newtonsoft.Json.JsonIgnore]
		public PracticeGameItemMultiSelectionController multiSelectionController;

        /// <summary>
        /// Read by HasEventUniqueAdditionalBonus and GetEventUniqueAdditionalBonusValue; zero or a
        /// negative value means no bonus is reported.
        /// </summary>
        public int uniqueCheerBonusValue; //EventUniqueAdditionalBonusの応援ボーナス適応感の表記を本Stage専用特別仕様に変更

        public bool isShowingBonusFever; //究極のブースト拡散IVのボーナス演出中か

        /// <summary>
        /// initialData is set through the overridden property, which stores the object in the base
        /// _initialData field.
        /// </summary>
        public DuelState()
		{
			this.initialData = new EventStageInitData();
			this.duelInfo = new DuelInfo();
			this.pollingTimeInterval = defaultPollingTimeInterval;
			this.currentMinigameType = Const.MinigameType.PitchingDuel;
		}

        //--------------------------------------------------------
        // タイムラインの定義
        public class TimelineData
        {
            public TimelineData()
            {
                // Runs from the constructor so both lists are non-null and the sequence markers
                // hold their sentinel values before any merge.
                ClearTimelineData();
            }
            [Newtonsoft.Json.JsonIgnore]
            public long firstGetTimelineSeqNumber { get; set; }
            [Newtonsoft.Json.JsonIgnore]
            public long lastGetTimelineSeqNumber { get; set; }
            [Newtonsoft.Json.JsonIgnore]
            public List<TeamTimelineLargeData> timelineDataList { get; set; }
            [Newtonsoft.Json.JsonIgnore]
            public List<TimelineListItem.TimelineListItemParam> newlyArrivedTimelineParamList { get; set; }

            public void ClearTimelineData()
            {
                // Sentinels: first starts at Int64.MaxValue and last at -1, and both stay so until
                // a merge with at least one entry overwrites them.
                firstGetTimelineSeqNumber = Int64.MaxValue;
                lastGetTimelineSeqNumber = -1;
                timelineDataList = new List<TeamTimelineLargeData>();
                newlyArrivedTimelineParamList = new List<TimelineListItem.TimelineListItemParam>();
            }
            public void MergeTimelineData(List<TeamTimelineLargeData> newTimelineDataList)
            {
                // Cleared before the null or empty check, so after an empty merge the newly
                // arrived list is empty while the stored entries and markers are unchanged.
                newlyArrivedTimelineParamList.Clear();
                if (newTimelineDataList == null || newTimelineDataList.Count <= 0)
                {
                    return;
                }
                // TimelineDataを作成して保存
                foreach (TeamTimelineLargeData data in newTimelineDataList)
                {
                    TeamTimelineLargeData addOrMergedData = data;
                    // 既存データと同じSeqNumberの場合はマージ
                    TeamTimelineLargeData existedData = timelineDataList.Find(t => t.seqNumber == data.seqNumber);
                    if (existedData == null)
                    {
                        timelineDataList.Add(data);
                    }
                    else
                    {
                        // マージは必要ないが個別の引数で渡すのは面倒くさいので
                        addOrMergedData = existedData;
                    }
                    // 追加されたデータは新着タイムラインになる
                    TimelineListItem.TimelineListItemParam param = CreateParam(addOrMergedData);
                    newlyArrivedTimelineParamList.Add(param);
                }
                // SeqNumberに降順でソートする
                timelineDataList.Sort((x, y) =>
                {
                    if (y.seqNumber > x.seqNumber) { return 1; }
                    if (y.seqNumber < x.seqNumber) { return -1; }
                    return 0;
                });
                // Same descending order for the new-arrival parameters, by their own seqNumber.
                newlyArrivedTimelineParamList.Sort((x, y) =>
                {
                    if (y.seqNumber > x.seqNumber) { return 1; }
                    if (y.seqNumber < x.seqNumber) { return -1; }
                    return 0;
                });
                // 取得したSeqNumberの最新
                this.lastGetTimelineSeqNumber = timelineDataList[0].seqNumber;
                // 今までで取得したSeqNumberのうち古いもの
                this.firstGetTimelineSeqNumber = timelineDataList[timelineDataList.Count - 1].seqNumber;
            }
            /// <summary>
            /// Builds fresh parameters for every stored entry whose sequence number is at least
            /// sinceSeqNumber, in stored newest-first order; with stored 9, 7, 5 and since 7 it
            /// returns 9 then 7.
            /// </summary>
            public List<TimelineListItem.TimelineListItemParam> GetTimelineParamList(long sinceSeqNumber)
            {
                var paramList = new List<TimelineListItem.TimelineListItemParam>();
                foreach (TeamTimelineLargeData timelineData in this.timelineDataList)
                {
                    if (timelineData.seqNumber >= sinceSeqNumber)
                    {
                        TimelineListItem.TimelineListItemParam param = CreateParam(timelineData);
                        paramList.Add(param);
                    }
                }
                return paramList;
            }
            /// <summary>
            /// Every entry is rendered the same way: an enemy-side, non-user message from an NPC
            /// whose id is the entry's senderId, with the message text and fixed default arguments
            /// for the rest of the action.
            /// </summary>
            TimelineListItem.TimelineListItemParam CreateParam(TeamTimelineLargeData timelineData)
            {
                TimelineListItem.TimelineListItemParam param = null;
                bool isUserMessage = false;

                // 自チーム/敵チームを判定
                TimelineListItem.Team viewType = TimelineListItem.Team.Enemy;

                TimelineListItem.ActionParamBase action = new TimelineListItem.MessageActionParam(timelineData.message, null, 0, Const.WeatherAttribute.None, null, 0, 0);

                TimelineListItem.NpcParam npc = new TimelineListItem.NpcParam(timelineData.senderId);

                // 作成したパラメータを登録
                param = new TimelineListItem.TimelineListItemParam(timelineData.seqNumber, npc, action, timelineData.updatedAt, isUserMessage, viewType, timelineData);
                return param;
            }
        }
        //--------------------------------------------------------

        public TimelineData timelineData
        {
            // Always returns the same instance created with the field initializer.
            get { return _timelineData; }
        }
        public DuelInfo duelInfo { get; set; }

        /// <summary>Duel上の前ゲームデータ情報</summary>
        public DuelGameMinimumData previousGameData { get; set; }

        /// <summary>Duel上の次ゲームデータ情報</summary>
        public DuelGameMinimumData nextGameData { get; set; }

        /// <summary>Duel上のNPCチームの表情情報</summary>
        [Newtonsoft.Json.JsonIgnore]
        public int? npcTeamLevelBefore { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public int? npcTeamLevelAfter { get; set; }
        /// <summary>
        /// No JsonIgnore, so the boss team data is kept in the serialized state.
        /// </summary>
        public DuelGameNpcTeamData npcTeamData { get; set; } // ボスデータの記憶用

        [Newtonsoft.Json.JsonIgnore]
		public override MiniGameInfo miniGame {
			get { return duelInfo; }
		}

		/// <summary>
		/// The explicit cast throws InvalidCastException if _initialData holds some other type,
		/// while null passes through as null.
		/// </summary>
		protected override EventStageInitData initialData {
			get { return (EventStageInitData)this._initialData; }
			set { this._initialData = value; }
		}

        /// <summary>ミニゲーム一覧で自分で選択したゲームの記憶用</summary>
        [Newtonsoft.Json.JsonIgnore]
        public int gamelistLastSelectIndex { get; set; }

		/// <summary>バッターのライバル情報</summary>
		public UserRivalData batterRival { get; set; }

		/// <summary>ピッチャーのライバル情報</summary>
		public UserRivalData pitcherRival { get; set; }
        /// <summary>
        /// Bonus rivals, set and read alongside batterRival and pitcherRival.
        /// </summary>
        public UserRivalData bonusBatterRival { get; set; }
        public UserRivalData bonusPitcherRival { get; set; }

		public Const.MinigameType currentMinigameType { get; set; }

        /// <summary> ライバル情報を見れるか </summary>
        public bool canViewNpcTeamBoard { get; set; }

        /// <summary> 応援するライバルID(演出のために記憶しておけばよいので保存しない)</summary>
        public int cheerNpcId { get; set; }

		/// <summary>新しいタイムラインが新着であるかどうか</summary>
		public bool hasUnreadTimeline { get; set; }

        /// <summary> アクションの再生で演出上消費されていないユーザーアクションを取得する。 </summary>
        public List<UserDuelActionData> GetPlayableUserActions()
        {
            // FindAll returns a new list in the original order holding only actions not yet played
            // and not expired.
            return duelActions.FindAll((action) => {
                return (action.playingStatus == UserDuelActionData.PlayingStatus.NotPlayed) && !action.IsExpiredForPlaying();
            });
        }

        /// <summary> チームの打撃ポイントを演出用に補正して返す。 </summary>
        public Int64 GetTeamBattingPointForDisplay()
        {
            // With no point data from the server the display value is 0.
            if (this.duelInfo.teamEventDuelPoint == null) { return 0; }
            Int64 battingPoint = this.duelInfo.teamEventDuelPoint.battingPoint;
            // Example: battingPoint 1000 with pending actions worth 300 and 200 shows 500; as each
            // action leaves the pending set the value climbs back toward 1000.
            List<UserDuelActionData> remainActions = this.GetRemainUserActionForDisplayPoint();
            // 演出上消費されていないユーザーアクションが持つポイント分を差し引く。
            foreach (var action in remainActions)
            {
                battingPoint -= action.battingPoint;
            }
            // マイナスにはしない
            return Math.Max(0, battingPoint);
        }

        /// <summary> チームの投球ポイントを演出用に補正して返す。 </summary>
        public Int64 GetTeamPitchingPointForDisplay()
        {
            // Same correction as the batting variant, using each action's pitchingPoint.
            if (this.duelInfo.teamEventDuelPoint == null) { return 0; }
            Int64 pitchingPoint = this.duelInfo.teamEventDuelPoint.pitchingPoint;
            List<UserDuelActionData> remainActions = this.GetRemainUserActionForDisplayPoint();
            // 演出上消費されていないユーザーアクションが持つポイント分を差し引く。
            foreach(var action in remainActions)
            {
                pitchingPoint -= action.pitchingPoint;
            }
            // マイナスにはしない
            return Math.Max(0, pitchingPoint );
        }

        /// <summary> 演出に影響を与えるアクションを取得する。 </summary>
        private List<UserDuelActionData> GetRemainUserActionForDisplayPoint()
        {
            // 演出上消費されていないユーザーアクションが持つポイント分を差し引く。
            return duelActions.FindAll((UserDuelActionData userAction) =>
            {
                // Actions in any other status, and expired ones, are left out, so their points
                // already count in the shown totals.
                bool isPlaying = userAction.playingStatus == UserDuelActionData.PlayingStatus.Playing;
                bool isNotPlaying = userAction.playingStatus == UserDuelActionData.PlayingStatus.NotPlayed;
                // 期限切れでないかつ、再生開始前または再生中のアクション（再生中を含むことでリロード後も合わせて演出できる）
                return(!userAction.IsExpiredForPlaying() && (isNotPlaying || isPlaying));
            });
        }

        //ゲーム開始前にポップアップで選択したカード(ローカルパーソルデータ)
        public UserGameItemLargeData selectedGameItem { get; set; }
		public long? selectedGameItemId
		{
			get
			{
				// Null when no card has been chosen, otherwise that card's id.
				return this.selectedGameItem == null ? (long?)null : this.selectedGameItem.id; 
			}
		}
		/// <summary>あじの成長情報</summary>
		public GameItemExperienceData grewUpGameItemExperienceData { get; set; }

		public override string initialDataExportKey {
			// Must match the literal keys in RestoreFromResumeData and DeleteResumeData; changing
			// one without the others leaves saved data under an unread key.
			get { return "duelInitial"; }
		}
		public override string stateExportKey {
			get { return "duelState"; }
		}
		public void SaveResumeInitialData() {
			// Saves the initial data under its EventStageInitData type with the keys above.
			this.SaveResumeInitialData<EventStageInitData>();
		}
		public override void SaveResumeData() {
			this.SaveResumeData<DuelState>();
		}
		public static DuelState RestoreFromResumeData()
		{
			// Static, so it builds a new DuelState from saved data with the same two keys the save
			// methods use.
			return DuelState.RestoreFromResumeData<EventStageInitData, DuelState>("duelInitial", "duelState");
		}
        public static void DeleteResumeData()
        {
            DuelState.DeleteResumeData("duelInitial", "duelState");
        }

		/// <summary>
		/// ゲームに使用するボスボードの背景idの読み込み
		/// </summary>
		[Newtonsoft.Json.JsonIgnore]
		public int npcTeamBoardBackgroundId { get; set; }

		public override bool IsAfterMiniGameRivalDead()
		{
			// True only when an after-game rival exists and its remainLife is zero or less; a null
			// rival gives false.
			return (this.duelInfo.afterUserRival != null && !(this.duelInfo.afterUserRival.remainLife > 0));
		}
		#region 各イベント共通ボーナスタイムポイント

		[Newtonsoft.Json.JsonIgnore]
		public TeamEventFeverPointDetailData bonusTimePoint {
			// Reads and writes the base teamEventFever directly; JsonIgnore keeps it from being
			// written again under this name.
			get { return base.teamEventFever; }
			set { base.teamEventFever = value; }
		}

		public bool IsEpilogueOrEnd()
		{
			// Returns false when no term data is available, and true only for the Epilogue and End
			// term types.
			EventTermLargeData term = this.duelInfo.GetTermData();
			if (term != null) {
				if (term.termType == EventTermLargeData.TermType.Epilogue || term.termType == EventTermLargeData.TermType.End) {
					return true;
				}
			}
			return false;
		}

		public bool IsBonusTimePointMax()
		{
			return base.IsTeamFeverMax();
		}

		public string GetBonusTimeRemainTimeText()
		{
			return base.GetTeamFeverTimeRemainTimeText();
		}

        public override bool IsReentryRequired()
		{
			return base.IsReentryRequired();
		}

		#endregion

		#region OverrideUniqueAdditionalBonus

		// イベント独自下限ボーナスの表示をEventUniqueAdditionalBonusの表記に変更（DuelUniqueAdditionalBonusBalloonをOverride）
		public override bool IsToShowBonusBalloon()
		{
			// The balloon shows when the base rule allows it or when the duel's unique cheer bonus
			// is currently enabled.
			return base.IsToShowBonusBalloon() || IsEnableEventUniqueAdditionalBonus();
		}

		public override bool IsEnableEventUniqueAdditionalBonus()
        {
            // No matching cheer data means the bonus is disabled.
            TeamEventCheerLargeData uniqueCheerData = GetUniqueCheerTime();
			if (uniqueCheerData == null)
			{
				return false;
			}
            return uniqueCheerData.IsEnable();
        }

		public override bool HasEventUniqueAdditionalBonus()
        {
            // Depends only on the stored uniqueCheerBonusValue, independently of whether the cheer
            // is currently enabled.
            return uniqueCheerBonusValue > 0;
        }

		public override int GetEventUniqueAdditionalBonusValue()
        {
            return uniqueCheerBonusValue;
        }

		public override DateTime EventUniqueAdditionalBonusExpiredAt()
		{
			// Uses the cheer's own expiry when one exists, otherwise falls back to the base
			// result.
			var uniqueCheerData = GetUniqueCheerTime();
			if (uniqueCheerData != null)
			{
				return uniqueCheerData.expiredAt;
			}

			return base.EventUniqueAdditionalBonusExpiredAt();
		}

		public TeamEventCheerLargeData GetUniqueCheerTime()
		{
			// Looks up the enabled team cheer of type CardEffectAndBattlePointUp; the false
			// argument is passed through to the base lookup as is.
			return GetEnableTeamEventCheer(TeamEventCheerLargeData.Type.CardEffectAndBattlePointUp, false);
		}
		
		#endregion
    }
}
