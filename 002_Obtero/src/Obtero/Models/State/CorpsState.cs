/*
 * State for the club ("corps") raid mini game. It extends MiniGameState with the player, ally,
 * enemy and boss data, fever and charge points, and the last fetched sequence numbers. Player and
 * ability type live inside a CorpsInitData kept in the base class's _initialData. The two key
 * properties give the names used for the initial and state resume data, and the static restore and
 * delete methods pass the same names. Several members are marked JsonIgnore and so are left out of
 * JSON serialization.
 */
using System;
using System.Collections.Generic;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Newtonsoft.Json;

namespace Obtero.Models.State {

    /// <summary>
    /// 部活の状態
    /// </summary>
    public class CorpsState : MiniGameState {

        public enum CorpsStageState {
            None,
            Animating,
            Gaming,
        }

        /// <summary>
        /// チーム対抗戦 部活のポーリング不要になったためintervalを追加
        /// </summary>
        public const float defaultPollingTimeInterval = 30.0f;
        /// <summary>
        /// チーム対抗戦 部活のポーリングのintervalをキャッシュするプロパティ
        /// </summary>
        [JsonIgnore]
        public float pollingTimeInterval;

        /// <summary>
        /// ステージの状態
        /// </summary>
        public CorpsStageState corpsStageState;

        /// <summary>
        /// 開始済みかどうか
        /// </summary>
        public bool isStarted;

        /// <summary>
        /// ステージ背景ID
        /// </summary>
        public int stageBackgroundId;

        /// <summary>
        /// プレイヤーID
        /// </summary>
        [JsonIgnore]
        public long? playerId;

        /// <summary>
        /// 最後に取得した部活アクションの連番
        /// </summary>
        [JsonIgnore]
        public int? lastUserCorpsActionSeqNumber;

        /// <summary>
        /// 最後に取得した部活ドロップアイテムの連番
        /// </summary>
        [JsonIgnore]
        public int? lastUserCorpsDropItemSeqNumber;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CorpsState() : base() {
            // Replaces the base initial data with a CorpsInitData, which the private initialData
            // getter depends on for its cast.
            initialData = new CorpsInitData();
            corpsInfo = new CorpsInfo();
            // The interval starts at 30.0 and can be changed at run time. Being JsonIgnore, it is
            // not serialized with the state.
            pollingTimeInterval = defaultPollingTimeInterval;
        }

        // データモデル
        [JsonIgnore]
        public bool reentryRequired { get; set; }
        public CorpsInfo corpsInfo {get; set;}
        [JsonIgnore]
        public override MiniGameInfo miniGame {
            get {
                // The base class reaches the raid info through this override.
                return corpsInfo;
            }
        }

        /// <summary>
        /// 初期データ
        /// </summary>
        private CorpsInitData initialData {
            get {
                // An explicit cast, so a non-CorpsInitData value here throws InvalidCastException.
                return (CorpsInitData)_initialData;
            }
            set {
                _initialData = value;
            }
        }
        
        /// <summary>
        /// プレイヤーのレベルやアバターなどを含んだデータ
        /// </summary>
        [JsonIgnore]
        public PlayerLargeData player { 
            get {
                return initialData.player;
            }

            set {
                // abilityType is reset when the old or new player is null or the ids differ.
                // Replacing player id 5 with newer data for id 5 keeps the ability type, while
                // switching from id 5 to id 7 sets it to null.
                if ( (initialData.player == null) || (value == null) || (initialData.player.id != value.id) ) {
                    abilityType = null;
                }

                // Assigned after the check because the check must compare against the previous
                // player.
                initialData.player = value;
            }
        }

        [JsonIgnore]
        public override PlayerAvatarAnimationData playerAvatarAnimationData {
			get {
                // Builds new animation data from the current player on every read, using the
                // Normal costume.
                return PlayerAvatarAnimationData.Create<PlayerLargeData>(player, PlayerAvatarAnimationData.CostumeType.Normal);
			}
		}

        /// <summary>
        /// ひとつ前のPlayerLargeData
        /// </summary>
        [JsonIgnore]
        public PlayerLargeData beforePlayer { get; set; }

        /// <summary>
        /// アバターの能力値
        /// </summary>
        [JsonIgnore]
        public AbilityType? abilityType {
            get {
                // Stored in the CorpsInitData rather than on this object, so it travels with the
                // initial data.
                return initialData.abilityType;
            }
            set {
                initialData.abilityType = value;
            }
        }

        /// <summary>
        /// ボスフィーバーポイント
        /// </summary>
        public TeamEventFeverPointDetailData bossFeverPoint { get; set; }

        /// <summary>
        /// ユーザーチャージポイント
        /// </summary>
        public UserEventChargePointDetailData userChargePoint { get; set; }

        /// <summary>
        /// TeamCorpsRaid情報
        /// </summary>
        public TeamCorpsRaidData currentTeamCorpsRaid { get; set; }
        [JsonIgnore]
        public TeamCorpsRaidData pastTeamCorpsRaid { get; set; }
        [JsonIgnore]
        public override List<PlayerAvatarAnimationData> alliesAvatarAnimationData {
            get {
                // A new list is built on each read, one entry per corpsAllies element in the same
                // order.
                List<PlayerAvatarAnimationData> ret = new List<PlayerAvatarAnimationData>();
                
                foreach( CorpsAllyData ally in corpsAllies) {
                    PlayerAvatarAnimationData param = PlayerAvatarAnimationData.Create<CorpsAllyData>(ally, PlayerAvatarAnimationData.CostumeType.Normal);
                    ret.Add(param);
                }

                return ret;
            }
        }
        [JsonIgnore]
        public List<UserCorpsActionData> corpsActions = new List<UserCorpsActionData>();
        [JsonIgnore]
        public List<UserCorpsDropItemData> corpsDropItems = new List<UserCorpsDropItemData>();
        [JsonIgnore]
        public List<CorpsAllyData> corpsAllies = new List<CorpsAllyData>();
        /// <summary>
        /// Unlike the action, drop item and ally lists, the enemy list has no JsonIgnore and is
        /// serialized with the state.
        /// </summary>
        public List<TeamCorpsRaidEnemyData> corpsEnemies = new List<TeamCorpsRaidEnemyData>();

        /// <summary>
        /// corpsの部室画面で使うボスの情報
        /// </summary>
        public TeamCorpsRaidEnemyData bossEnemy { get; set; }

        /// <summary>
        /// ボスの出現状態
        /// </summary>
        public bool hasBossNow { get; set; }

        /// <summary>
        /// 現在戦闘中のenemyがボスか否か
        /// 各ステージ最少行動までに倒せると通常戦からボス戦に変わる
        /// </summary>
        public bool isFightingBoss { get; set; }

        /// <summary>
        /// 通常戦がなくてボスだけ出現しますよ的なイベント対策
        /// </summary>
        public bool isBossOnly { get; set; }

        /// <summary>
        /// Corps0.7で行われるミニバトルの際などに、ItemのProperty情報が更新される可能性がある。
        /// TOP画面遷移時にはUserItemsLargeを再度取得する事で対応する。
        /// </summary>
        [JsonIgnore]
        public List<UserItemLargeData> updatedUserItems { get; set; }

        /// <summary>
        /// 追加された能力成長値
        /// </summary>
        [JsonIgnore]
        public int additionalAbilityPoint { get; set; }
        
        /// <summary>
        /// ランクアップしたかどうか
        /// </summary>
        [JsonIgnore]
        public bool isRankup {get { return ( player != null && beforePlayer != null && player.rank > beforePlayer.rank); } }

        public override string initialDataExportKey {
            get {
                // Must stay equal to the first name passed in RestoreFromResumeData and
                // DeleteResumeData below.
                return "corpsInitial";
            }
        }

        public override string stateExportKey {
            get {
                // Must stay equal to the second name passed in RestoreFromResumeData and
                // DeleteResumeData below.
                return "corpsState";
            }
        }

        public void SaveResumeInitialData() {
            // Fixes the generic base method to CorpsInitData.
            SaveResumeInitialData<CorpsInitData>();
        }

        /// <summary>
        /// 中断した時の状態を保存
        /// </summary>
        public override void SaveResumeData() {
            SaveResumeData<CorpsState>();
        }

        /// <summary>
        /// 中断時に保存したデータから状態を復元
        /// </summary>
        /// <returns></returns>
        public static CorpsState RestoreFromResumeData() {
            // Both key strings repeat the values of initialDataExportKey and stateExportKey. A
            // static method cannot read those instance properties.
            return RestoreFromResumeData<CorpsInitData, CorpsState>("corpsInitial", "corpsState");
        }

        public static void DeleteResumeData() {
            DeleteResumeData("corpsInitial", "corpsState");
        }

        public bool HaveEnemy(long enemyId) {
            // Matches enemyId against the ids in corpsEnemies.
            return corpsEnemies.Exists(m => {
                return m.id == enemyId;
            });
        }

        public bool IsBossFeverMax() {
            // A missing or expired fever point counts as not full. Otherwise the gauge is full
            // once point reaches maxPoint.
            if (bossFeverPoint == null) {
                return false;
            }
            if (bossFeverPoint.IsExpired()) {
                return false;
            }
            return bossFeverPoint.point >= bossFeverPoint.maxPoint;
        }

        /// <summary>
        /// ボス出現条件（ゲージMAX）達成後の残り時間（文字列形式）
        /// </summary>
        /// <returns></returns>
        public string GetBossFeverRemainTimeText() {
            // The remaining time is shown only while the gauge is full. Otherwise the text is
            // "00:00".
            if (IsBossFeverMax()) {
                return bossFeverPoint.GetRemainTimeText();
            }
            return "00:00";
        }

        /// <summary>
        /// ボス出現条件事前準備期間のチームイベント応援を取得
        /// </summary>
        /// <returns></returns>
        public TeamEventCheerLargeData GetBossHuntingTime() {
            // Looks up the BossHuntingTime cheer through the base class helper and returns null
            // when none is found.
            return GetEnableTeamEventCheer(TeamEventCheerLargeData.Type.BossHuntingTime, false);
        }

        /// <summary>
        /// 現在、ボス事前準備中かどうか
        /// </summary>
        /// <returns></returns>
        public bool IsBossHuntingTime() {
            // A missing cheer means no boss hunting time. Otherwise the cheer's own IsEnable
            // decides.
            var bossHuntingTimeCheer = GetBossHuntingTime();
            if (bossHuntingTimeCheer == null) {
                return false;
            }
            return bossHuntingTimeCheer.IsEnable();
        }

        /// <summary>
        /// ボス事前準備の残り時間を取得
        /// </summary>
        /// <returns></returns>
        public string GetBossHuntingRemainTimeText() {
            // Matches GetBossFeverRemainTimeText: "00:00" outside the period.
            if (IsBossHuntingTime()) {
                return GetBossHuntingTime().GetRemainTimeText();
            }
            return "00:00";
        }

        public override bool IsAfterMiniGameRivalDead() {
            // Reads corpsInfo.afterTeamCorpsRaidEnemy directly. The rival counts as dead when its
            // remaining life is zero or less.
            return corpsInfo.afterTeamCorpsRaidEnemy.remainLife <= 0;
        }

        public override bool IsReentryRequired() {
            // Adds nothing to the base check.
            return base.IsReentryRequired();
        }

    }

}
