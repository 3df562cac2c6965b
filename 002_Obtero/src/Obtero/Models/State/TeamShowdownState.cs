/*
 * Holds the client state of a team showdown mini-game. Serialized progress fields sit beside
 * runtime-only data marked JsonIgnore, such as the queued showdown actions, allies, the player
 * snapshot and the display high-water mark. Player, ability type and the team cheer cache are
 * stored in the TeamShowdownInitData held in the base `_initialData`, so they are saved with the
 * initial resume data rather than with the state. The display point methods subtract points of
 * actions that are not yet played or still playing. Shown totals therefore stay behind the server
 * totals until those actions finish.
 */
using Obtero.Models.Data;
using static Obtero.Const;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

namespace Obtero.Models.State
{
    public class TeamShowdownState : MiniGameState
    {
	    /// <summary>
	    /// Starting value for pollingTimeInterval, assigned in the constructor.
	    /// </summary>
	    public const float defaultPollingTimeInterval = 10f;
	    
	    /// <summary>
	    /// Excluded from serialization, so it is not kept in resume data; each constructed instance
	    /// starts from defaultPollingTimeInterval.
	    /// </summary>
	    [JsonIgnore] public float pollingTimeInterval;
	    public int stageBackgroundId;
	    public ShowdownState showdownState;
	    public bool isStarted;
	    public bool ignoreEnterCheck;
        [JsonIgnore] public bool reentryRequired;
        [JsonIgnore] public bool isShownRanking;
        [JsonIgnore] public long? playerId;
        public TeamEventFeverPointDetailData teamworkPoint;
        /// <summary>
        /// High-water mark for GetTeamworkPointForDisplay, so the shown teamwork point never
        /// decreases while this instance lives.
        /// </summary>
        [JsonIgnore] public long lastDisplayTeamworkPoint;
        [JsonIgnore] public long? lastUserShowdownActionId;
        public UserShowdownData userShowdown;
	    public bool isClearTimeAttack;
		
        public List<EventTeamDailyRankingDetailData> teamDailyRankings;
        
        public int phase;
        public System.DateTime phaseEndAt;
        
        public bool isNpcTeam;
        
        [JsonIgnore] public List<UserShowdownActionData> showdownActions = new List<UserShowdownActionData>();
        
        [JsonIgnore] public List<ShowdownAllyData> showdownAllies         = new List<ShowdownAllyData>();

        [JsonIgnore] public BgmId? prevBGM;
        
	    public TeamShowdownState()
		{
		    // Must run before anything reads player, abilityType or cacheTeamEventCheer, because
		    // those properties go through initialData.
		    initialData = new TeamShowdownInitData();
		    teamShowdownInfo = new TeamShowdownInfo();
		    showdownActions = new List<UserShowdownActionData>();
		    pollingTimeInterval = defaultPollingTimeInterval;
        }
	    
        public TeamShowdownInfo teamShowdownInfo { get; set; }
        [JsonIgnore]
        public override MiniGameInfo miniGame { get { return teamShowdownInfo; } }

        /// <summary>
        /// Casts the base `_initialData`; if it ever holds another type, the getter throws
        /// InvalidCastException.
        /// </summary>
        private TeamShowdownInitData initialData {
            get { return (TeamShowdownInitData)_initialData; }
            set { _initialData = value; }
        }
        
        public string showdownToken { get; set; }
        [JsonIgnore] public bool isFirstUseBpCard { get; set; }

        /// <summary>
        /// Uses the player rival result when rivalDataAfter is set and otherwise falls back to the
        /// NPC rival result; a remainLife of 0 or below counts as dead.
        /// </summary>
        public override bool IsAfterMiniGameRivalDead()
        {
            if (teamShowdownInfo.rivalDataAfter != null)
            {
                return teamShowdownInfo.rivalDataAfter.remainLife <= 0;
            }

            return teamShowdownInfo.npcIdRivalDataAfter.remainLife <= 0;
        }

        public override bool IsReentryRequired()
        {
            return reentryRequired;
        }

        [JsonIgnore]
        public ShowdownPlayerData player
        {
            get
            {
                return initialData.player;
            }
            set
            {
                // Clears abilityType whenever the old or new player is null or the ids differ, so
                // an ability chosen for one player does not carry over to another; setting the
                // same id keeps it.
                if (initialData.player == null || value == null || initialData.player.id != value.id)
                {
                    abilityType = null;
                }
                initialData.player = value;
            }
        }
        
        [JsonIgnore]
        public override PlayerAvatarAnimationData playerAvatarAnimationData { get { return PlayerAvatarAnimationData.Create<PlayerLargeData>(player, PlayerAvatarAnimationData.CostumeType.Normal); } }
        [JsonIgnore] public ShowdownPlayerData beforePlayer { get; set; }
        [JsonIgnore] public bool isRankup
        {
            // True only when both snapshots exist and the rank strictly rose, for example from 4
            // to 5.
            get { return player != null && beforePlayer != null && player.rank > beforePlayer.rank; }
        }

        /// <summary>
        /// Lives in the init data, so it is saved with SaveResumeInitialData rather than with the
        /// state.
        /// </summary>
        [JsonIgnore]
        public AbilityType? abilityType
        {
            get
            {
                return initialData.abilityType;
            }
            set
            {
                initialData.abilityType = value;
            }
        }

        public float comboRatio { get; set; }
        [JsonIgnore] public int comboBonus { get; set; }

        public enum ShowdownState
        {
            None,
    	    Animating,
    	    Gaming,
        }

        public List<ShowdownAllyData> GetShowdownAllies(bool igroneExpire = false)
        {
            // A null ally list yields a new empty list; otherwise only allies that are not expired
            // are returned.
            return showdownAllies?.FindAll(x => !x.IsExpired()) ?? new List<ShowdownAllyData>();
        }
        
        /// <summary>
        /// 再生可能なアクションのリストを取得
        /// </summary>
        public List<UserShowdownActionData> GetPlayableShowdownActions()
        {
            // Playable means not started yet and not expired for playing. Actions already playing
            // or played are left out.
            return showdownActions.FindAll(showdownAction => showdownAction.playingStatus == UserShowdownActionData.PlayingStatus.NotPlayed && !showdownAction.IsExpiredForPlaying());
        }

        [JsonIgnore]
        public EventTeamDailyRankingLargeData teamDailyRanking
        {
            get
            {
                // Finds the current user's team entry. The cast throws if that entry is not an
                // EventTeamDailyRankingLargeData, and a missing entry gives null.
                if (teamDailyRankings == null || MyUserData.Instance.team == null) { return null; }
                return (EventTeamDailyRankingLargeData)teamDailyRankings.Find(x => x.team.id == MyUserData.Instance.team.id);
            }
        }

        [JsonIgnore]
        public List<ShowdownOpponentData> showdownOpponents
        {
            get
            {
	            // Logs an error and returns null on each read while the opponent group is missing,
	            // so callers must check for null.
	            if (userShowdown == null || userShowdown.showdownOpponentGroup == null)
	            {
		            Debug.LogError("userShowdown == null || userShowdown.showdownOpponentGroup == null");
		            return null;
	            }
	            return userShowdown.showdownOpponentGroup.opponents;
            }
        }
        
        [JsonIgnore]
        public List<ShowdownNpcOpponentData> showdownNpcIdOpponents
        {
            get
            {
	            if (userShowdown == null || userShowdown.showdownOpponentGroup == null)
	            {
		            Debug.LogError("userShowdown == null || userShowdown.showdownOpponentGroup == null");
		            return null;
	            }
	            return userShowdown.showdownOpponentGroup.npcOpponents;
            }
        }

        [JsonIgnore]
        public ShowdownOpponentGroupData opponentGroupData
        {
	        get { return userShowdown.showdownOpponentGroup; }
        }

        public List<ShowdownOpponentData> GetRemainOpponentPlayers()
        {
	        var remainOpponents = new List<ShowdownOpponentData>();
	        // The getter is evaluated again by the loop, so a missing group returns an empty list
	        // here.
	        if (showdownOpponents == null) { return remainOpponents; }
	        foreach (var opponentPlayer in showdownOpponents)
	        {
		        // Defeated opponents, with life at or below 0, are skipped.
		        if (opponentPlayer.remainLife <= 0)
		        {
			        continue;
		        }
		        remainOpponents.Add(opponentPlayer);
	        }
	        return remainOpponents;
        }
        
		public TeamEventDailyGroupLargeData teamEventDailyGroup { get; set; }
		
		public EventTeamDailyRankingDetailData GetShowdownTeamRank(int teamId)
		{
			// Gives null when the ranking list is null or has no entry for teamId.
			return teamDailyRankings?.Find(x => x.team.id == teamId);
		}
		
        public ShowdownOpponentData.Type opponentType
        {
            get { return isNpcTeam ? ShowdownOpponentData.Type.TEAM_NPC : ShowdownOpponentData.Type.TEAM; }
        }
        
        public UserEventCheerLargeData cacheUserExperienceImprovement;
        
        public TeamEventCheerLargeData GetNcpTeamWarningTime()
        {
	        // Returns the currently enabled team cheer of type ExperienceAndBattlePointUp, or null
	        // if there is none.
	        return GetEnableTeamEventCheer(TeamEventCheerLargeData.Type.ExperienceAndBattlePointUp, false);
        }

        public bool IsExperienceAndBattlePointUpTime()
        {
	        return GetNcpTeamWarningTime() != null;
        }
        
		/// <summary>
		/// Teamwork time requires unexpired teamwork data whose displayed point has reached
		/// maxPoint. Pending actions therefore delay its start, and calling it may raise
		/// lastDisplayTeamworkPoint.
		/// </summary>
		public bool IsTeamworkTime()
		{
			if (teamworkPoint == null) { return false; }
			if (teamworkPoint.IsExpired()) { return false; }
			var currentPoint = GetTeamworkPointForDisplay();
			return currentPoint >= teamworkPoint.maxPoint;
		}

		public string GetTeamworkRemainTimeText()
		{
			if (IsTeamworkTime())
			{
				return teamworkPoint.GetRemainTimeText();
			}

			// Fixed text shown when teamwork time is not active.
			return "00:00";
		}
		
        [JsonIgnore]
        public TeamEventCheerDetailData cacheTeamEventCheer
        {
            get { return initialData.cacheTeamEventCheer; }
            set { initialData.cacheTeamEventCheer = value; }
        }

		public override TeamEventCheerDetailData GetCacheTeamEventCheer()
		{
			return cacheTeamEventCheer;
		}
		
        [JsonIgnore]
        public UserEventCheerLargeData userExperienceImprovement
        {
            get { return GetEnableUserEventCheer(UserEventCheerLargeData.Type.ExperienceImprovement, false); }
        }
        [JsonIgnore]
        public float cacheUserExperienceImprovementBonus
        {
            get
            {
                var userEventCheer = cacheUserExperienceImprovement;
                // Falls back to 1f when no cheer is cached, so multiplying by it leaves a value
                // unchanged.
                return userEventCheer != null ? userEventCheer.ratio : 1f;
            }
        }

		public override UserEventCheerLargeData GetCacheUserEventCheer()
		{
			return cacheUserExperienceImprovement;
		}

		public long GetTeamBattlePointForDisplay()
		{
			// No daily group means nothing to show, so the result is 0.
			if (teamEventDailyGroup == null)
			{
				return 0;
			}
			var point = teamEventDailyGroup.point;
			// Example: a group point of 1000 with pending actions worth 150 and 50 gives 800; the
			// result is clamped at 0 if the pending points exceed the total.
			var remainActions = GetRemainShowdownActionForDisplayPoint();
			foreach (var showdownAction in remainActions)
			{
				point -= showdownAction.point;
			}
			return System.Math.Max(0, point);
		}
		
		public long GetTeamworkPointForDisplay()
		{
			// Returns 0 without touching lastDisplayTeamworkPoint when there is no teamwork data
			// or its percent is 0.
			if (teamworkPoint == null || teamworkPoint.percent == 0)
			{
				return 0;
			}
			var point = teamworkPoint.point;
			var remainActions = GetRemainShowdownActionForDisplayPoint();
			foreach (var showdownAction in remainActions)
			{
				// Subtracts rawPoint of each pending action, unlike the battle point display,
				// which subtracts point.
				point -= showdownAction.rawPoint;
			}
			point = System.Math.Max(0, point);
			// Keeps the value from going down. With a last value of 500, a result of 450 (for
			// example after a new pending action arrives) still returns 500. A result of 520 is
			// stored and returned.
			if (point < lastDisplayTeamworkPoint)
			{
				return lastDisplayTeamworkPoint;
			}
			lastDisplayTeamworkPoint = point;
			return point;
		}

		private List<UserShowdownActionData> GetRemainShowdownActionForDisplayPoint()
		{
			if (showdownActions == null) { return new List<UserShowdownActionData>();}
			// Counts actions that are not expired and are either waiting or playing; their points
			// are already in the server totals but not yet shown.
			return showdownActions.FindAll(showdownAction => !showdownAction.IsExpiredForPlaying() &&
						 (showdownAction.playingStatus == UserShowdownActionData.PlayingStatus.NotPlayed ||
						  showdownAction.playingStatus == UserShowdownActionData.PlayingStatus.Playing));
		}
		
		public override bool IsToShowBonusBalloon()
		{
			// The balloon also shows when the teamwork point has reached its max and the combo
			// ratio gives a real bonus above 1.
			var isAchieveTeamwork = teamworkPoint.point >= teamworkPoint.maxPoint;
			return base.IsToShowBonusBalloon() || (isAchieveTeamwork && comboRatio > 1f);
		}

		#region IExportable implementation

		/// <summary>
		/// RestoreFromResumeData and DeleteResumeData repeat these literals, so changing a key here
		/// means changing it there too.
		/// </summary>
		public override string initialDataExportKey { get { return "teamShowdownInitial"; } }
		public override string stateExportKey { get { return "teamShowdownState"; } }

		/// <summary>
		/// Saves the init data (player, ability type, cheer cache) under its own key, apart from
		/// SaveResumeData.
		/// </summary>
		public void SaveResumeInitialData()
		{
			this.SaveResumeInitialData<TeamShowdownInitData>();
		}

		public override void SaveResumeData()
		{
			this.SaveResumeData<TeamShowdownState>();
		}

		public static TeamShowdownState RestoreFromResumeData()
		{
			return ResumableState.RestoreFromResumeData<TeamShowdownInitData, TeamShowdownState>("teamShowdownInitial", "teamShowdownState");
		}

		public static void DeleteResumeData()
		{
			ResumableState.DeleteResumeData("teamShowdownInitial", "teamShowdownState");
		}

		#endregion
	}
}
