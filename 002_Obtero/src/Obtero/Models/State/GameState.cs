/*
 * Holds the client's game screens' state. GameDetailData caches one game's teams, players, inning
 * records, scorebooks, timelines and cheer figures, and derives lineups, scores and list-item
 * parameters from them. GameState finds or creates these details in SelectGame, keeps at most
 * _gameDetailCacheCount of them on the shared MyUserData singleton, and reads the game list
 * through MyUserData's gameListResponse. Callers are expected to assign gameTeams before the team,
 * player and yell lookups are used, because that setter builds the players map and
 * identityGameInningType. Timeline batches go through MergeTimeline or MergeYellTimeline, which
 * turn each entry into a display parameter with CreateListParam. Static helpers map innings to
 * phases, and ranking responses are cached per page.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Obtero.Common;
using Obtero.Models.Data;

namespace Obtero.Models.State {
    public class GameState : IBaseState {
        /// <summary>
        /// Per-game detail container. Team lookups index gameTeams by
        /// GameInningTypeExt.Index(type), after the gameTeams setter has sorted the list by
        /// inningType.
        /// </summary>
        public class GameDetailData {
            /// <summary>
            /// Default of 1 matches the constructor, which assigns playStartInning = 1 through the
            /// setter so that playStartInningAt is also captured.
            /// </summary>
            private int _playStartInning = 1;
            /// <summary>イニング表示送りの終了イニング</summary>
            public int playEndInning { get; set; }
            /// <summary>打順の表示アニメが有効か</summary>
            public bool isPlayBattingOrder { get; set; }
            public bool isLiveWatching { get; set; }
            public bool isAdVideoAvailable { get; set; }
            public bool isEnabledLiveWatching { get; set; }

            /// <summary>ゲーム結果画面の遷移先はケース毎に必ず指定している</summary>
            public Type playStartScene { get; set; }
            public bool playDecideMemberOnly { get; set; }

            /// <summary>
            /// remainYellCount returns this counter instead of the main player's count while the
            /// FirstTimeGame tutorial phase is active; other code may change it through
            /// tutorialRemainYellCount.
            /// </summary>
            private int _tutorialRemainYellCount = 20;

            /// <summary>
            /// Forwards to data.isTutorialGame. With no data it reads false and silently drops
            /// writes.
            /// </summary>
            public bool isTutorialGame {
                get {
                    if (data != null) {
                        return data.isTutorialGame;
                    }
                    return false;
                }
                set {
                    if (data != null) {
                        data.isTutorialGame = value;
                    }
                }
            }

            public GameData data { get; set; }

            /// <summary>
            /// Set only through the gameTeams setter, which sorts it and rebuilds players from it.
            /// </summary>
            private List<GameTeamData> _gameTeams;
            /// <summary>
            /// Every timeline entry merged so far, one per seqNumber. After each MergeTimeline it
            /// is ordered newest first.
            /// </summary>
            private List<GameTimelineLargeData> _timeLineParams;
            /// <summary>
            /// Display parameters for the latest MergeTimeline batch only, ordered oldest first.
            /// The next merge clears it.
            /// </summary>
            private List<TimelineListItem.TimelineListItemParam> _newlyArrivedTimeline;
            private Const.GameInningType _identityGameInningType;
            private int _remainCheerCount;
            /// <summary>
            /// Written only through the cheerInfo setter. While it is null, the wave and audience
            /// getters all return 0.
            /// </summary>
            private List<GameCheerInfoData> _gameCheerInfoData;

            /// <summary>
            /// Creates every collection up front, so the lookup methods can iterate without null
            /// checks on a fresh instance.
            /// </summary>
            public GameDetailData(GameData data) {
                this.data = data;

                block= null;
                gameInnings = new List<GameInningData>();
                _gameTeams = new List<GameTeamData>();
                switchHistories = new List<GameSwitchHistoryMinimumData>();
                _timeLineParams = new List<GameTimelineLargeData>();
                _newlyArrivedTimeline = new List<TimelineListItem.TimelineListItemParam>();
                yellTimelines = new List<TimelineListItem.TimelineListItemParam>();
                yellHistoryPager = null;
                players = new Dictionary<long, GamePlayerData>();
                // Assigning through the setter also copies data.startInningAt into
                // playStartInningAt when data is present.
                playStartInning = 1;
                apiLastGetInning = -1;
                // The sequence bounds start at int.MaxValue and -1 until the first non-empty
                // MergeTimeline replaces them with the oldest and newest stored seqNumber.
                apiFirstGetSeqNumber = int.MaxValue;
                apiLastGetSeqNumber = -1;
                apiTeamModifiedEpoch = string.Empty;
                apiInningsModifiedEpoch = string.Empty;
                // Because this goes through the property, it also clears isTutorialGame on the
                // GameData passed in, not just on this object.
                isTutorialGame = false;
                playStartScene = typeof(GameTopScene);
                playDecideMemberOnly = false;
                pitcherRecord = new PitcherRecordData();
                isLiveWatching = false;
                isAdVideoAvailable = false;
            }

            /// <summary>
            /// Yields -1 without data. SelectGame and GetShownGame match cached details on this
            /// value.
            /// </summary>
            public long gameId { get { return data != null ? data.id : -1; } }
            /// <summary>
            /// Computes the inning to show next from the last shown inning stored in gameReadData.
            /// It needs data to be set.
            /// </summary>
            public int nextInning {
                get {
                    int showen = MyUserData.Instance.gameReadData.GetShowen(data.id);
                    // A stored value of 0 on a Koshien game is replaced: a final game keeps 0, and
                    // other Koshien games act as if inning 3 had been shown.
                    if (showen == 0 && data.IsKoshienGame()) {
                        // 甲子園の決勝戦（最終回）但し0回表から
                        showen = data.IsKoshienFinalGame() ? 0 : 3;
                    }
                    // Example: a stored value of 5 gives 6. A negative value gives 1. A Koshien
                    // non-final game stored at 0 becomes 3 and gives 4.
                    int nextInning = (showen >= 0) ? showen + 1 : 1;
                    return nextInning;
                }
            }
            public string apiTeamModifiedEpoch { get; set; }
            public BlockDetailData block { get; set; }
            /// <summary>
            /// The setter takes the caller's list itself, reorders it in place, and then derives
            /// players and identityGameInningType from it. The derivation runs only when data.team
            /// is set.
            /// </summary>
            public List<GameTeamData> gameTeams {
                get { return _gameTeams; }
                set {
                    _gameTeams = value;
                    // Sorts ascending by inningType, so each team sits at the position the
                    // Index-based lookups read.
                    _gameTeams.Sort((a, b) => {
                        return a.inningType - b.inningType;
                    });

                    if (_gameTeams != null && data.team != null) {
                        // Cleared first so that players from a previously assigned team list do
                        // not remain.
                        players.Clear();

                        foreach (GameTeamData teamData in gameTeams) {
                            if (teamData.team.id == data.team.id) {
                                // Set only for the team whose id matches data.team.id. If no team
                                // matches, the previous identityGameInningType stays.
                                identityGameInningType = teamData.gameInningType;
                            }

                            foreach (GamePlayerData playerData in teamData.gamePlayers) {
                                // Stamps each player with its team id. GetTeamInningType later
                                // compares this teamId with data.team.id.
                                playerData.teamId = teamData.team.id;
                                // Indexer assignment: if the same playerId appears in both teams,
                                // the later team in sorted order wins.
                                players[playerData.playerId] = playerData;
                            }
                        }
                    }
                }
            }
            public List<GameSwitchHistoryMinimumData> switchHistories { get; set; }
            public int apiLastGetInning { get; set; }
            public string apiInningsModifiedEpoch { get; set; }
            public List<GameInningData> gameInnings { get; set; }
            public int apiFirstGetSeqNumber { get; set; }
            public int apiLastGetSeqNumber { get; set; }
            public List<TimelineListItem.TimelineListItemParam> yellTimelines { get; set; }
            public PagerData yellHistoryPager { get; set; }
            public GameYellInfoData yellInfo { get; set; }
            /// <summary>
            /// Every assignment, whatever the value, re-reads data.startInningAt into
            /// playStartInningAt.
            /// </summary>
            public int playStartInning {
                get {
                    return _playStartInning;
                }
                set {
                    _playStartInning = value;
                    if(data != null){
                        playStartInningAt = data.startInningAt;
                    }
                }
            }

            public DateTime playStartInningAt { get; private set; }
            public GamePlayingInfoData playingInfo { get; set; }
            public Dictionary<long,GamePlayerData> players { get; set; }

            public PitcherRecordData pitcherRecord { get; set; }
            public int tutorialRemainYellCount { get { return _tutorialRemainYellCount; } set { _tutorialRemainYellCount = value; } }
            public SeasonLargeData season { get; set; }
            /// <summary>
            /// Outside the tutorial phase, takes the main player's remainYellCount from the players
            /// map. A missing main player or a negative count gives 0; for example, -1 becomes 0.
            /// </summary>
            public int remainYellCount {
                get {
                    if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FirstTimeGame)) {
                        return tutorialRemainYellCount;
                    } else {
                        GamePlayerData main = GetGamePlayerData(MyUserData.Instance.mainPlayer.id);
                        int count = 0;
                        if (main != null && 0 <= main.player.remainYellCount) {
                            count = main.player.remainYellCount;
                        }
                        return count;
                    }
                }
            }
            /// <summary>
            /// Reads and writes the yell count stored on the identity team's GameTeamData. It
            /// requires _gameTeams to hold an entry at that index, which needs gameTeams to have
            /// been assigned.
            /// </summary>
            public int identityYellCount {
                get {
                    return  _gameTeams[GameInningTypeExt.Index(identityGameInningType)].yellCount;
                }
                set {
                    _gameTeams[GameInningTypeExt.Index(identityGameInningType)].yellCount = value;
                }
            }
            /// <summary>
            /// The same as identityYellCount, but for the opposite inning type obtained from
            /// GameInningTypeExt.Reverse.
            /// </summary>
            public int enemyYellCount {
                get {
                    return _gameTeams[GameInningTypeExt.Index(GameInningTypeExt.Reverse(identityGameInningType))].yellCount;
                }
                set {
                    _gameTeams[GameInningTypeExt.Index(GameInningTypeExt.Reverse(identityGameInningType))].yellCount = value;
                }
            }
            /// <summary>
            /// The wave and invoked-wave getters all go through GetTeamCheerInfo and fall back to 0
            /// when no cheer info exists for that team.
            /// </summary>
            public int identityWaveCount {
                get {
                    var cheerInfo = GetTeamCheerInfo(identityGameInningType);
                    if (cheerInfo != null) {
                        return cheerInfo.totalCheerCount;
                    } else {
                        return 0;
                    }
                }
            }
            public int enemyWaveCount {
                get {
                    var cheerInfo = GetTeamCheerInfo(GameInningTypeExt.Reverse(identityGameInningType));
                    if (cheerInfo != null) {
                        return cheerInfo.totalCheerCount;
                    } else {
                        return 0;
                    }
                }
            }
            public int identityInvokedWaveCount {
                get {
                    var cheerInfo = GetTeamCheerInfo(identityGameInningType);
                    if (cheerInfo != null) {
                        return cheerInfo.invokedWaveCount;
                    } else {
                        return 0;
                    }
                }
            }
            public int enemyInvokedWaveCount {
                get {
                    var cheerInfo = GetTeamCheerInfo(GameInningTypeExt.Reverse(identityGameInningType));
                    if (cheerInfo != null) {
                        return cheerInfo.invokedWaveCount;
                    } else {
                        return 0;
                    }
                }
            }

            /// <summary>
            /// audienceCount is nullable. A null count, or missing cheer info, gives 0L.
            /// </summary>
            public long identityAudienceCount {
                get {
                    var cheerInfo = GetTeamCheerInfo(identityGameInningType);
                    if (cheerInfo != null && cheerInfo.audienceCount != null) {
                        return (long)cheerInfo.audienceCount;
                    } else {
                        return 0L;
                    }
                }
            }

            public long enemyAudienceCount {
                get {
                    var cheerInfo = GetTeamCheerInfo(GameInningTypeExt.Reverse(identityGameInningType));
                    if (cheerInfo != null && cheerInfo.audienceCount != null) {
                        return (long)cheerInfo.audienceCount;
                    } else {
                        return 0L;
                    }
                }
            }

            /// <summary>
            /// Looked up from master data by data.gameIncentiveId on every access, so nothing is
            /// cached here.
            /// </summary>
            public GameIncentiveLargeData yellBattleIncentive {
                get {
                    return Obtero.Common.MasterDataManager.GetGameIncentiveDatas(data.gameIncentiveId);
                }
            }

            public Const.GameInningType identityGameInningType {
                get { return _identityGameInningType; }
                set { _identityGameInningType = value; }
            }
            /// <summary>
            /// Falls back to a localized label only when no GameData is attached.
            /// </summary>
            public string GetTitle() {
                if (data != null) {
                    return data.GetTitle();
                } else {
                    return Localization.instance.Get("game_title_elimination_label");
                }
            }

            /// <summary>
            /// Linear scan that skips null entries and returns the first record matching both
            /// inning and type, or null.
            /// </summary>
            public GameInningData GetGameInningData(Const.GameInningType type, int inning) {
                foreach (GameInningData gameInningData in gameInnings) {
                    if (gameInningData != null) {
                        if (gameInningData.inning == inning && gameInningData.gameInningType == type) {
                            return gameInningData;
                        }
                    }
                }
                return null;
            }

            /// <summary>
            /// Sorts the team's own gamePlayers list in place by orderNumber and returns that same
            /// list rather than a copy. Any type outside the loaded teams gives null.
            /// </summary>
            public List<GamePlayerData> GetMember(Const.GameInningType type) {
                if (0 <= GameInningTypeExt.Index(type) && GameInningTypeExt.Index(type) < gameTeams.Count) {
                    GameTeamData teamData = gameTeams[GameInningTypeExt.Index(type)];
                    teamData.gamePlayers.Sort((a, b) => { return a.orderNumber - b.orderNumber; });
                    return teamData.gamePlayers;
                } else {
                    return null;
                }
            }

            public List<GamePlayerData> GetTeamBenchMember(long teamId, GameInningData inningData) {
                foreach (GameTeamData teamData in gameTeams) {
                    if (teamData.team.id == teamId) {
                        // Uses the phase before the inning's phase. Inning 5 gives GetPhase 2 and
                        // then phase 1, so the lineup includes players with participatedPhase up
                        // to 1. Inning 1 gives phase 0.
                        int phase = GetPhase(inningData.inning) - 1;
                        List<GamePlayerData> phaseMembers = GetPhaseMember(teamData.gameInningType, phase);
                        List<GamePlayerData> benchMembers = new List<GamePlayerData>();
                        foreach (GamePlayerData playerData in teamData.gamePlayers) {
                            // The bench is every team player who is not in that phase's lineup. A
                            // teamId matching no team returns null rather than an empty list.
                            if (phaseMembers.Contains(playerData) == false) {
                                benchMembers.Add(playerData);
                            }
                        }
                        return benchMembers;
                    }
                }
                return null;
            }

            /// <summary>
            /// Sorts the shared gamePlayers list like GetMember does, then returns a new list
            /// holding only players with an orderNumber above 0.
            /// </summary>
            public List<GamePlayerData> GetTeamMember(Const.GameInningType type) {
                if (0 <= GameInningTypeExt.Index(type) && GameInningTypeExt.Index(type) < gameTeams.Count) {
                    GameTeamData teamData = gameTeams[GameInningTypeExt.Index(type)];
                    teamData.gamePlayers.Sort((a, b) => { return a.orderNumber - b.orderNumber; });
                    return teamData.gamePlayers.FindAll(a => a.orderNumber > 0);
                } else {
                    return null;
                }
            }

            /// <summary>
            /// Builds the lineup for a phase slot by slot, for batting orders 1 to 9. A slot with
            /// no eligible player is skipped, so the result can hold fewer than nine players.
            /// </summary>
            public List<GamePlayerData> GetPhaseMember(Const.GameInningType type, int phase) {
                if (0 <= GameInningTypeExt.Index(type) && GameInningTypeExt.Index(type) < gameTeams.Count) {
                    GameTeamData teamData = gameTeams[GameInningTypeExt.Index(type)];
                    List<GamePlayerData> members = new List<GamePlayerData>();
                    for (int i = 1; i <= 9; i++) {
                        // The candidates for slot i are the players who entered at or before the
                        // phase in that order slot.
                        List<GamePlayerData> playerDatas = teamData.gamePlayers.FindAll(a => a.participatedPhase != null
                            && a.participatedPhase <= phase
                            && a.participatedOrderNumber != null
                            && a.participatedOrderNumber.Value == i);
                        if (playerDatas.Count > 1) {
                            // Switch histories come from the game currently selected in the
                            // service state, not from this instance's switchHistories.
                            foreach (GameSwitchHistoryMinimumData history in Obtero.Service.GameServiceGenerated.New().GetState().selectedGame.switchHistories) {
                                bool hasFromPlayer = false;
                                bool hasToPlayer = false;
                                foreach (GamePlayerData member in playerDatas) {
                                    hasFromPlayer |= member.playerId == history.fromPlayerId;
                                    hasToPlayer |= member.playerId == history.toPlayerId;
                                }
                                // Example: slot 3 holds A, who entered in phase 1, and B, who
                                // entered in phase 2, and a history records a switch from A to B.
                                // A is removed and B remains.
                                if (hasFromPlayer && hasToPlayer) {
                                    playerDatas.RemoveAll(member => member.playerId == history.fromPlayerId);
                                }
                            }
                            // Orders the remaining candidates by latest entry phase first, so the
                            // most recent entrant fills the slot. List.Sort is unstable for equal
                            // phases.
                            playerDatas.Sort((a, b) => { return (int)b.participatedPhase - (int)a.participatedPhase; });
                        }
                        if (0 < playerDatas.Count) {
                            members.Add(playerDatas[0]);
                        }
                    }
                    return members;
                } else {
                    return null;
                }
            }

            /// <summary>
            /// Picks one slot the way GetPhaseMember does, but without the switch-history
            /// filtering. It relies on GetMember, so the type must map to a loaded team.
            /// </summary>
            public GamePlayerData GetPhaseMemberByOrderNumber(Const.GameInningType type, int phase, int orderNumber) {
                var gameMembers = this.GetMember(type);
                List<GamePlayerData> playerDatas = gameMembers.FindAll(a => a.participatedPhase != null
                            && a.participatedPhase <= phase
                            && a.participatedOrderNumber != null
                            && a.participatedOrderNumber.Value == orderNumber);
                if (playerDatas.Count > 1) {
                    playerDatas.Sort((a, b) => { return (int)b.participatedPhase - (int)a.participatedPhase; });
                }
                if (0 < playerDatas.Count) {
                    return playerDatas[0];
                }
                return null;
            }

            public List<GamePlayerData> GetParticipantMember(Const.GameInningType type) {
                if (0 <= GameInningTypeExt.Index(type) && GameInningTypeExt.Index(type) < gameTeams.Count) {
                    GameTeamData teamData = gameTeams[GameInningTypeExt.Index(type)];
                    List<GamePlayerData> members = teamData.gamePlayers.FindAll(a => a.participatedPhase != null);
                    // Orders by participatedOrderNumber ascending, and a null order number counts
                    // as int.MaxValue so those players sort last. Two nulls compare equal.
                    members.Sort((a, b) => { return
                (a.participatedOrderNumber != null ? a.participatedOrderNumber.Value : int.MaxValue) - (b.participatedOrderNumber != null ? b.participatedOrderNumber.Value : int.MaxValue); });
                    return members;
                } else {
                    return null;
                }
            }

            /// <summary>
            /// Fielders for team type come from the inning record of the opposite inning type, the
            /// half in which type is fielding. Each fielderPlayerId is resolved through players,
            /// and an id not in players adds a null entry.
            /// </summary>
            public List<GamePlayerData> GetGameMember(Const.GameInningType type, int inning) {
                if (gameInnings != null) {
                    Const.GameInningType chase = GameInningTypeExt.Reverse(type);
                    foreach (GameInningData gameInningData in gameInnings) {
                        if (gameInningData != null) {
                            if (gameInningData.inning == inning && gameInningData.gameInningType == chase) {
                                List<GamePlayerData> teamMembers = new List<GamePlayerData>();
                                foreach (long gameMemberId in gameInningData.fielderPlayerIds) {
                                    teamMembers.Add(GetGamePlayerData(gameMemberId));
                                }
                                return teamMembers;
                            }
                        }
                    }
                }
                // Falls back to the batting-order members when there are no inning records or no
                // record for that inning.
                return GetTeamMember(type);
            }

            public void MergePlayerData(PlayerMinimumData playerData) {
                // Merges only into players already known from gameTeams. The stored player is cast
                // to PlayerNormalData before merging.
                if (players.ContainsKey(playerData.id)) {
                    ((PlayerNormalData)players[playerData.id].player).Merge(playerData);
                }
            }

            /// <summary>
            /// A player from data.team gets identityGameInningType. Any other player, or null, gets
            /// the opposite type. Example: with identity BattingFirst, an opponent's player gets
            /// FieldFirst.
            /// </summary>
            public Const.GameInningType GetTeamInningType(GamePlayerData playerData) {
                if (playerData != null) {
                    if (data.team != null && data.team.id == playerData.teamId) {
                        return identityGameInningType;
                    }
                }
                return identityGameInningType == Const.GameInningType.BattingFirst ? Const.GameInningType.FieldFirst : Const.GameInningType.BattingFirst;
            }

            public GamePlayerData GetGamePlayerData(long playerId) {
                if (players.ContainsKey(playerId)) {
                    return players[playerId];
                } else {
                    return null;
                }
            }

            /// <summary>
            /// Returns the first player in the team whose orderNumber matches, or null.
            /// </summary>
            public GamePlayerData GetGamePlayerData(Const.GameInningType type, int orderNumber) {
                if (0 <= GameInningTypeExt.Index(type) && GameInningTypeExt.Index(type) < gameTeams.Count) {
                    GameTeamData teamData = gameTeams[GameInningTypeExt.Index(type)];
                    foreach (GamePlayerData player in teamData.gamePlayers) {
                        if (player.orderNumber == orderNumber) {
                            return player;
                        }
                    }
                }
                return null;
            }

            /// <summary>
            /// Derives the next batting order from the last scorebook entry of the playEndInning
            /// half for that type. With no entries it returns 1.
            /// </summary>
            public int GetTopBatterOrder(Const.GameInningType type) {
                List<ScorebookData> scorebookDatas = GetScorebookDataList(type, playEndInning);
                if (scorebookDatas != null && scorebookDatas.Count > 0) {
                    ScorebookData lastScoreBook = scorebookDatas[scorebookDatas.Count - 1];
                    if (lastScoreBook.GetScoreBookResult() == Const.ScoreBookResult.Steal_fail
                        || lastScoreBook.GetScoreBookResult() == Const.ScoreBookResult.Double_steal_third_fail
                        || lastScoreBook.GetScoreBookResult() == Const.ScoreBookResult.Steal_third_fail) {
                        // After a failed steal the last entry's orderNum is returned plus 1. For
                        // example, orderNum 3 returns 4.
                        return lastScoreBook.orderNum + 1;
                    } else {
                        // Otherwise the result advances by 2 and wraps. orderNum 3 returns 5,
                        // while orderNum 8 or higher returns 1.
                        return lastScoreBook.orderNum < 8 ? lastScoreBook.orderNum + 2 : 1;
                    }
                } else {
                    return 1;
                }
            }

            /// <summary>
            /// Scans the inning's fielders from GetGameMember and returns the first whose
            /// participatedPosition is 1, or null.
            /// </summary>
            public GamePlayerData GetPitcher(Const.GameInningType type, int inning) {
                List<GamePlayerData> participationMembers = GetGameMember(type, inning);
                foreach (GamePlayerData playerData in participationMembers) {
                    if (playerData.participatedPosition != null && playerData.participatedPosition.Value == 1) {
                        return playerData;
                    }
                }
                return null;
            }

            public GameTeamData GetTeamByBlockId(int blockId) {
                // Returns the first team whose team.blockId matches, or null.
                return _gameTeams.Find(m => m.team.blockId == blockId);
            }

            /// <summary>
            /// 自分の試合ではないのに、自分のチームIDを返す…バグ?
            /// 但し、GetTeamIdに機能が統一されて来ているので、今後問題ないと考えられる
            /// </summary>
            /// <returns>The team identifier.</returns>
            public int GetTeamId() {
                // Returns the team id at the identity inning type's index. Before gameTeams is
                // assigned, this is 0.
                return GetTeamId(identityGameInningType);
            }

            /// <summary>
            /// Returns 0 when the type's index is outside the loaded teams. GetTeamCheerInfo then
            /// matches on that 0.
            /// </summary>
            public int GetTeamId(Const.GameInningType type) {
                if (0 <= GameInningTypeExt.Index(type) && GameInningTypeExt.Index(type) < gameTeams.Count) {
                    GameTeamData teamData = gameTeams[GameInningTypeExt.Index(type)];
                    return teamData.team.id;
                } else {
                    return 0;
                }
            }

            public string GetTeamName(Const.GameInningType type) {
                if (0 <= GameInningTypeExt.Index(type) && GameInningTypeExt.Index(type) < gameTeams.Count) {
                    GameTeamData teamData = gameTeams[GameInningTypeExt.Index(type)];
                    return teamData.team.name;
                } else {
                    return string.Empty;
                }
            }

            public string GetTeamShortName(Const.GameInningType type) {
                if (0 <= GameInningTypeExt.Index(type) && GameInningTypeExt.Index(type) < gameTeams.Count) {
                    GameTeamData teamData = gameTeams[GameInningTypeExt.Index(type)];
                    return teamData.team.shortName;
                } else {
                    return string.Empty;
                }
            }

            /// <summary>
            /// Returns an empty string both for an unknown type and when the team or its block is
            /// missing.
            /// </summary>
            public string GetTeamBlockName(Const.GameInningType type) {
                if (0 <= GameInningTypeExt.Index(type) && GameInningTypeExt.Index(type) < gameTeams.Count) {
                    GameTeamData teamData = gameTeams[GameInningTypeExt.Index(type)];
                    if (teamData != null && teamData.team != null && teamData.team.block != null) {
                        return teamData.team.block.name;
                    } else {
                        return string.Empty;
                    }
                } else {
                    return string.Empty;
                }
            }

            /// <summary>
            /// Inclusive total. With runs of 1, 0 and 2 in innings 1 to 3, GetScoreTotal(type, 3)
            /// is 3 while GetInningTotalScore(type, 3) is 1.
            /// </summary>
            public int GetScoreTotal(Const.GameInningType type, int inning) {
                int total = 0;
                foreach (GameInningData inningData in gameInnings) {
                    if (inningData.gameInningType == type && inningData.inning <= inning) {
                        total += inningData.runs;
                    }
                }
                return total;
            }

            /// <summary>
            /// Returns -1 when there is no record for that half-inning, so a missing inning differs
            /// from 0 runs.
            /// </summary>
            public int GetInningScore(Const.GameInningType type, int inning) {
                foreach (GameInningData inningData in gameInnings) {
                    if (inningData.gameInningType == type && inningData.inning == inning) {
                        return inningData.runs;
                    }
                }
                return -1;
            }

            /// <summary>
            /// Walks innings 1 up to the given one and counts entries whose result is in the listed
            /// set, Back_home_success and Back_home_fail included. An inning of 0 or less counts
            /// nothing.
            /// </summary>
            public int GetInningHitTotal(Const.GameInningType type, int inning) {
                int hitTotal = 0;
                for (int i = 1; i <= inning; i++) {
                    List<ScorebookData> scoreBooks = GetScorebookDataList(type, i);
                    if (scoreBooks != null) {
                        foreach (ScorebookData scoreBook in scoreBooks) {
                            Const.ScoreBookResult result = scoreBook.GetScoreBookResult();
                            if (result == Const.ScoreBookResult.Hit_single
                                || result == Const.ScoreBookResult.Hit_double
                                || result == Const.ScoreBookResult.Hit_triple
                                || result == Const.ScoreBookResult.Homerun
                                || result == Const.ScoreBookResult.Homerun_with_fine_play
                                || result == Const.ScoreBookResult.Safety_bunt_success
                                || result == Const.ScoreBookResult.Infield_hit
                                || result == Const.ScoreBookResult.Back_home_success
                                || result == Const.ScoreBookResult.Back_home_fail
                            ) {
                                hitTotal++;
                            }
                        }
                    }
                }
                return hitTotal;
            }

            /// <summary>
            /// Same walk as GetInningHitTotal, counting only Error results.
            /// </summary>
            public int GetInningErrorTotal(Const.GameInningType type, int inning) {
                int errorTotal = 0;
                for (int i = 1; i <= inning; i++) {
                    List<ScorebookData> scoreBooks = GetScorebookDataList(type, i);
                    if (scoreBooks != null) {
                        foreach (ScorebookData scoreBook in scoreBooks) {
                            if (scoreBook.GetScoreBookResult() == Const.ScoreBookResult.Error) {
                                errorTotal++;
                            }
                        }
                    }
                }
                return errorTotal;
            }

            /// <summary>
            /// Sums only the innings strictly before the given one, which is the score going into
            /// that inning.
            /// </summary>
            public int GetInningTotalScore(Const.GameInningType type, int inning) {
                int total = 0;
                foreach (GameInningData gameInningData in gameInnings) {
                    if (gameInningData.gameInningType == type && gameInningData.inning < inning) {
                        total += gameInningData.runs;
                    }
                }
                return total;
            }

            /// <summary>
            /// Returns the record's own scorebooks list, not a copy, from the first matching inning
            /// record, or null.
            /// </summary>
            public List<ScorebookData> GetScorebookDataList(Const.GameInningType type, int inning) {
                foreach (GameInningData gameInningData in gameInnings) {
                    if (gameInningData.gameInningType == type && gameInningData.inning == inning) {
                        return gameInningData.scorebooks;
                    }
                }
                return null;
            }

            /// <summary>
            /// Collects the player's batting entries from every inning record of the player's side,
            /// in gameInnings order.
            /// </summary>
            public List<ScorebookData> GetPlayerScoreBookList(GamePlayerData playerData) {
                List<ScorebookData> scoreBooks = new List<ScorebookData>();
                Const.GameInningType type = GetTeamInningType(playerData);
                foreach (GameInningData gameInningData in gameInnings) {
                    if(gameInningData.gameInningType != type) {
                        continue;
                    }
                    foreach(ScorebookData scorebook in gameInningData.scorebooks) {
                        if(scorebook.batterPlayerId == playerData.playerId) {
                            scoreBooks.Add(scorebook);
                        }
                    }
                }
                return scoreBooks;
            }

            /// <summary>
            /// True when the player appears on either side of any stored switch history.
            /// </summary>
            public bool HasSwitched(GamePlayerData playerData) {
                foreach (GameSwitchHistoryMinimumData switchHistory in switchHistories) {
                    if (switchHistory.fromPlayerId == playerData.playerId || switchHistory.toPlayerId == playerData.playerId) {
                        return true;
                    }
                }

                // Also checks PlayerSwitch entries in the timeline of the phase for
                // apiLastGetInning, where the player may be the sender or the target.
                List<GameTimelineLargeData> phase = GetPhaseTimeline();
                foreach (GameTimelineLargeData action in phase) {
                    if (action.gameActionType == Const.GameActionType.PlayerSwitch) {
                        if (action.senderId != null && (long)action.senderId == playerData.playerId) {
                            return true;
                        }
                        if (action.targetId != null && (long)action.targetId == playerData.playerId) {
                            return true;
                        }
                    }
                }

                return false;
            }

            /// <summary>
            /// Stamps every entry of the latest batch with the current time.
            /// </summary>
            public void GameTutorialTimelineDateTimeUpdate() {
                foreach (TimelineListItem.TimelineListItemParam timeline in _newlyArrivedTimeline) {
                    timeline.dateTime = Beltelio.Util.DateTimeUtil.Now;
                }
            }

            /// <summary>
            /// Half-open range: limitSeq is included and sinceSeqNumber is excluded. The order
            /// follows the store, which is newest first after a merge.
            /// </summary>
            public List<GameTimelineLargeData> GetTimeline(long limitSeq, long sinceSeqNumber) {
                return _timeLineParams.FindAll(t => limitSeq <= t.seqNumber && t.seqNumber < sinceSeqNumber);
            }

            public List<TimelineListItem.TimelineListItemParam> GetTimelineHistory(long seqNumber, int? inning = null) {
                // With no inning, every phase qualifies. Inning 5 gives phase 2, which keeps
                // entries of phases 0 and 1.
                int targetPhase = inning != null ? GameState.GetPhase((int)inning) : int.MaxValue;

                List<TimelineListItem.TimelineListItemParam> result = new List<TimelineListItem.TimelineListItemParam>();
                foreach (var gameTimelineLargeData in _timeLineParams) {
                    if (gameTimelineLargeData.seqNumber >= seqNumber && gameTimelineLargeData.gamePhase < targetPhase) {
                        // Builds fresh display parameters on every call, with data.team.id
                        // deciding which entries count as own-team.
                        TimelineListItem.TimelineListItemParam param = CreateListParam(data.team.id, gameTimelineLargeData);
                        result.Add(param);
                    }
                }
                return result;
            }

            public List<TimelineListItem.TimelineListItemParam> GetTimelineNewlyArrived(int? inning = null) {
                if (inning == null) {
                    // With no inning, returns a copy of the whole batch, so callers cannot modify
                    // the stored list through it.
                    return new List<TimelineListItem.TimelineListItemParam>(_newlyArrivedTimeline);
                }
                int phase = GameState.GetPhase((int)inning);
                List<TimelineListItem.TimelineListItemParam> result = new List<TimelineListItem.TimelineListItemParam>();
                foreach (var param in _newlyArrivedTimeline) {
                    // Filters on the timeline data held in each parameter's val. The filter is the
                    // same strictly-earlier-phase rule as GetTimelineHistory.
                    GameTimelineLargeData gameTimelineLargeData = param.val as GameTimelineLargeData;
                    if (gameTimelineLargeData.gamePhase < phase) {
                        result.Add(param);
                    }
                }
                return result;
            }

            /// <summary>
            /// 指定イニング（省略時は最後に取得したイニング）のフェイズのタイムラインを取得
            /// </summary>
            private List<GameTimelineLargeData> GetPhaseTimeline(int? inning = null) {
                if (inning == null) {
                    inning = apiLastGetInning;
                }
                // Before any innings are fetched, apiLastGetInning is -1 and GetPhase maps it to
                // 0, so only phase-0 entries match.
                int gamePhase = GetPhase((int)inning);
                return _timeLineParams.FindAll(t => t.gamePhase == gamePhase);
            }

            public void MergeTimeline(List<GameTimelineLargeData> timelines) {
                // Cleared before the empty check, so an empty or null batch also empties the
                // newly-arrived list and leaves the sequence bounds unchanged.
                _newlyArrivedTimeline.Clear();
                if(timelines == null || timelines.Count <= 0) {
                    return;
                }
                foreach (var timelineData in timelines) {
                    GameTimelineLargeData mergeData = timelineData;
                    GameTimelineLargeData existData = _timeLineParams.Find(t => t.seqNumber == timelineData.seqNumber);
                    if (existData == null) {

                        // New seqNumbers are appended to the store.
                        _timeLineParams.Add(timelineData);
                    } else {
                        // For a seqNumber already stored, the stored instance is kept and
                        // displayed, and the incoming copy is ignored.
                        mergeData = existData;
                    }
                    TimelineListItem.TimelineListItemParam param = CreateListParam(data.team.id, mergeData);
                    _newlyArrivedTimeline.Add(param);
                }
                // Sorts the store newest first, so index 0 holds the highest seqNumber and the
                // last index the lowest.
                _timeLineParams.Sort((a, b) => b.seqNumber - a.seqNumber);
                // The batch is ordered oldest first, the opposite of the store.
                _newlyArrivedTimeline.Sort((a, b) => {
                    if (a.seqNumber > b.seqNumber) {
                        return 1;
                    }
                    if (b.seqNumber > a.seqNumber) {
                        return -1;
                    }
                    return 0;
                });
                // Example: a store holding seqNumbers 12, 10 and 7 sets apiLastGetSeqNumber to 12
                // and apiFirstGetSeqNumber to 7.
                apiLastGetSeqNumber = _timeLineParams[0].seqNumber;
                apiFirstGetSeqNumber = _timeLineParams[_timeLineParams.Count - 1].seqNumber;
            }

            public void MergeYellTimeline(PagerData pager, List<GameTimelineLargeData> timelines) {
                // The pager is replaced even when timelines is null.
                yellHistoryPager = pager;
                if (timelines == null) {
                    return;
                }
                foreach (var timelineData in timelines) {
                    TimelineListItem.TimelineListItemParam param = CreateListParam(data.team.id, timelineData);
                    // Appends without checking seqNumber, so a batch merged twice appears twice.
                    yellTimelines.Add(param);
                }
                // Re-sorts the whole yell list newest first after each append.
                yellTimelines.Sort((a, b) => {
                    if (b.seqNumber > a.seqNumber) {
                        return 1;
                    }
                    if (a.seqNumber > b.seqNumber) {
                        return -1;
                    }
                    return 0;
                });
            }

            /// <summary>
            /// Converts one timeline entry into a list parameter in three passes. The first pass
            /// chooses the message, attach type, skill or special action by action type. The second
            /// chooses the character shown. The third adds the skill effect where the type calls
            /// for it. isMyTeam compares the entry's teamId with identityId.
            /// </summary>
            public TimelineListItem.TimelineListItemParam CreateListParam(long identityId, GameTimelineLargeData timelineData) {
                /// 自分のチームか
                bool isMyTeam = timelineData.teamId == identityId;
                /// ログの背景色合わせ
                TimelineListItem.Team teamId = isMyTeam ? TimelineListItem.Team.Player : TimelineListItem.Team.Enemy;

                /// アクションごとのParam
                TimelineListItem.ActionParamBase actionParam = null;
                /// ログパラメータ
                TimelineListItem.TimelineListItemParam param = null;

                Obtero.Models.Data.SkillData skill = null;
                /// キャラクターを持たないメッセージ
                string message = null;
                /// キャラクターを持たないアクションのnormalAttachType
                string normalAttachType = null;

                switch (timelineData.gameActionType) {
                    case Const.GameActionType.Message:
                    case Const.GameActionType.CutieMessage:
                        message = timelineData.message;
                        break;
                    case Const.GameActionType.YellResponse:
                        message = timelineData.message;
                        normalAttachType = "stamina_";
                        break;
                    case Const.GameActionType.PlayerSwitch:
                        normalAttachType = "change_";
                        // The switch message is built only when both players are known. Otherwise
                        // message stays null.
                        if (timelineData.senderId != null && timelineData.targetId != null) {
                            GamePlayerData senderData = GetGamePlayerData((long)timelineData.senderId);
                            GamePlayerData targetData = GetGamePlayerData((long)timelineData.targetId);
                            if (senderData != null && targetData != null) {
                                message = string.Format(Localization.instance.Get("game_timeline_switch_message"), senderData.name, targetData.name);
                            }
                        }
                        break;
                    case Const.GameActionType.Stamp:
                        // A null actionId becomes stamp 0.
                        actionParam = new TimelineListItem.StampActionParam(timelineData.actionId != null ? (int)timelineData.actionId : 0);
                        break;
                    case Const.GameActionType.SwitchNotice:
                        normalAttachType = "change_";
                        if (timelineData.targetId != null) {
                            message = string.Format(Localization.instance.Get("game_timeline_switch_notice_message")
                                , GetGamePlayerData((long)timelineData.targetId).name);
                        }
                        break;
                    case Const.GameActionType.UseSkill:
                        // The localization key is assembled step by step. A leveled skill starts
                        // from the level key, a bench skill appends _for_bench, and a present
                        // sender appends _ plus the avatar gender.
                        normalAttachType = "skill_";
                        if (timelineData.targetId != null) {
                            GamePlayerData senderData = GetGamePlayerData((long)timelineData.senderId);
                            AvatarData avatarData = MasterDataManager.GetAvatar(senderData.avatarId);
                            skill = MasterDataManager.GetSkillData((long)timelineData.targetId);
                            if (skill != null) {
                                string skillTimelineText = string.Empty;
                                if (skill.level != null) {
                                    skillTimelineText = "game_timeline_level_skill";
                                } else {
                                    skillTimelineText = "game_timeline_skill";
                                }
                                if (skill.playerType == Const.SkillPlayerType.Bench) {
                                    skillTimelineText += "_for_bench";
                                }
                                if (timelineData.senderId != null) {
                                    skillTimelineText += "_" + avatarData.gender;
                                }

                                if (skill.level != null) {
                                    // A leveled skill's format also receives the level, cast to
                                    // int.
                                    message = string.Format(Localization.instance.Get(skillTimelineText)
                                        , skill.name, (int)skill.level);
                                } else {
                                    message = string.Format(Localization.instance.Get(skillTimelineText)
                                        , skill.name);
                                }
                            }
                        }
                        break;
                    case Const.GameActionType.Yell:
                        normalAttachType = "yell_";
                        if (timelineData.senderId != null && timelineData.targetId != null) {
                            message = string.Format(Localization.instance.Get("game_timeline_yell")
                                , GetGamePlayerData((long)timelineData.targetId).name);
                        }
                        break;
                    case Const.GameActionType.ChangeEqip:
                        normalAttachType = "eqip_";
                        if (timelineData.actionId != null) {
                            // A positive actionId shows the equipped item's name, gendered by the
                            // sender's avatar when a sender exists. A zero or negative actionId
                            // shows the raw message, and a null one shows nothing.
                            if ((int)timelineData.actionId > 0) {
                                Obtero.Models.Data.GameItemData itemData = MasterDataManager.GetGameItem((int)timelineData.actionId);
                                if (itemData != null) {
                                    string eqipTimelineText = "game_timeline_eqip";
                                    if (timelineData.senderId != null) {
                                        GamePlayerData senderData = GetGamePlayerData((long)timelineData.senderId);
                                        AvatarData avatarData = MasterDataManager.GetAvatar(senderData.avatarId);
                                        eqipTimelineText += "_" + avatarData.gender;
                                    }
                                    message = string.Format(Localization.instance.Get(eqipTimelineText)
                                         , itemData.name);
                                }
                            } else {
                                message = timelineData.message;
                            }
                        }

                        break;
                    case Const.GameActionType.RecoverStamina:
                        message = timelineData.message;
                        normalAttachType = "stamina_";
                        break;
                    case Const.GameActionType.Broadcast:
                        actionParam = new TimelineListItem.RealConditionActionParam(timelineData.message);
                        break;
                    case Const.GameActionType.WaveExecute:
                        actionParam = new TimelineListItem.WaveExecuteActionParam(timelineData.message);
                        break;
                }

                // Defaults used when there is no sender, or the sender is not in players: a
                // localized default name, order 0, DefencePosition.None and not farm.
                string nameString = Localization.instance.Get("timeline_new_log_default_player_name");
                int userOrderNumber = 0;
                bool isFarm = false;
                Const.DefencePosition defencePosition = Const.DefencePosition.None;

                if (timelineData.senderId != null) {
                    GamePlayerData nameData = GetGamePlayerData((long)timelineData.senderId);
                    if (nameData != null) {
                        nameString = nameData.player.name;
                        userOrderNumber = nameData.orderNumber;
                        defencePosition = nameData.defencePosition;
                        // Only an isFarm value of exactly 1 counts as farm.
                        isFarm = nameData.isFarm == 1;
                    }
                }

                // Stamp, Broadcast and WaveExecute already have their own action parameter. Every
                // other type gets a message parameter, whose message may be null.
                if (actionParam == null) {
                    actionParam = new TimelineListItem.MessageActionParam(message, normalAttachType, 0, timelineData.weatherAttribute, skill, timelineData.gamePhase, timelineData.actionType);
                }

                switch (timelineData.gameActionType) {
                    case Const.GameActionType.CutieMessage:
                        /// キューティメッセージ
                        CutieData data = MyUserData.Instance.GetCurrentCutieData();
                        // Uses the current cutie's id, or the fixed id 201 when none is set.
                        TimelineListItem.CutieParam cuteParam = new TimelineListItem.CutieParam(data != null ? data.id : 201);
                        param = new TimelineListItem.TimelineListItemParam(
                            timelineData.seqNumber,
                            cuteParam,
                            actionParam, timelineData.updatedAt, isMyTeam, teamId, timelineData);
                        break;

                    case Const.GameActionType.PlayerSwitch:
                    case Const.GameActionType.SwitchNotice:
                        /// おたまちゃん登場メッセージ
                        TimelineListItem.NpcParam npc = new TimelineListItem.NpcParam(101L);
                        param = new TimelineListItem.TimelineListItemParam(
                            timelineData.seqNumber,
                            npc,
                            actionParam,
                            timelineData.updatedAt,
                            isMyTeam,
                            teamId, timelineData);
                        break;

                    case Const.GameActionType.Broadcast:
                    case Const.GameActionType.WaveExecute:
                        /// 体力回復という部分では自分の体力というわけでもないので
                        /// アイコンはなしの予定
                        TimelineListItem.NoneCharacterParam noneParam = new TimelineListItem.NoneCharacterParam();
                        param = new TimelineListItem.TimelineListItemParam(
                            timelineData.seqNumber,
                            noneParam,
                            actionParam,
                            timelineData.updatedAt,
                            isMyTeam,
                            teamId, timelineData);
                        break;

                    default:
                        /// とりあえず他はみんなアイコン持ち
                        TimelineListItem.AvatarParam avatarParam = new TimelineListItem.AvatarParam(
                            timelineData.senderId.GetValueOrDefault(),
                            nameString, timelineData.GetFaceType(), userOrderNumber, defencePosition, isFarm);
                        // Every type not handled above shows an avatar. A null senderId becomes 0.
                        param = new TimelineListItem.TimelineListItemParam(
                            timelineData.seqNumber,
                            avatarParam,
                            actionParam, timelineData.updatedAt, isMyTeam, teamId, timelineData);
                        break;
                }

                /// キャラ行でエフェクトが出るようなタイプか
                switch(timelineData.gameActionType) {
                    // UseSkill and WaveExecute rows get one effect, chosen by whether the entry
                    // belongs to the enemy team.
                    case Const.GameActionType.UseSkill:
                    case Const.GameActionType.WaveExecute:
                        param.effects = new List<TimelineListItem.OptionEffectIndex>() {
                            teamId == TimelineListItem.Team.Enemy ?
                            TimelineListItem.OptionEffectIndex.EnemySkill :
                            TimelineListItem.OptionEffectIndex.MyTeamSkill,
                        };

                        break;

                    default:
                        /// ただ出ないアクションもある。
                        break;
                }
                
                return param;
            }

            /// <summary>
            /// Compares against MyUserData's teamId, not data.team, so it is true only when the
            /// user's own team plays in this game.
            /// </summary>
            public bool IsMyGame() {
                foreach (GameTeamData teamData in _gameTeams) {
                    if (teamData.team.id == MyUserData.Instance.teamId) {
                        return true;
                    }
                }
                return false;
            }

            public Type GetResultScene() {
                // Adds GameMainScene as the last history entry, reads previousMainScene, and
                // removes the entry again on both branches.
                Beltelio.Singleton<SceneManager>.Instance.AddLastHistory(typeof(GameMainScene));

                if (Beltelio.Singleton<SceneManager>.Instance.previousMainScene == typeof(GameResultProgressScene)) {
                    Beltelio.Singleton<SceneManager>.Instance.RemoveLastHistory();
                    return typeof(GameResultProgressScene);
                } else {
                    Beltelio.Singleton<SceneManager>.Instance.RemoveLastHistory();
                    // Priority order: coming from GameResultProgressScene returns there, then a
                    // Koshien final goes to KoshienResultScene, and then the remaining cases are
                    // handled.
                    if (data != null && data.IsKoshienGame() && data.IsKoshienFinalGame()) {
                        return typeof(KoshienResultScene);
                    } else {
                        // A game without the user's team that is also not interleague goes to the
                        // progress scene. Everything else goes to GameResultScene.
                        if (!IsMyGame() && !isInterleague) {
                            return typeof(GameResultProgressScene);
                        } else {
                            return typeof(GameResultScene);
                        }
                    }
                }
            }

            public int remainCheerCount { get { return _remainCheerCount; } set { _remainCheerCount = value; } }
            public List<GameCheerInfoData> cheerInfo { set { _gameCheerInfoData = value; } }

            public GameCheerInfoData GetTeamCheerInfo(Const.GameInningType inningType) {
                if (_gameCheerInfoData == null) {
                    return null;
                } else {
                    // Matches cheer info by the team id at that inning type. An unloaded type
                    // yields id 0 and so matches only cheer info with teamId 0.
                    return _gameCheerInfoData.Find(m => m.teamId == GetTeamId(inningType));
                }
            }

            public bool isInterleague {
                get {
                    return data.isInterleagueType;
                }
            }

            public bool isInterleagueShowcase {
                get {
                    return data.isInterleagueShowcase;
                }
            }
        }
        public const int gameShowInningDecideMember = -1;
        public const int gameShowInningBattingOrder = 0;

        /// <summary>
        /// Upper bound on cached game details. SelectGame removes the earliest added entry once
        /// this is exceeded.
        /// </summary>
        public int _gameDetailCacheCount = 8;

        // APIを呼ぶ頻度 秒で数えるー
        public float pollingTimeInterval = defaultPollingTimeInterval;
        public GameMainScene.SceneView mainSceneView = GameMainScene.SceneView.Timeline;

        /// <summary>
        /// 甲子園の試合の表示開始フェイズ
        /// </summary>
        public const int koshienStartPhase = 2;

        public const float defaultPollingTimeInterval = 5.0F;

        /// <summary>
        /// Assigning detailDatas writes to MyUserData.Instance.gameDetailDatas, so creating a
        /// GameState replaces the shared detail list with an empty one.
        /// </summary>
        public GameState() {
            detailDatas = new List<GameDetailData>();

            koshienData = new KoshienData();
            koshienHistoryData = new KoshienData();
            championHistoryData = new ChampionHistoryData();
        }

        /// <summary>
        /// These read-through properties require MyUserData.Instance.gameListResponse to be set.
        /// IsAfterMatching is the member here that tolerates it being null.
        /// </summary>
        public GameData.ScheduleStatus scheduleStatus {
            get { return MyUserData.Instance.gameListResponse.scheduleStatus; }
        }

        public List<GameData> games {
            get { return MyUserData.Instance.gameListResponse.games; }
        }

        public List<GameData> interleagueShowcaseGames {
            get { return MyUserData.Instance.gameListResponse.interleagueShowcaseGames; }
        }

        /// <summary>
        /// インターリーグチーム順位情報
        /// </summary>
        public TeamRankingWithTotalCountData interleagueTeamRanking {
            get { return MyUserData.Instance.gameListResponse.interleagueTeamRanking; }
        }
        public BlockRankingWithTotalCountData interleagueBlockRanking {
            get { return MyUserData.Instance.gameListResponse.interleagueBlockRanking; }
        }

        /// <summary>
        /// ペナント順位情報
        /// </summary>
        public TeamRankingWithTotalCountData seasonTeamRanking {
            get { return MyUserData.Instance.gameListResponse.seasonTeamRanking; }
        }

        /// <summary>
        /// ブロック情報 (interleagueTypeでない場合は null)
        /// </summary>
        public BlockDetailData block {
            get { return MyUserData.Instance.gameListResponse.block; }
        }

        /// <summary>
        /// Chooses the game-top background resources. The checks run in a fixed order: offseason
        /// status, then a practice game, then an open Koshien season, then interleague, then
        /// normal. seasonData is used in every case.
        /// </summary>
        public void SetGameTopBackgroundAssetBundle(SeasonLargeData seasonData, GameData gameData,
                                                    out string assetBundleName,
                                                    out string atlasName,
                                                    out string spriteName,
                                                    out string optionAssetBundleName,
                                                    out string optionObjectName) {
            string assetBundleNameTmp;
            if (scheduleStatus == GameData.ScheduleStatus.Offseason) {
                /// オフシーズン
                assetBundleNameTmp = "season_design_background_game_top_{0}";
                atlasName = "GameTopBg{0}CompressedAtlas";
                spriteName = "bg_offseason_{0}";
                optionObjectName = "offseason";
            } else if (gameData != null && gameData.isPractice) {
                /// 練習試合
                assetBundleNameTmp = "season_design_background_game_top_koshien_{0}";
                atlasName = "GameTopKoshienBg{0}CompressedAtlas";
                spriteName = "bg_practice_{0}";
                optionObjectName = "practice";
            } else if (seasonData.isKoshienOpen) {
                /// 夏の大会
                assetBundleNameTmp = "season_design_background_game_top_koshien_{0}";
                atlasName = "GameTopKoshienBg{0}CompressedAtlas";
                spriteName = "bg_koshien_{0}";
                optionObjectName = "koshien";
            } else if (seasonData.IsInterleague()) {
                /// インターリーグ
                assetBundleNameTmp = "season_design_background_game_top_inter_league_{0}";
                atlasName = "GameTopInterleagueBg{0}CompressedAtlas";
                spriteName = "bg_interleague_{0}";
                optionObjectName = "interleague";
            } else {
                /// 通常
                assetBundleNameTmp = "season_design_background_game_top_{0}";
                atlasName = "GameTopBg{0}CompressedAtlas";
                spriteName = "bg_normal_{0}";
                optionObjectName = "normal";
            }
            // Every branch's bundle name is formatted with the season's Koshien design number.
            assetBundleName = string.Format(assetBundleNameTmp, seasonData.GetKoshienDesignNumber());

            var weatherString = MyUserData.Instance.todayWeather;
            // The atlas takes the weather's ToString as is, while the sprite takes it lowercased.
            atlasName = string.Format(atlasName, weatherString.ToString());
            spriteName = string.Format(spriteName, weatherString.ToString().ToLower());

            // The option bundle exists only when the season has a koshienDesignNumber. Otherwise
            // it is an empty string.
            if (seasonData.koshienDesignNumber != null) {
                optionAssetBundleName = string.Format("season_design_background_option_{0}", seasonData.GetKoshienDesignNumber());
            } else {
                optionAssetBundleName = string.Empty;
            }  
        }
      
        /// <summary>
        /// ゲーム履歴検索結果
        /// </summary>
        public List<GameData> historys { get; set; }

        /// <summary>
        /// ゲーム履歴検索開始日
        /// </summary>
        public DateTime historyStartDate { get; set; }
        public Const.GameInningType memberSceneSelectedTeam { get; set; }

        public TutorialFirstGameInfoData tutorialFirstGameInfoData { get; set; }

        public List<GameDetailData> detailDatas {
            // Both the detail list and the selected game live on the MyUserData singleton, so
            // every GameState instance shares them.
            get { return MyUserData.Instance.gameDetailDatas; }
            private set { MyUserData.Instance.gameDetailDatas = value; } 
        }

        public GameDetailData selectedGame {
            get { return MyUserData.Instance.selectedGame; }
            private set { MyUserData.Instance.selectedGame = value; } 
        }

        public KoshienData koshienData { get; set; }

        public KoshienData koshienHistoryData { get; set; }
   
        public void Clear() {
            // Empties the shared list itself and drops the selection.
            detailDatas.Clear();
            selectedGame = null;
        }

        public GameData GetInSessionShowcaseGame() {
            return MyUserData.Instance.GetInSessionShowcaseGame();
        }

        public GameData GetInSessionGameCheckTime() {
            return MyUserData.Instance.GetInSessionGameCheckTime();
        }

        public GameData GetInSessionShowcaseGameCheckTime() {
            return MyUserData.Instance.GetInSessionShowcaseGameCheckTime();
        }

        public bool IsAllGameEnd() {
            return MyUserData.Instance.IsAllGameEnd();
        }

        public GameDetailData SelectGame(GameData data) {
            // A cached detail is reused unchanged, and its playStartInning is not recomputed. Only
            // a newly created detail gets a start inning below.
            GameDetailData detailData = detailDatas.Find(o => o.gameId == data.id);
            if (detailData == null) {
                detailData = new GameDetailData(data);
                detailDatas.Add(detailData);

                /// キャッシュ上限を超えたら古い方から消す
                if (detailDatas.Count > _gameDetailCacheCount) {
                    // The new entry was just appended at the end, so removing index 0 evicts the
                    // earliest added entry. Re-selecting a cached game does not move it, so
                    // eviction follows insertion order, not use.
                    detailDatas.RemoveAt(0);
                }

                /// どのイニング表示から始めるか
                /// 今見た時点の勝ち負けと、見たチームの攻守は色々面倒なので
                /// 見たのが前なら次のイニングから、見たのが最新回のイニング終わりなら、回表から
                var showEnd = MyUserData.Instance.gameReadData.GetShowen(data.id);
                // Example: a last shown inning of 4 starts at 5, and a negative value starts at 1.
                detailData.playStartInning = (showEnd >= 0) ? showEnd + 1 : 1;

                // 甲子園 (決勝戦と二週目は除く)
                if (data.IsKoshienGame() && !data.IsKoshienFinalGame() && detailData.playStartInning < GetPhaseStartInning(koshienStartPhase)) {
                    // Koshien non-final games never start before the first inning of
                    // koshienStartPhase. For example, a start of 1 is raised to 4.
                    detailData.playStartInning = GetPhaseStartInning(koshienStartPhase);
                }
            }
            selectedGame = detailData;
            return selectedGame;
        }

        public string GetOtherTeamName(Const.GameInningType type) {
            if (selectedGame != null) {
                // Ignores type and returns the selected game's otherTeam name.
                return selectedGame.data.otherTeam.name;
            } else {
                return string.Empty;
            }
        }
        
        public string GetOtherTeamName(int index,Const.GameInningType type) {
            // Ignores type. index must be within games.
            return games[index].otherTeam.name;
        }

        /// <summary>
        /// 特定のゲームに遷移して、リクエスト -> response を刺すと、もしassetがダウンロードされていなかったら dlしに行くので
        /// リクエストしないでGameDetailDataを取ってくる
        /// </summary>
        /// <returns></returns>
        public GameDetailData GetShownGame(GameData data) {
            // The same lookup as SelectGame, but it neither creates a detail nor changes the
            // selection. It returns null when the game is not cached.
            GameDetailData detailData = detailDatas.Find(o => o.gameId == data.id);
            return detailData;
        }
        /// <summary>
        /// イニングからフェイズを求める
        /// </summary>
        /// <returns>The phase.</returns>
        /// <param name="inning">Inning.</param>
        public static int GetPhase(int inning) {
            // Innings 1 to 3 give phase 1, 4 to 6 give 2, 7 and 8 give 3, and 9 gives 4. Any other
            // value, including 0, negatives and extra innings, gives 0.
            switch (inning) {
                case 1:
                case 2:
                case 3:
                    return 1;
                case 4:
                case 5:
                case 6:
                    return 2;
                case 7:
                case 8:
                    return 3;
                case 9:
                    return 4;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// フェイズから始めのイニングを求める
        /// </summary>
        /// <returns>The phase start inning.</returns>
        /// <param name="phase">Phase.</param>
        public static int GetPhaseStartInning(int phase) {
            // For phases 1 to 4, this is the smallest inning that GetPhase maps to the phase.
            // Other phases give 0.
            switch (phase) {
                case 1:
                    return 1;
                case 2:
                    return 4;
                case 3:
                    return 7;
                case 4:
                    return 9;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// フェイズから終了のイニングを求める
        /// </summary>
        /// <returns>The phase end inning.</returns>
        /// <param name="phase">Phase.</param>
        public static int GetPhaseEndInning(int phase) {
            // For phases 1 to 4, this is the largest inning that GetPhase maps to the phase. For
            // example, phase 3 ends at 8.
            switch (phase) {
                case 1:
                    return 3;
                case 2:
                    return 6;
                case 3:
                    return 8;
                case 4:
                    return 9;
                default:
                    return 0;
            }
        }

        public static bool IsChangePhase(int inning) {
            // True exactly for the start innings that GetPhaseStartInning returns for phases 1 to
            // 4.
            return inning == 1 || inning == 4 || inning == 7 || inning == 9;
        }

        public static int LastShownKoshienOpening() {
            // Returns the season id last recorded by ShownKoshienOpening, or 0 when nothing has
            // been stored.
            return PlayerPrefs.GetInt("kwt_shown_koshien", 0);
        }
        public static void ShownKoshienOpening(int seasonId) {
            // Saves immediately so the value persists even if the app exits before the next save.
            PlayerPrefs.SetInt("kwt_shown_koshien", seasonId);
            PlayerPrefs.Save();
        }
        public KoshienHistoryScene.HistoryType historyType { get; set; }
        public ChampionHistoryData championHistoryData { get; set; }

        public TeamRankingNormalData ownTeamRanking { get; private set; }
        public PagerData teamRankingPager { get; private set; }

        public int interleagueTeamRankingRevisionId {
            get {
                // A null revision, as left by ClearTeamRankingDatas, reads as 0.
                return _interleagueTeamRankingRevisionId != null ? (int)_interleagueTeamRankingRevisionId : 0;
            }
            private set {
                _interleagueTeamRankingRevisionId = value;
            }
        }

        public void ClearTeamRankingDatas() {
            // Resets the cached pages, own ranking, pager and revision together, so the next
            // response starts a fresh set.
            _teamRankingPages.Clear();
            _interleagueTeamRankingRevisionId = null;
            ownTeamRanking = null;
            teamRankingPager = null;
        }

        /// <summary>
        /// Ranking rows keyed by page number. A response for a page already stored replaces it.
        /// </summary>
        private Dictionary<int, List<TeamRankingData>> _teamRankingPages = new Dictionary<int, List<TeamRankingData>>();
        private int? _interleagueTeamRankingRevisionId = 0;

        public void StoreTeamRankingResponse(Obtero.Models.Data.Response.InterleagueTeamRankingResponse response) {
            // The page goes under pager.currentPage, while the pager, own ranking and revision
            // always come from the most recent response.
            _teamRankingPages[response.pager.currentPage] = response.teamRankings;
            teamRankingPager = response.pager;
            ownTeamRanking = response.interleagueTeamRanking;
            _interleagueTeamRankingRevisionId = response.interleagueRankingRevisionId;
        }

        public List<TeamRankingData> GetTeamRankingPageData(int page) {
            return _teamRankingPages.ContainsKey(page) ? _teamRankingPages[page] : null;
        }

        public int GetTeamRankingPageNo(int sortOrder) {
            if (sortOrder < 0) {
                return -1;
            }

            // Pages are treated as 30 rows each. sortOrder 0 to 29 gives page 1, 30 to 59 gives
            // page 2, and a negative value gives -1.
            return sortOrder / 30 + 1;
        }

        public int GetTeamRankingPageRows(int page) {
            List<TeamRankingData> teamRankings = GetTeamRankingPageData(page);
            // A page not yet stored reports 0 rows.
            return teamRankings != null ? teamRankings.Count : 0;
        }

        public BlockRankingNormalData ownBlockRanking { get; private set; }
        public PagerData blockRankingPager { get; private set; }
        public List<AdditionalKoshienSpotData> additionalKoshienSpots { get; private set; }

        /// <summary>
        /// ブロック内の枠の人数
        /// </summary>
        public int GetAdditionalKoshienSpotNum(long rank) {
            // Returns the num of the first spot whose interleagueBlockRank matches, or 0 when
            // nothing matches or no block ranking response has been stored.
            if (additionalKoshienSpots != null) {
                foreach (AdditionalKoshienSpotData spot in additionalKoshienSpots) {
                    if (spot.interleagueBlockRank == rank) {
                        return spot.num;
                    }
                }
            }
            return 0;
        }

        public int intereagueBlockRankingRevisionId {
            get {
                return _intereagueBlockRankingRevisionId != null ? (int)_intereagueBlockRankingRevisionId : 0;
            }
            private set {
                _intereagueBlockRankingRevisionId = value;
            }
        }

        /// <summary>
        /// Resets the block ranking cache. additionalKoshienSpots is left as it is until the next
        /// stored response replaces it.
        /// </summary>
        public void ClearBlockRankingDatas() {
            _blockRankingPages.Clear();
            _intereagueBlockRankingRevisionId = null;
            ownBlockRanking = null;
            blockRankingPager = null;
        }

        private Dictionary<int, List<BlockRankingData>> _blockRankingPages = new Dictionary<int, List<BlockRankingData>>();
        private int? _intereagueBlockRankingRevisionId = 0;

        public void StoreBlockRankingResponse(Obtero.Models.Data.Response.InterleagueBlockRankingResponse response) {
            // Like StoreTeamRankingResponse, but it also replaces additionalKoshienSpots with the
            // response's list.
            _blockRankingPages[response.pager.currentPage] = response.blockRankings;
            blockRankingPager = response.pager;
            ownBlockRanking = response.interleagueBlockRanking;
            _intereagueBlockRankingRevisionId = response.interleagueRankingRevisionId;
            additionalKoshienSpots = response.additionalKoshienSpots;
        }

        public List<BlockRankingData> GetBlockRankingPageData(int page) {
            return _blockRankingPages.ContainsKey(page) ? _blockRankingPages[page] : null;
        }

        public int GetBlockRankingPageNo(int sortOrder) {
            if (sortOrder < 0) {
                return -1;
            }

            // Same arithmetic as GetTeamRankingPageNo. For example, sortOrder 65 gives page 3.
            return sortOrder / 30 + 1;
        }

        public int GetBlockRankingPageRows(int page) {
            List<BlockRankingData> blockRankings = GetBlockRankingPageData(page);
            return blockRankings != null ? blockRankings.Count : 0;
        }

        public List<SeasonGameArchiveData> seasonGameArchives { get; set; }

        public bool alreadyGetMostOldSeasonGameArchives { get; set; }

        /// <summary>
        /// マッチング後か
        /// </summary>
        /// <returns></returns>
        public static bool IsAfterMatching() {
            // Checks for a missing response first, so this is safe to call before the game list
            // has loaded.
            return MyUserData.Instance.gameListResponse != null && MyUserData.Instance.gameListResponse.scheduleStatus == GameData.ScheduleStatus.AfterMatching;
        }
    }
}
