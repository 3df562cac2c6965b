/*
 * Shared game constants: enums with fixed numeric values, limits and counts used by the UI and by
 * validation, item IDs, and fixed arrays that choose ability types or sort options for each kind
 * of list. Two helpers derive values. GetVersionString turns the build's dotted bundle version
 * into a numeric version code, and GetScreenType maps an event minigame to a screen layout.
 * Several enums take their values from other enums by cast, so renumbering one enum shifts the
 * other as well.
 */
using System;
using System.Collections.Generic;

namespace Obtero
{
    public static class Const
    {
        /// <summary>
        /// 天気番号
        /// </summary>
        public enum WeatherAttribute : int
        {
            None = 0, // 該当なし

            // スプレッドシートと同じ
            Sunny = 1, // 晴れ
            Rainy = 2, // 雨
            Cloudy = 3, // 曇り
        }

        /// <summary>
        /// Maps each real weather to an NPC ID. None has no entry, so indexing with None throws
        /// KeyNotFoundException; TryGetValue avoids this. The dictionary is a mutable static field
        /// shared by every caller.
        /// </summary>
        public static Dictionary<Const.WeatherAttribute, int> weatherReporterNpcIDs = new Dictionary<Const.WeatherAttribute, int> {
            { Const.WeatherAttribute.Sunny, 535 },
            { Const.WeatherAttribute.Rainy, 538 },
            { Const.WeatherAttribute.Cloudy, 548 }
        };

        /// <summary>
        /// AbilityExt.GetAbilityValue reads values 1 to 7. None is 0, and it adds nothing when
        /// abilities are summed, so sums over Enum.GetValues can include it.
        /// </summary>
        public enum AbilityType
        {
            None = 0,
            Fielding = 1,
            Power = 2,
            Meet = 3,
            Run = 4,
            Velocity = 5,
            Control = 6,
            BreakingBall = 7,
        }

        /// <summary>
        /// Each list holds four types, and both end with Fielding, the only type that pitchers and
        /// fielders share.
        /// </summary>
        public static readonly AbilityType[] pitcherAbilityTypes = {
            AbilityType.Velocity,
            AbilityType.Control,
            AbilityType.BreakingBall,
            AbilityType.Fielding,
        };

        public static readonly AbilityType[] fielderAbilityTypes = {
            AbilityType.Power,
            AbilityType.Meet,
            AbilityType.Run,
            AbilityType.Fielding,
        };

        // クライアントアプリのバージョンAPI上のコード
        public static string GetVersionString()
        {
            // Example: a bundle version of "1.2.3" splits into three parts and becomes "1.002003".
            // The major part is printed as it is, and the minor and patch parts are each padded to
            // three digits.
            string bundleVersion = new BuildPreference().bundleVersion;
            string[] parts = bundleVersion.Split('.');

            // Each part must parse as an unsigned 16-bit number, or Convert.ToUInt16 throws. A
            // version with fewer than three parts throws IndexOutOfRangeException, and any parts
            // after the third are ignored. A minor or patch part above 999 prints more than three
            // digits; for example, 1.1000.0 gives "1.1000000".
            return string.Format("{0}.{1:000}{2:000}", Convert.ToUInt16(parts[0]), Convert.ToUInt16(parts[1]), Convert.ToUInt16(parts[2]));
        }

        public enum AdVideoPlatformType
        {
            MAIO = 1,
        }

        /// <summary>
        /// 簡易Web広告の報酬タイプ一覧
        /// </summary>
        public enum AdVideoRewardType
        {
            None = 0,
            PokeG = 1,
            BlueTicket = 2,
            HealthRecovery = 3,
            TimeReducing = 4
        }

        /// <summary>
        /// The values are implicit: None is 0, Pitcher 1 and Fielder 2. Reordering the members
        /// changes their numbers.
        /// </summary>
        public enum FieldingPositionType
        {
            None, // なし
            Pitcher, // 投手
            Fielder, // 野手
        }

        /// <summary>
        /// 期間の種別
        /// </summary>
        public enum EventType
        {
            /// <summary>
            /// Numbering starts at 1, so default(EventType) is 0, which is not a declared member.
            /// </summary>
            Campaign = 1, // キャンペーン（アバター）
            Raid = 2, // レイド（個人/団体）
            TeamBattle = 3, // 団体対戦
            Fishing = 4, // 魚釣り
            Derby = 5, // ダービー
            TeamShowdown = 6, // 団体スカウト
            Corps = 7, // 邪球団
            Duel = 8, // 投手対打者
            Meteor = 9, // 流星予報
            Cycling = 10, // 自転車
            Collabo = 11, // コラボ
            Interleague = 12, // マイリーグ
        }

        /// <summary>
        /// ポイント交換で使用するポイントのタイプ
        /// </summary>
        public enum EventPointType
        {
            /// <summary>
            /// The values 4 and 11 are not declared, so the numbers have gaps and cannot be used as
            /// a dense array index.
            /// </summary>
            BP = 1, // BP
            WinPoint = 2, // 勝利数
            KillCount = 3, // 討伐数
            FishSize = 5, // 釣った魚のサイズ
            SuccessCount = 6, // 団体成功数
            DerbySumPoint = 7, // 合計ポイント
            KnockDownPoint = 8, // 撃墜ポイント
            CampMatchScore = 9, // キャンプマッチ
            CampMatchDiff = 10, // キャンプマッチ黒字幅
            ClearedFloor = 12, // クリアフロア
        }

        /// <summary>
        /// イベントミニゲーム
        /// </summary>
        public enum EventMinigameType
        {
            /// <summary>
            /// Members with the same name can have different numbers. For example, TeamBattle is 3
            /// in EventType but 2 here, so convert between the two enums by name, not by cast.
            /// Fishing, TeamShowdown, Corps and Duel have the same numbers in both.
            /// </summary>
            SingleRaid = 1, // シングルレイド
            TeamBattle = 2, // 団体対戦
            TeamMultiRaid = 3, // 団体レイド
            Fishing = 4, // 釣り
            HomerunDerby = 5, // ホームランダービー
            TeamShowdown = 6, // 団体スカウト
            Corps = 7, // 邪球団
            Duel = 8, // 投手対打者
        }

        /// <summary>
        /// Only TeamMultiRaid uses the wide screen. Every other value, including values outside the
        /// enum, gets Narrow.
        /// </summary>
        public static MiniGameScene.Screen GetScreenType(EventMinigameType type)
        {
            if (type == EventMinigameType.TeamMultiRaid) {
                return MiniGameScene.Screen.Wide;
            }
            return MiniGameScene.Screen.Narrow;
        }

        public enum EventTargetType
        {
            Player = 1, // 個人
            Team = 2, // 団体
            PlayerInTeam = 3, // 団体内個人
        }

        /// <summary>
        /// 個人レイド参加者のデータ種別
        /// </summary>
        public enum EventRaidType
        {
            Player = 1, // 個人レイド
            Team = 2, // 団体レイド
            PlayerDerbyPoint = 3, // ダービー獲得ポイント
            DungeonClearedFloor = 4, // ダンジョンクリアフロア
        }

        public enum TrophyType
        {
            None = 0,
            Player = 1,
            Team = 2,
        }

        /// <summary>
        /// The values are explicit and grouped by hundreds: hits and walks below 100, outs in the
        /// 100s, bunts and sacrifice flies in the 200s, steals in the 300s and other plays in the
        /// 400s. A new result therefore needs its own unused number, not a renumbering of the
        /// existing ones.
        /// </summary>
        public enum ScoreBookResult
        {
            None = 0,
            Hit_single = 10,
            Hit_double = 20,
            Hit_triple = 30,

            Homerun = 40,
            Walk = 50,
            Infield_hit = 60,
            Homerun_with_fine_play = 70,

            Strike_out = 100,
            Bounder = 110,
            Fly = 120,
            Error = 130,

            Bunt_success = 200,
            Bunt_fail = 210,

            Sacrifice_fly = 220,

            Steal_success = 300,
            Steal_fail = 310,
            Steal_third_success = 320,
            Steal_third_fail = 330,
            Double_steal_success = 340,
            Double_steal_third_fail = 360,

            Safety_bunt_success = 400,
            Safety_bunt_fail = 410,

            Touch_up_success = 420,
            Touch_up_fail = 430,

            Back_home_success = 440,
            Back_home_fail = 450,

            Fine_play = 460,

            Double_play_success = 470,
            Double_play_fail = 480,
        }

        /// <summary>
        /// 攻撃時の打者の守備位置
        /// </summary>
        public enum AttackGamePosition
        {
            None, // なし
            Batter, // 打者
            FirstBase, // 1塁
            SecondBase, // 2塁
            ThirdBase, // 3塁
        }

        /// <summary>
        /// The values are implicit, from Pitcher 1 through DH 10, with End 11. WishPosition copies
        /// Catcher through DH by cast, so inserting or reordering members here also shifts those
        /// WishPosition values.
        /// </summary>
        public enum DefencePosition
        {
            None, // なし
            Pitcher, // 投手
            Catcher, // 捕手
            First, // 1塁手
            Second, // 2塁手
            Third, // 3塁手
            Short, // 遊撃手
            Left, // 左翼手
            Center, // 中堅手
            Right, // 右翼手
            DH, // 指名打者
            End, // 8人打ちシーズン終了
        }

        /// <summary>
        /// スカウトへの希望ポジション
        /// </summary>
        public enum WishPosition
        {
            /// <summary>
            /// None is 0, and Pitcher has no WishPosition counterpart. Catcher through DH equal
            /// their DefencePosition values, 2 to 10, so a cast between the two enums keeps the
            /// position only within that range. Starter, Relief and Closer lie outside it.
            /// </summary>
            None, // 指定なし
            Catcher = (int)DefencePosition.Catcher, // 捕手
            First = (int)DefencePosition.First, // 1塁手
            Second = (int)DefencePosition.Second, // 2塁手
            Third = (int)DefencePosition.Third, // 3塁手
            Short = (int)DefencePosition.Short, // 遊撃手
            Left = (int)DefencePosition.Left, // 左翼手
            Center = (int)DefencePosition.Center, // 中堅手
            Right = (int)DefencePosition.Right, // 右翼手
            DH = (int)DefencePosition.DH, // 指名打者
            Starter = 11, // 先発
            Relief = 12, // 中継ぎ
            Closer = 13, // 抑え
        }

        public enum ElementalAttribute
        {
            None = 0, // なし
            Red = 1, // 赤属性
            Green = 2, // 緑属性
            Blue = 3, // 青属性
        }

        public enum PlayerRankingType
        {
            Win = 1, // 勝利
            EarnedRun = 2, // 自責点
            Strikeout = 3, // 奪三振
            BattingAverage = 4, // 打率
            Homerun = 5, // 本塁打
            Ribby = 6, // 打点
            Steal = 7, // 盗塁
        }

        /// <summary>
        /// Each pitch family has its own tens digit, and the last digit marks the variant.
        /// Left-handed codes sit 500 above the right-handed code in the same slot, for example
        /// FastBall1 11 and LeftFastBall1 511. The left-handed codes and the 601 to 605 group are
        /// therefore above LEFT_THROW_BORDER, while every right-handed code is 102 or below.
        /// </summary>
        public enum ThrowType
        {
            FastBall1 = 11,
            FastBall2 = 12,
            FastBall3 = 13,
            FastBall4 = 14,
            CurveBall1 = 21,
            CurveBall2 = 22,
            ForkBall1 = 31,
            ForkBall2 = 32,
            SlowBall1 = 41,
            ShuutoBall1 = 51,
            KnuckleBall1 = 61,
            KnuckleBall2 = 62,
            PenerateBall = 101,
            UpperBall = 102,

            LeftFastBall1 = 511,
            LeftFastBall2 = 512,
            LeftFastBall3 = 513,
            LeftFastBall4 = 514,
            LeftScrewBall1 = 521,
            LeftScrewBall2 = 522,
            LeftForkBall1 = 531,
            LeftForkBall2 = 532,
            LeftSlowBall1 = 541,
            LeftSliderBall1 = 551,
            LeftKnuckleBall1 = 561,
            LeftKnuckleBall2 = 562,

            //超会議特別投球
            RainDragonBall = 601,
            FlyDragonBall = 602,
            SkyDragonBall = 603,
            WhiteDragonBall = 604,
            GaryoTenseiBall = 605,
        }

        public enum LeagueId
        {
            None = 0,
            Beginner = 1,
            Middle = 2,
            Master = 3, // 開発中
        }

        /// <summary>
        /// These three IDs equal the ITEM_ID_*_DEFAULT values for glove, bat and spike. C# allows
        /// these constants to be declared further down the class.
        /// </summary>
        public static readonly int[] initialGameItemIds = {
            ITEM_ID_GLOVE_INITIAL,
            ITEM_ID_BAT_INITIAL,
            ITEM_ID_SPIKE_INITIAL,
        };

        public static readonly int[] initialItemIds = {
            ITEM_ID_CAP_INITIAL,
            ITEM_ID_UNIFORM_INITIAL,
            ITEM_ID_BELT_INITIAL,
        };

        // UI
        public const string DATE_FORMAT = "yyy/M/d HH:mm"; // DateTimeQueryParameterをパースする際に使うもの
        public const string NOTIFICATION_SOUND_NAME = "homerun.mp3";
        public const string NOTIFICATION_ICON_NAME = "notification_icon";
        public const int NOTIFICATION_ID = 1;
        public const int INNING_MAX = 9;
        public const int DEFAULT_CUTIE_ID = 201; // デフォルト手持ちのキューティーID

        // Validation
        public const int MAX_USER_NAME_LENGTH = 12;
        public const int MAX_USER_MESSAGE_LENGTH = 150;
        public const int MAX_CHARACTER_NAME_LENGTH = 6;
        public const int USER_CODE_LENGTH = 8;
        public const int MAX_PLAYER_SYLLABLE_LENGTH = 18;

        // Item
        public const int ITEM_ID_GLOVE_DEFAULT = 20001;
        public const int IMAGE_NUMBER_GLOVE_DEFAULT = 20000;
        public const int ITEM_ID_BAT_DEFAULT = 30001;
        public const int IMAGE_NUMBER_BAT_DEFAULT = 30000;
        public const int ITEM_ID_SPIKE_DEFAULT = 40001;
        public const int IMAGE_NUMBER_SPIKE_DEFAULT = 40000;

        // なし用
        public const int ITEM_ID_CAP_EMPTY = 70000;
        public const int ITEM_ID_FACE_EMPTY = 80000;
        public const int ITEM_ID_BELT_EMPTY = 99999;
        public const int ITEM_ID_EMBLEM_EMPTY = 110000;

        // Team
        public const int TEAM_SEARCH_MAX_TEAM_PER_PAGE = 30; // 一ページあたりの団体数

        // 初期装備
        public const int ITEM_ID_GLOVE_INITIAL = 20001;
        public const int ITEM_ID_BAT_INITIAL = 30001;
        public const int ITEM_ID_SPIKE_INITIAL = 40001;
        public const int ITEM_ID_CAP_INITIAL = 70002;
        public const int ITEM_ID_UNIFORM_INITIAL = 100001;
        public const int ITEM_ID_BELT_INITIAL = 90000;

        public static readonly SortType[] teamSortTypes = {
            SortType.Prefecture,
            SortType.NumberFielder,
            SortType.NumberPitcher,
            SortType.SchoolName,
        };

        // 選手
        public static readonly SortType[] pitcherExtensionSelectSortType = {
            SortType.SkillActive,
            SortType.SkillNormal,
            SortType.GetDate,
            SortType.Velocity,
            SortType.Control,
            SortType.BreakingBall,
            SortType.Fielding,
            SortType.Grade,
        };

        /// <summary>
        /// This matches pitcherExtensionSelectSortType except for its four ability sorts. Those are
        /// the fielder sorts, in the same order as fielderAbilityTypes.
        /// </summary>
        public static readonly SortType[] fielderExtensionSelectSortType = {
            SortType.SkillActive,
            SortType.SkillNormal,
            SortType.GetDate,
            SortType.Power,
            SortType.Meet,
            SortType.Run,
            SortType.Fielding,
            SortType.Grade,
        };

        public static readonly SortType[] playerSelectSortType = {
            SortType.Rank,
            SortType.Total,
            SortType.FieldingType,
        };

        public static readonly SortType[] skillNoteSelectSortType = {
            SortType.GetDate,
            SortType.Grade,
            SortType.Amount, // 基礎確率
            SortType.SkillLevel,
            SortType.Personality,
        };

        public static readonly SortType[] collectionWishlistSelectSortType = {
            SortType.CollectionRequest,
            SortType.Collection,
        };

        // ゲーム
        public const int RAID_ATTACK_TIMES = 5; // 攻撃回数
        public const int TEAM_BATTLE_ACTION_TIMES = 5; // アクション数
        public const int TEAM_SHOWDOWN_ACTION_TIMES = 5; // アクション数
        public const int RAID_TEAM_ACTION_TIMES_SNOW_BALL_FIGHT = 5; //雪合戦
        public const int DERBY_ATTACK_TIMES = 5; // 攻撃回数
        public const int CORPS_ACTION_TIMES = 5; // アクション回数

        /// <summary>
        /// 投手対打者 打者アクション数
        /// </summary>
        public const int DUEL_BATTING_ACTION_TIMES = 5;

        /// <summary>
        /// 投手対打者 投手アクション数
        /// </summary>
        public const int DUEL_PITCHING_ACTION_TIMES = 3;

        // スカウト同行
        public const int MAX_SCOUT_NUM = 10; // スカウト人数
        public const int MAX_SCOUT_MESSAGE_LENGTH = 500;
        public const int MAX_APPEAL_MESSAGE_LENGTH = 150;

        // アイテム交換
        public const int MAX_COLLECTION_ITEM_WISHLIST = 3; // 交換に希望できるアイテムの最大数
        public const int GAME_ANNOUNCE_HOURS = 1; // ゲーム直前アナウンスとする開始予定時刻までの時間（時間）

        public const int RATE_GOLD_BY_SORT = 10000000;

        /// <summary>
        /// HPで回復するアイテムの回復値
        /// (スプレッドシートより取得する。数値は上から順に回復値の小さい順で並ぶ)
        /// </summary>
        public static readonly int[] recoveryItemIds = {
            10001,
            10003,
            10002
        };

        // タイムライン
        public const float TIMELINE_SUBMIT_INTERVAL_STAMP = 3f; // 本投稿間隔(単位：秒)
        public const float TIMELINE_SUBMIT_INTERVAL_PHRASES = 10f; // 本投稿間隔(単位：秒)
        public const int MAX_SET_PHRASES_LENGTH = 16; // 定型文の最大文字数
        /// <summary>
        /// Index 0 holds the final, and indexes 1 to 8 hold sections A to H, nine entries in all.
        /// </summary>
        public static readonly string[] koshienSectionName = {
            "決勝",
            "A",
            "B",
            "C",
            "D",
            "E",
            "F",
            "G",
            "H",
        };
        public static readonly int koshienRound6EntryNum = 64; // 6回戦の参加団体数
        public static readonly int koshienRound5EntryNum = 32; // 5回戦の参加団体数
        public static readonly int[] RankingJumperUseRanks = { 1, 50, GIFT_ITEM_LONG_REMAINING_TIME_DAYS, 500, 1000 };

        // この投球値より速い値はサウスポーでのみ使えるため、右左投球で球種データを使い分ける際の判断に使う
        public const int LEFT_THROW_BORDER = 500;

        // まとめ売り
        public const int MAX_MULTI_SELL_ITEM_NUM = 20; // まとめ売りで選択できる最大アイテム数
        public const int MAX_MULTI_SELECT_NUM_IN_CABINET = 20; // スキル入れ替え画面で選択できるキャビネットからのスキル選択上限

        // 一球入魂
        public const int snowPracticeStage = 19; // ハラー雪原19ステージへの導線を作ったためそのステージ

        // 装備カスタマイズ
        public const int MAX_EQUIPMENT_SET_NAME_LENGTH = 20; // 装備カスタマイズ名で設定できる最大文字数

        // 団体登録
        public const int MAX_TEAM_SYLLABLE_LENGTH = 68;
        public const int MAX_TEAM_STRATEGY_BOARD_TITLE_LENGTH = 15; // 戦略ボードタイトルの最大文字数
        public const int MAX_TEAM_STRATEGY_BOARD_PUSH_NOTICE_LENGTH = 70; // 団体内通知文の最大文字数

        public const int activeUserDays = 1; // この日数以内にログインしていれば、団体一覧表示で「活発」（現状は、すべてのユーザーにアクティブマークを表示中）
        public const int inactiveUserDays = 5; // この日数以上ログインしていなければ、団体一覧表示で「おやすみ」(現状は、すべてのユーザーにアクティブマークを表示中）
        public const int inactiveUserDaysEarlyKickout = 3; // この日数以上ログインしていなければ、団体開始イベント開始前に自動脱団（仕様調整により3に確定）

        public const int GIFT_ITEM_LONG_REMAINING_TIME_DAYS = 100; // 有効期限を「長い」と表示するギフトの残り日数閾値（この日数以上残っている時）

        public const int BEGINNER_USER_TIME_DAYS = 7; // ゲーム開始9.11クリア直後の日時から、1週間前。超初心者のスカウト推薦団体を出す対象判定に使用

        // ナイスゲームの課金用公開鍵
        public const string GALLETEC_BILLING_RSA = "YOUR_BILLING_PUBLIC_KEY";

        public enum CharacterType
        {
            None = 0,
            MyAvatar = 1,
            Npc = 2,
            Cutie = 3,
            Avatar = 4,
            Neighbor = 5,
        }

        public enum CharacterStanding
        {
            Left = 1,
            Right = 2,
            Center = 3
        }

        public enum CharacterExpression
        {
            Normal = 1,
            Joy = 2,
            Sad = 3,
            Anger = 4
        }

        /// <summary>
        /// Fine is 0. Each other member equals the CutieAbilityType of the same name, so a
        /// condition converts to its ability by cast; for example,
        /// (CutieAbilityType)CutieConditionType.Charm is Charm (3). Fine has no ability
        /// counterpart.
        /// </summary>
        public enum CutieConditionType
        {
            Fine = 0,
            Vitality = (int)CutieAbilityType.Vitality,
            Intelligence = (int)CutieAbilityType.Intelligence,
            Charm = (int)CutieAbilityType.Charm,
            Love = (int)CutieAbilityType.Love
        }

        /// <summary>
        /// CutieConditionType takes its values from this enum, so renumbering a member here also
        /// changes the matching condition.
        /// </summary>
        public enum CutieAbilityType
        {
            Vitality = 1,
            Intelligence = 2,
            Charm = 3,
            Love = 4
        }

        public enum NpcId
        {
            Coach = 101,
            Mentor = 103,
            StoreManager = 105,
            Carpenter = 107,
            Master = 109,
            Head = 112,
            GachaGirl = 117,
            CollectionGranny = 120,
            CafeMaster = 121,
            Igarashi = 313,
            SweepingGirl = 996,
            SweepingGirlHachimaki = 997,
        }

        #region チュートリアル
        /// <summary>
        /// チュートリアルのゲームで利用するバットID
        /// </summary>
        public const int TUTORIAL_GAME_ITEM_ID = 31999;
        /// <summary>
        /// チュートリアルの動画ファイル名
        /// </summary>
        public const string TUTORIAL_MOVIE_FILE_NAME = "tutorial.mp4";

        #endregion

        /// <summary>
        /// 期間の状態
        /// </summary>
        public enum MissionStatus
        {
            /// <summary>
            /// The values are implicit, from None 0 to CumulativeComplete 4, so
            /// default(MissionStatus) is None.
            /// </summary>
            None,
            Unread, // ミッションクリア未読
            Clear, // クリア済み
            CumulativeClear, // 累積クリア
            CumulativeComplete // 累積クリア全達成
        }

        /// <summary>
        /// Sortのタイプ一覧
        /// </summary>
        public enum SortType
        {
            /// <summary>
            /// Only Name has an explicit value, and every later member counts up from it: Power is
            /// 1, Fielding 4 and Weather 35. Inserting or reordering members changes the number of
            /// every member after it. Power through BreakingBall take the values 1 to 7, but in a
            /// different order from AbilityType, so the two enums do not convert by cast. For
            /// example, SortType.Fielding is 4, while AbilityType.Fielding is 1.
            /// </summary>
            Name = 0,
            Power,
            Meet,
            Run,
            Fielding,
            Velocity,
            Control,
            BreakingBall,
            Amount, // 基礎確立
            Prefecture,
            NumberFielder,
            NumberPitcher,
            SchoolName,
            Date,
            PlayerRank,
            ExperiencePoint,
            Grade,
            Price,
            Login,
            GetDate,
            Kind,
            Total,
            Rank,
            FieldingType,
            Vitality,
            Intelligence,
            Charm,
            Love,
            WaitTime,
            SkillActive,
            SkillNormal,
            Personality,
            SkillLevel,
            Collection,
            CollectionRequest,
            Weather,
        }

        /// <summary>
        /// ナイスゲームのOSタイプ
        /// </summary>
        public enum OSType
        {
            iOS = 1, // iOS
            Android = 2, // Android
            AU = 3, // AU
        }

        /// <summary>
        /// ナイスゲームのタイプ
        /// </summary>
        public enum SnsType
        {
            Line = 1, // LINE
            Lobi = 2, // Lobi
            LineV2 = 3, // LINE_VERSION2
        }

        /// <summary>
        /// スキル効果タイプ（内部で使用していない値があります。）
        /// </summary>
        public enum SkillEffectType
        {
            None = 0,
            Plus = 1,
            Minus = 2,
            Multi = 3,
        }

        /// <summary>
        /// スキル数値加減乗算タイプ
        /// </summary>
        public enum SkillDirectType
        {
            /// <summary>
            /// Plus starts at 0 here, while SkillEffectType starts Plus at 1, so the two enums do
            /// not convert by cast. None is 99, outside the range 0 to 3.
            /// </summary>
            Plus = 0,
            Minus = 1,
            MultiPlus = 2,
            MultiMinus = 3,
            None = 99,
        }

        /// <summary>
        /// スキル対象プレイヤータイプ
        /// </summary>
        public enum SkillPlayerType
        {
            None = 0,
            Batter = 1,
            Pitcher = 2,
            Fielding = 3,
            Bench = 4,
        }

        /// <summary>
        /// スキル行使アイテム区分
        /// </summary>
        public enum SkillItemType
        {
            /// <summary>
            /// None is 4 here, after the item kinds, not 0, so default(SkillItemType) is Chara.
            /// </summary>
            Chara = 0,
            Bat = 1,
            Glove = 2,
            Spike = 3,
            None = 4,
        }

        /// <summary>
        /// スキルアクション種別
        /// </summary>
        public enum SkillActionType
        {
            None = 0,
            Normal = 1,
            Active = 2,
        }

        /// <summary>
        /// フィルタリング
        /// </summary>
        public enum FilterType
        {
            /// <summary>
            /// Learned and Unlearned are 100 and 101, apart from the range 0 to 7 used by the other
            /// filters.
            /// </summary>
            All = 0,
            Nekketu = 1,
            Cool = 2,
            Tensai = 3,
            Powerful = 4,
            Smart = 5,
            Hitamuki = 6,
            Yantya = 7,
            Learned = 100,
            Unlearned = 101
        }

        /// <summary>
        /// ゲームノーマルモード
        /// </summary>
        public enum MinigameBattingMode
        {
            Normal = 0, // 通常
            Precision = 1, // 精密
        }

        /// <summary>
        /// None is 0, so default(GameInningType) is None.
        /// </summary>
        public enum GameInningType
        {
            None = 0,
            BattingFirst = 1,
            FieldFirst = 2,
        }

        /// <summary>
        /// None is 99 and no member is 0, so default(MinigameType) is not a declared member.
        /// </summary>
        public enum MinigameType
        {
            Batting = 1,
            Pitching = 2,
            SnowBallFight = 3,
            Knock = 4,
            PitchingDuel = 5,
            BattingLeft = 6,
            PitchingDuelLeft = 7,
            BattingKunio = 8,
            BattingRiki = 9,
            None = 99,
        }

        public enum MissionConditionType
        {
            Once = 1, // 1回限定ミッション
            RepeatAddition = 2, // 繰返しミッション（加算）
            RepeatUpdate = 3 // 繰り返しミッション（上書き）
        }

        public enum ExternalRewardType
        {
            CAR = 1, // 車
            AppDriver = 2, // AppDriver
        }

        /// <summary>
        /// ナイスゲームのプロダクトタイプ
        /// </summary>
		public enum ProductType : int
		{
			/// <summary>
			/// Unknown is -1 and no member is 0, so default(ProductType) is an undeclared value,
			/// not Unknown.
			/// </summary>
			Unknown       = -1,
			Coin                = 1, // コイン
			Item                = 2, // アイテム
			GameItem            = 3, // ゲームアイテム
			GachaPoint          = 4, // ガチャポイント
			Medal               = 5, // メダル（未使用）
			Gold                = 6, // ゴールド
			Avatar  			= 7, // アバターゴールド
			CutieGrowth         = 8, // キューティー育成
			CutieCure           = 9, // キューティー回復
			Skillbook           = 10, // スキルブック
			Cutie               = 11, // キューティー
			CutieUtility        = 12, // キューティーユーティリティ
			GachaVoucher     	= 13, // ガチャチケット
		}

        /// <summary>
        /// ギフトのカテゴリー
        /// </summary>
        public enum GiftCategory
        {
            /// <summary>
            /// Numbering starts at 1, so default(GiftCategory) is not any category.
            /// </summary>
            Amulet = 1,
            GachaTicket = 2,
            CollectionItem = 3,
            EquipItem = 4,
            Currency = 5,
            Other = 6
        }

        /// <summary>
        /// レイドの空振りや当たり
        /// </summary>
        public enum RaidFaceType
        {
            Miss = 0, // 空振り
            Good = 1, // あたり
            Excellent = 2, // ジャストミート
        }

        /// <summary>
        /// 既読フラグ
        /// </summary>
        public enum ReadFlag
        {
            /// <summary>
            /// The values are implicit: Unread is 0 and AlreadyRead is 1, so a default flag reads
            /// as unread.
            /// </summary>
            Unread,
            AlreadyRead
        }

        /// <summary>
        /// フレンド状態
        /// </summary>
        public enum FriendStatusType
        {
            NotFriend = 1, // フレンド登録解除
            Requested = 2, // 申請中
            Friend = 3, // フレンド登録
        }

        /// <summary>
        /// 並び替え
        /// </summary>
        public enum SortOrder
        {
            Ascending = 1, // 昇順で
            /// <summary>
            /// No member is 0, so default(SortOrder) is neither Ascending nor Descending.
            /// </summary>
            Descending = 2, // 降順で
        }

        /// <summary>
        ///団体ゲームアクション種別
        /// </summary>
        public enum GameActionType
        {
            /// <summary>
            /// The values run from 0 to 12 with no gaps, so a new action needs 13 or above to avoid
            /// an existing number.
            /// </summary>
            None = 0,
            Yell = 1, // おうえんスタンプ
            Message = 2, // 応援メッセージ
            Stamp = 3, // 絵文字スタンプ
            CutieMessage = 4, // キューティーボイス
            YellResponse = 5, // 団体内応援スタンプ
            PlayerSwitch = 6, // メンバー交代
            SwitchNotice = 7, // 交代ビル吹き出し
            UseSkill = 8, // スキル発動
            ChangeEqip = 9, // 装備変更
            RecoverStamina = 10, // スタミナ回復
            Broadcast = 11, // 強制同期ブロードキャスト
            WaveExecute = 12, // ウェーブ実行
        }

    }
}
