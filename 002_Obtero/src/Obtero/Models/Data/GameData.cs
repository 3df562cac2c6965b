/*
 * Extends the minimal game record with full match data from JSON: both teams, interleague block
 * rankings, runs, the game player, any Koshien game and practice rewards. Most checks branch on
 * whether koshienGame is set and, if so, whether it is the final for this game's season and
 * league. That decides the title text and whether the batting-order and play-ball scenes play. A
 * static part picks the character's speech for the game top screen from schedule status, Koshien
 * state, read state and the pitching flag. Merge copies GameMinimumData fields onto this object.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using Obtero.Common;

namespace Obtero.Models.Data
{
    [Serializable]
    public class GameData : GameMinimumData
    {
        // ゲームインデックス
        [JsonProperty("game_index")]
        public int gameIndex;

        // 結果状態
        [JsonProperty("result_status")]
        public int resultStatus;

        [JsonProperty("runs")]
        public List<int> runs;

        // 自チーム
        [JsonProperty("team")]
        public TeamLargeData team;

        [JsonProperty("interleague_block_ranking")]
        public BlockRankingNormalData interleagueBlockRanking;

        // 敵チーム
        [JsonProperty("other_team")]
        public TeamLargeData otherTeam;

        [JsonProperty("other_interleague_block_ranking")]
        public BlockRankingNormalData otherInterleagueBlockRanking;
      
        // ゲーム参照先
        [JsonProperty("game_player")]
        public GamePlayerMinimumData gamePlayer;

        // 甲子園ゲーム
        [JsonProperty("koshien_game")]
        public KoshienGameLargeData koshienGame;

        // 練習試合追加報酬
        [JsonProperty("practice_game_incentives")]
        public List<GameProductData> practiceGameIncentives;

        #region コンストラクタ
        public GameData()
        {
        }
        #endregion

        /// <summary>
        /// ゲームの結果を取得する
        /// </summary>
        [JsonIgnore]
        public GameResultStatus gameResultStatus {
            // The raw JSON int is cast directly. Values 0 to 3 map to the named results, and any
            // other number becomes an unnamed GameResultStatus.
            get { return (GameResultStatus)resultStatus; }
        }

        /// <summary>
        /// チュートリアルゲーム参照フラグ
        /// </summary>
        [JsonIgnore]
        public bool isTutorialGame {
            // Not serialized; it is false until a caller sets it at runtime.
            get;
            set;
        }

        /// <summary>
        /// 自身の試合であるか（対戦チームがMyUserDataのTeamのIDと一致してるもの）を判定する
        /// </summary>
        /// <returns><c>true</c> 自身の試合である
        /// <c>false</c> 自身の試合でない</returns>
        public bool IsMyGame() {
            // Both team and otherTeam must be set. The result is true when either side's id equals
            // the user's teamId.
            return this.team.id == MyUserData.Instance.teamId || this.otherTeam.id == MyUserData.Instance.teamId;
        }

        /// <summary>
        /// 甲子園トーナメントの試合であるかを判定する
        /// </summary>
        /// <returns><c>true</c> 甲子園トーナメントの試合である
        /// <c>false</c> 通常試合</returns>
        public bool IsKoshienGame() {
            return this.koshienGame != null;
        }

        /// <summary>
        /// 現在の日付からしてこの試合が甲子園トーナメントの現在の決勝戦と一致するかを判定する
        /// </summary>
        /// <returns><c>true</c> 甲子園トーナメント決勝戦の試合である
        /// <c>false</c> 甲子園トーナメント決勝戦ではない</returns>
        public bool IsKoshienFinalGame() {
            // Passes this game's seasonId and leagueId to koshienGame. A game without koshienGame
            // is never a final.
            return (this.koshienGame != null) ? this.koshienGame.IsFinalGame(this.seasonId, this.leagueId) : false;
        }

        /// <summary>
        /// 現在の日付からしてこの試合が甲子園トーナメントの現在の準決勝と一致するかを判定する
        /// </summary>
        /// <returns><c>true</c> 甲子園トーナメント準決勝の試合である
        /// <c>false</c> 甲子園トーナメント準決勝ではない</returns>
        public bool IsKoshienSemiFinalGame() {
            // Same pattern as the final check: without koshienGame, this and the semi-semi-final
            // check both return false.
            return (this.koshienGame != null) ? this.koshienGame.IsSemiFinalGame(this.seasonId, this.leagueId) : false;
        }

        /// <summary>
        /// 現在の日付からしてこの試合が甲子園トーナメントの現在の準準決勝と一致するかを判定する
        /// </summary>
        /// <returns><c>true</c> 甲子園トーナメント準準決勝の試合である
        /// <c>false</c> 甲子園トーナメント準準決勝ではない</returns>
        public bool IsKoshienSemiSemiFinalGame() {
            return (this.koshienGame != null) ? this.koshienGame.IsSemiSemiFinalGame(this.seasonId, this.leagueId) : false;
        }

        /// <summary>
        /// 公開済みの試合かを判定する
        /// </summary>
        /// <returns><c>true</c> 既に公開されている試合
        /// <c>false</c> 公開されていない試合</returns>
        public bool IsAlreadyOpenGame() {
            // Compares the numeric gameStatus with 1, so status 0 counts as not open and every
            // value from 1 up counts as open.
            return (1 <= (int)this.gameStatus);
        }

        /// <summary>
        /// 練習試合かを判定する
        /// </summary>
        /// <returns><c>true</c> 練習試合である
        /// <c>false</c> 練習試合ではない</returns>
        public bool isPractice {
            get {
                return this.type == GameData.GameType.Practice;
            }
        }

        /// <summary>
        /// リーグ混合系かを判定する
        /// </summary>
        /// <returns><c>true</c> リーグ混合系
        /// <c>false</c> リーグ混合系ではない</returns>
        public bool isInterleagueType {
            get {
                // Uses the IsInterleagueType extension on the game type, whereas
                // isInterleagueShowcase compares against the single Showcase value.
                return this.type.IsInterleagueType();
            }
        }

        /// <summary>
        /// 交流戦お披露目戦かを判定する
        /// </summary>
        /// <returns><c>true</c> 交流戦お披露目戦
        /// <c>false</c> 交流戦お披露目戦ではない</returns>
        public bool isInterleagueShowcase {
            get {
                return this.type == GameType.InterleagueShowcase;
            }
        }

        /// <summary>
        /// 試合が開始しているかどうかを取得する
        /// </summary>
        /// <returns>
        /// bool
        /// </returns>
        public bool IsPlayed()
        {
            // 1 ~ 9回
            if (0 < this.currentInning)
            {
                // 通常の試合か甲子園決勝戦
                if (!this.IsKoshienGame() || this.IsKoshienFinalGame())
                {
                    // Any inning above 0 counts as started for a normal game or a Koshien final.
                    // For example, inning 1 returns true here.
                    return true;
                }
            }

            // 1 ~ 3回で甲子園の試合
            if (3 < this.currentInning && this.IsKoshienGame() && !this.IsKoshienFinalGame())
            {
                // A non-final Koshien game counts as started only once currentInning passes 3.
                // Inning 2 gives false and inning 4 gives true.
                return true;
            }

            // Inning 0 or below always ends here, as does a non-final Koshien game up to inning 3.
            return false;
        }

        /// <summary>
        /// １回の攻撃開始時の打順画面を再生可能かどうかを取得する
        /// </summary>
        /// <param name="inning">
        /// 指定した回</param>
        /// <returns>
        /// bool</returns>
        public bool IsPlayBattingOrder(int inning)
        {
            // 1 ~ 9回 (特殊ルールの為
            // ２回以降がシーズンの通常戦および甲子園の決勝戦の場合は、打順画面は再生しない
            if (1 < inning)
            {
                if (!this.IsKoshienGame() || this.IsKoshienFinalGame())
                {
                    // From inning 2 on, a normal game or Koshien final does not replay the order.
                    // For example, inning 2 of a normal game returns false.
                    return false;
                }
            }

            // 1 ~ 4回
            // 甲子園の場合は、5回以降は打順は再生しない
            if (4 < inning && this.IsKoshienGame() && !this.IsKoshienFinalGame())
            {
                // A non-final Koshien game stops replaying the order after inning 4, so inning 5
                // returns false.
                return false;
            }
            // Reached for inning 1 or lower of any game, and for innings up to 4 of a non-final
            // Koshien game.
            return true;
        }

        /// <summary>
        /// ２回以降のプレイボール前の会話が再生可能かどうかを取得する
        /// </summary>
        /// <param name="inning">
        /// 指定した回</param>
        /// <returns>
        /// bool</returns>
        public bool IsPlayPlayball(int inning)
        {
            // 1 ~ 9回 (特殊ルールの為
            // ２回以降がシーズンの通常戦および甲子園の決勝戦の場合は、攻撃表示を再生しない
            if (1 < inning)
            {
                if (!this.IsKoshienGame() || this.IsKoshienFinalGame())
                {
                    // From inning 2 on, a normal game or Koshien final returns false here.
                    return false;
                }
            }

            // 甲子園の決勝戦以外の試合では攻撃表示は再生しない
            if (this.IsKoshienGame() && !this.IsKoshienFinalGame())
            {
                // A non-final Koshien game returns false at every inning, including inning 1.
                return false;
            }

            // Only inning 1 or lower of a normal game or a Koshien final reaches true.
            return true;
        }

        /// <summary>
        /// Picks the title by precedence: Koshien first, then practice, then showcase, then other
        /// interleague types, with the elimination label as fallback. Koshien section 0 tries the
        /// final, semi-final and semi-semi-final checks in turn and falls back to the section-0
        /// final label. Any other section formats its section name into the elimination label.
        /// </summary>
        public string GetTitle() {

            if (this.koshienGame != null) {
                if (this.koshienGame.section == 0) {
                    if (this.IsKoshienFinalGame()) {
                        return Localization.instance.Get("koshien_final_label_text");
                    } else if (this.IsKoshienSemiFinalGame()) {
                            return Localization.instance.Get("koshien_semifinal_label_text");
                        } else if (this.IsKoshienSemiSemiFinalGame()) {
                            return Localization.instance.Get("koshien_semisemifinal_label_text");
                    }
                    return Localization.instance.Get("koshien_game_title_final_label");
                }
                else {
                    // The section value indexes Const.koshienSectionName directly, so it must lie
                    // within that array's bounds.
                    return string.Format(Localization.instance.Get("koshien_game_title_elimination_label"), Const.koshienSectionName[this.koshienGame.section]);
                }
            }
            else if (this.isPractice) {
                return Localization.instance.Get("game_title_practice_game_label");
            }
            else if (this.isInterleagueShowcase) {
                // Showcase is tested before the general interleague check, so it keeps its own
                // label even where that check would also match.
                return Localization.instance.Get("game_title_showcase_game_label");
            }
            else if (this.isInterleagueType) {
                return Localization.instance.Get("game_title_interleague_game_label");
            }
            return Localization.instance.Get("game_title_elimination_label");
        }

        #region Static Functions
        /// <summary>
        /// ゲームＴＯＰのキャラ画面の吹き出しを取得する
        /// </summary>
        public static CharacterSerifScene.SerifParam GetGameTopCutieSerif(ScheduleStatus scheduleStatus, GameData gameData)
        {
            // Default result, returned whenever no branch returns early. That covers AfterMatching
            // with null gameData and any unlisted status. Like every result here, it is null when
            // no current character or serif is found.
            CharacterSerifScene.SerifParam serifParam = GameData.SetCutieSerifParam("game_top_member_shortage_serif");
            switch(scheduleStatus)
            {
                case ScheduleStatus.Offseason:
                {
                    return GameData.SetCutieSerifParam("game_top_offseason_serif");
                }
                case ScheduleStatus.BeforeMatching:
                {
                    // Before matching, a Koshien-open season takes precedence over an interleague
                    // season, and the general before-matching line comes last.
                    bool koshienSchedule = MasterDataManager.currentSeason.isKoshienOpen;
                    if (koshienSchedule) {
                        return GameData.SetCutieSerifParam("game_top_koshien_before_matching");
                    }
                    else if (MasterDataManager.currentSeason.IsInterleague()) {
                        return GameData.SetCutieSerifParam("game_top_interleague_before_matching");
                    }

                    return GameData.SetCutieSerifParam("game_top_before_matching_serif");
                }
                case ScheduleStatus.AfterMatching:
                {
                    // AfterMatching without gameData breaks out of the switch and returns the
                    // member-shortage default.
                    if(gameData != null)
                    {
                        if (gameData.koshienGame != null) {
                            // For section 0, while the game is not yet shown as complete, the lose
                            // and winner lines are skipped and only the pitching line or the plain
                            // final line can appear.
                            if (gameData.koshienGame.section == 0) {
                                // 未プレイは出さない
                                if (!MyUserData.Instance.gameReadData.IsShownCompleteGame(gameData)) {
                                    if (MyUserData.Instance.gameListResponse.isConsecutivePitching) {
                                        return GameData.SetCutieSerifParam("game_top_consecutive_pitching");
                                    }
                                    return GameData.SetCutieSerifParam("game_top_koshien_final");
                                }
                                // Once the game is shown, a loss outranks the pitching flag. A win
                                // gives the winner line only when IsKoshienFinalGame also holds. A
                                // draw or a non-final win falls through to the pitching and final
                                // lines.
                                if (gameData.gameResultStatus == GameData.GameResultStatus.Lose) {
                                    return GameData.SetCutieSerifParam("game_top_koshien_tournament_lose");
                                }
                                if (gameData.gameResultStatus == GameData.GameResultStatus.Win && gameData.IsKoshienGame() && gameData.IsKoshienFinalGame()) {
                                    return GameData.SetCutieSerifParam("game_top_koshien_final_winner");
                                }
                                if (MyUserData.Instance.gameListResponse.isConsecutivePitching) {
                                    return GameData.SetCutieSerifParam("game_top_consecutive_pitching");
                                }
                                return GameData.SetCutieSerifParam("game_top_koshien_final");
                            }
                            else {

                                // 未プレイは出さない
                                if (!MyUserData.Instance.gameReadData.IsShownCompleteGame(gameData)) {
                                    if (MyUserData.Instance.gameListResponse.isConsecutivePitching) {
                                        return GameData.SetCutieSerifParam("game_top_consecutive_pitching");
                                    }
                                }
                                else {
                                    if (gameData.gameResultStatus == GameData.GameResultStatus.Lose) {
                                        return GameData.SetCutieSerifParam("game_top_koshien_tournament_lose");
                                    }

                                    if (MyUserData.Instance.gameListResponse.isConsecutivePitching) {
                                        return GameData.SetCutieSerifParam("game_top_consecutive_pitching");
                                    }
                                }

                                // Reached when the game is not yet shown and the pitching flag is
                                // off, or when it is shown, not lost, and the flag is off.
                                CharacterSerifScene.SerifParam tournamentParam = GameData.SetCutieSerifParam("game_top_koshien_tournament");
                                if (tournamentParam != null) {
                                    // The tournament serif is used as a format string with the
                                    // round as argument 0. Unlike the other branches, it is stored
                                    // in serifParam and returned after the switch. If it is null,
                                    // the member-shortage default stays.
                                    tournamentParam.serif = string.Format(tournamentParam.serif, gameData.koshienGame.round);
                                    serifParam = tournamentParam;
                                }
                            }
                        } else {
                            // For non-Koshien games, the pitching flag wins. Otherwise a
                            // Koshien-open season gets the practice line, an interleague season
                            // gets its own line, and anything else gets the general game line.
                            if (MyUserData.Instance.gameListResponse.isConsecutivePitching) {
                                return GameData.SetCutieSerifParam("game_top_consecutive_pitching");
                            } else if (MasterDataManager.currentSeason.isKoshienOpen) {
                                return GameData.SetCutieSerifParam("game_top_practice_game_serif");
                            } else if (MasterDataManager.currentSeason.IsInterleague()) {
                                return GameData.SetCutieSerifParam("game_top_interleague_game_serif");
                            }

                            return GameData.SetCutieSerifParam("game_top_game_serif");
                        }
                    }

                    break;
                }
            }

            return serifParam;
        }

        /// <summary>
        /// ゲームＴＯＰのキャラ画面吹き出しパラメーターを整形する
        /// </summary>
        /// <param name="key">
        /// 言語キー</param>
        /// <returns>
        /// CharacterSerifScene.SerifParam
        /// </returns>
        private static CharacterSerifScene.SerifParam SetCutieSerifParam(string key)
        {
            // 設定
            CutieData currentCutie = MyUserData.Instance.GetCurrentCutieData();
            CutieSerifData serifData = null;
            // Returns null when the user has no current character, or when no serif exists for
            // this key and that character's id. Callers pass the null on as their own result.
            if (currentCutie != null)
            {
                serifData = MyUserData.Instance.GetCutieSerifData(key, currentCutie.id);
            }

            if (serifData == null) {
                return null;
            }

            return new CharacterSerifScene.SerifParam(serifData.serif, serifData.expression);
        }
        #endregion

        /// <summary>
        /// Overwrites the twelve GameMinimumData fields listed below from data, which must not be
        /// null. GameData-only fields such as the teams, runs and koshienGame keep their current
        /// values.
        /// </summary>
        public virtual void Merge(GameMinimumData data)
        {
            this.id = data.id;
            this.weatherAttribute = data.weatherAttribute;
            this.currentInning = data.currentInning;
            this.status = data.status;
            this.type = data.type;
            this.announceStarterAt = data.announceStarterAt;
            this.playAt = data.playAt;
            this.startInningAt = data.startInningAt;
            this.lastActionSeqNumber = data.lastActionSeqNumber;
            this.gameIncentiveId = data.gameIncentiveId;
            this.seasonId = data.seasonId;
            this.leagueId = data.leagueId;
        }

        #region Enums
        /// <summary>
        /// Numbering follows result_status, which gameResultStatus casts to this enum.
        /// </summary>
        public enum GameResultStatus
        {
            None = 0,
            Win = 1,
            Lose = 2,
            Draw = 3,
        }

        // 試合種別
        public enum GameType
        {
            // 通常試合
            Normal = 1,
            // 甲子園予選
            Koshien = 2,
            // 練習試合
            Practice = 3,
            // 交流戦試合
            Interleague = 4,
            // 交流戦お披露目戦
            InterleagueShowcase = 5,
        }

        public enum TeamIndex
        {
            BattingFirst = 1,
            BattingLast = 2
        }

        // 日程の状態
        public enum ScheduleStatus
        {
            /// <summary>
            /// GetGameTopCutieSerif branches on these values. Offseason is 0 and is therefore also
            /// the enum default.
            /// </summary>
            Offseason = 0,      // シーズンオフ
            BeforeMatching = 1, // 対戦相手決定前

            AfterMatching = 2,	// 対戦相手決定
        }
        #endregion // Enums
    }
}
