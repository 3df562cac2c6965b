/*
 * Holds the serializable state of a dungeon event stage, extending EventStageState. It covers
 * floor choice, battle progress, cheer allies, reward counters, revival data and the BP
 * multipliers. It is saved and restored as resume data under the "dungeonInitial" and
 * "dungeonState" keys, and JsonIgnore keeps derived and per-run values out of the saved JSON. The
 * ratio methods multiply float fields that default to 0, so they return 0 until those fields are
 * set. SetBattleBpRatio fills the hero time and card factors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Beltelio;
using Obtero.Models.Data;
using Newtonsoft.Json;
using UnityEngine;

namespace Obtero.Models.State
{
    public class DungeonState : EventStageState
    {
        public DungeonInfo dungeonInfo;
        public DungeonSettings.ServiceState serviceState;

        public const float defaultPollingTimeInterval = 30f;

        /// <summary>
        /// Starts with empty dungeon and init data and a polling interval of 30 seconds.
        /// </summary>
        public DungeonState()
        {
            dungeonInfo = new DungeonInfo();
            initialData = new EventStageInitData();
            pollingTimeInterval = defaultPollingTimeInterval;
        }

        public int floorType { get; set; }
        private int _selectedFloor;

        /// <summary>
        /// Any value of 0 or below counts as unset. The getter then replaces it with
        /// canEnterMaxFloor and stores that, so an unset floor with canEnterMaxFloor 7 reads as 7
        /// from then on.
        /// </summary>
        public int selectedFloor
        {
            get
            {
                if (_selectedFloor <= 0)
                {
                    // 未探索の場合は未開示のフロアを含まない、ギリギリ挑戦できる最大値を返すようにしておく
                    _selectedFloor = dungeonInfo.canEnterMaxFloor;
                }

                return _selectedFloor;
            }
            set
            {
                _selectedFloor = value;
            }
        }

        public bool useBraveMode { get; set; }
        public int battleIndex { get; set; }
        public int battleCommandIndex { get; set; }
        
        [JsonIgnore]
        public int battleCommandCount
        {
            // Counts floorBattleDatas. If the list is null, it logs an error and returns 0.
            get
            {
                if (dungeonInfo.floorBattleDatas != null)
                {
                    return dungeonInfo.floorBattleDatas.Count;
                }
                else
                {
                    Debug.LogError("Battle's data is null");
                    return 0;
                }
            }
        }
        public DungeonPlayerData dungeonPlayer { get; set; }
        public DungeonPlayerData tempDungeonPlayer { get; set; }
        public int teammateCount { get; set; }

        public List<DungeonAllyData> cheerAllyList { get; set; }

        public int partyPlayerCount
        {
            // The player plus the cheer allies: a null list gives 1, and three allies give 4.
            get
            {
                if (cheerAllyList == null)
                {
                    return 1;
                }
                else
                {
                    return cheerAllyList.Count + 1;
                }
            }
        }

        // 強化素材のデータをJsonに保存しないように
        [JsonIgnore]
        public List<DungeonDropItemData> dropItemList { get; set; }
        // 軌跡経験値入手データもJsonに保存しないように
        [JsonIgnore]
        public GameItemExperienceData gameItemExperience { get; set; }

        public bool isFloorClear { get; set; }

        public int playedFloor { get; set; }
        public bool hasBossInMaxFloor { get; set; }

        // 遺跡関連の上昇係数
        public float gameItemBpRatio { get; set; }
        public int? bpUpGameItemId { get; set; }
        public float gameItemComboRatio { get; set; }

        [JsonIgnore]        
        public float gameItemComboPercentage
        {
            // Turns the stored fraction into a percentage, so 0.15 becomes 15.
            get
            {
                return gameItemComboRatio * 100f;
            }
        }
        public int? comboGameItemId { get; set; }

        // 応援機能の係数
        public float allyCheerRatio { get; set; }

        // モンスター討伐の係数
        public float bpBreakRatio { get; set; }
        // ヒーロータイムの係数
        public float battleHeroTimeRatio { get; set; }
        // チームイベントカードの係数
        public float battleBpCardRatio { get; set; }

        // 遺跡関連
        public UserGameItemLargeData selectedGameItem { get; set; }
        public bool hasOpenedGameItemWindow { get; set; }

        // 報酬関連
        public int commonChestCount { get; set; }
        public int silverChestCount { get; set; }
        public int goldenChestCount { get; set; }

        public int beforeCoin { get; set; }
        public int getCoin { get; set; }
        public int getBp { get; set; }

        [JsonIgnore]
        public bool bpBreakAnimationPlayed { get; set; }

        // 再挑戦関連
        public int revivalNeedPhysical { get; set; }
        public bool isRevival { get; set; }
        public int revivalCount { get; set; }
        public List<DungeonBattleMonsterData> monstersBeforeRivival { get; set; }

        public bool HasBossInSelectedFloor()
        {
            // True only when the highest enterable floor has a boss and it is the selected floor.
            return hasBossInMaxFloor && selectedFloor == dungeonInfo.canEnterMaxFloor;
        }

        public bool isEnableGoldStageForGame { get; set; }

        #region calculation

        public TeamEventCheerLargeData GetHeroTimeCheer()
        {
            return GetEnableTeamEventCheer(TeamEventCheerLargeData.Type.DungeonHeroTime);
        }

        // チームフィーバーは残り時間あるか
        public bool IsEnableTeamCheerBonus()
        {
            TeamEventCheerLargeData cheerData = GetHeroTimeCheer();

            if (cheerData == null)
            {
                return false;
            }

            return cheerData.IsEnable();
        }

        /// <summary>
        /// Falls back to the current time when there is no hero time cheer.
        /// </summary>
        public DateTime TeamTimeExpiredAt()
        {
            TeamEventCheerLargeData cheerData = GetHeroTimeCheer();

            if (cheerData != null)
            {
                return cheerData.expiredAt;
            }
            return Beltelio.Util.DateTimeUtil.Now;
        }

        public bool IsFloorFinished()
        {
            // For example, with 5 battles on the floor, the floor counts as finished once
            // battleIndex reaches 5.
            if (battleIndex >= dungeonInfo.totalBattleNumber)
            {
                return true;
            }

            return false;
        }

        public void AddPlayerExp(int exp)
        {
            // Adds to tempDungeonPlayer, not dungeonPlayer. It throws if tempDungeonPlayer is
            // null.
            int currentExp = tempDungeonPlayer.currentExp;
            currentExp += exp;
            tempDungeonPlayer.currentExp = currentExp;
        }

        // ダンジョン開始後に保存するもの
        public void SaveGameState()
        {
            // Copies player into beforePlayer, then records the last open term's number along with
            // the user and team BP totals for that term.
            EventTermLargeData currentTerm = dungeonInfo.GetLastOpenTermData();
            beforePlayer = player;
            dungeonInfo.initTermNumber = currentTerm.termNumber;
            dungeonInfo.initUserPoint = dungeonInfo.GetTermTotalPoint(Const.EventPointType.BP, currentTerm.termNumber);
            dungeonInfo.initTeamPoint = dungeonInfo.GetTeamTermTotalPoint(Const.EventPointType.BP, currentTerm.termNumber);
        }
        #endregion

        #region drop item

        public int GetDropItemCount(int grade)
        {
            return GetDropItemCount((DungeonDropItemData.DropItemGrade)grade);
        }

        public int GetDropItemCount(DungeonDropItemData.DropItemGrade grade)
        {
            if (dropItemList == null)
            {
                return 0;
            }
            // A null list counts as zero. Otherwise only the drops whose grade matches are
            // counted.
            var tempList = dropItemList.FindAll(a => a.GetDropItemGrade() == grade);
            return (tempList != null) ? tempList.Count : 0;
        }


        #endregion

        #region 応援ボーナス関連

        public bool ContainsCheerAlly(DungeonAllyData allyData)
        {
            if (cheerAllyList == null)
            {
                return false;
            }
            // Allies are matched by userId, not by reference.
            DungeonAllyData alreadyExistsAllyData = cheerAllyList.Find(a => a.userId == allyData.userId);

            if (alreadyExistsAllyData == null)
            {
                Debug.Log(allyData.userId + " ally not exists");
                return false;
            }
            else
            {
                Debug.Log(allyData.userId + " ally exists");
                return true;
            }
        }

        public bool AddCheerAlly(DungeonAllyData allyData)
        {
            if (cheerAllyList == null)
            {
                cheerAllyList = new List<DungeonAllyData>();
            }

            // Allows at most 5 allies and no repeated userId. Each accepted ally adds 0.03 to
            // allyCheerRatio, so five allies give 0.15, which becomes a 1.15 factor in the ratio
            // methods.
            if (cheerAllyList.Count < 5 && !ContainsCheerAlly(allyData))
            {
                cheerAllyList.Add(allyData);
                allyCheerRatio += 0.03f;
                return true;
            }

            return false;
        }
        #endregion

        #region 係数関連

        // モンスターを倒した時に使用する
        public float GetBpUpRatioFromMonster()
        {
            // For example, a BP break ratio of 2 during a 1.5 hero time gives 3.
            float ratio = bpBreakRatio * battleHeroTimeRatio;
            return ratio;
        }

        // リザルト表示の際などに使用する基本的な係数計算
        public float GetBpUpRatioToFinal()
        {
            // For example, 1.2 × 1 × (1 + 0.09) gives 1.308.
            float ratio = gameItemBpRatio;        // 遺跡ボーナス
            ratio *= battleBpCardRatio;         // チーム遺跡ポイントアップ
            ratio *= (1 + allyCheerRatio);         // 応援ボーナス

            return ratio;
        }

        // 今のフィーバーと今のBPブレイクで使用する
        public float GetBpUpTotalRatio()
        {
            // For example, 2 × 1.2 × 1.5 × 1 × (1 + 0.06) gives 3.816.
            float ratio = bpBreakRatio * gameItemBpRatio;       // BPブレイク * 遺跡ボーナス
            ratio *= battleHeroTimeRatio * battleBpCardRatio;   // ヒーロータイム * チーム遺跡ポイントアップ
            ratio *= (1 + allyCheerRatio);                      // 応援ボーナス

            return ratio;
        }

        public void SetBattleBpRatio()
        {
            // ヒーロータイム中であればその効果を反映
            TeamEventCheerLargeData heroTimeCheerData = GetHeroTimeCheer();
            // Without a cheer, each factor is set to 1 so it leaves the products unchanged.
            if (heroTimeCheerData != null)
            {
                battleHeroTimeRatio = heroTimeCheerData.ratio;
            }
            else
            {
                battleHeroTimeRatio = 1;
            }

            var teamCheerDetailData = GetCacheTeamEventCheer();
            if (teamCheerDetailData != null)
            {
                battleBpCardRatio = teamCheerDetailData.ratio;
            }
            else
            {
                battleBpCardRatio = 1f;
            }
        }

        #endregion

        protected override EventStageInitData initialData
        {
            get
            {
                // The "as" cast returns null if the stored object is not EventStageInitData.
                return _initialData as EventStageInitData;
            }
            set
            {
                _initialData = value;
            }
        }

        public override MiniGameInfo miniGame
        {
            get { return dungeonInfo; }
        }

        public override string initialDataExportKey
        {
            get { return "dungeonInitial"; }
        }

        public override string stateExportKey
        {
            get { return "dungeonState"; }
        }

        public override void SaveResumeData()
        {
            this.SaveResumeData<DungeonState>();
        }

        public void SaveResumeInitialData()
        {
            this.SaveResumeInitialData<EventStageInitData>();
        }

        public static DungeonState RestoreFromResumeData()
        {
            // These literal keys must match initialDataExportKey and stateExportKey, or the
            // restore will not find the data that the save wrote.
            return ResumableState.RestoreFromResumeData<EventStageInitData, DungeonState>("dungeonInitial", "dungeonState");
        }

        public static void DeleteResumeData()
        {
            ResumableState.DeleteResumeData("dungeonInitial", "dungeonState");
        }
    }
}
