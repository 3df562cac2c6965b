/*
 * Holds the payload classes that Json.NET fills from server replies for the corps, cutie, cycling
 * and duel calls, and binds each JSON key to a member through its JsonProperty name. Most classes
 * are plain public fields deriving from AbstractEntity, so a key missing from a reply leaves its
 * member at the default: null for objects, lists and nullable numbers, zero for int and long,
 * false for bool, and DateTime.MinValue for DateTime. CorpsEnterResponse and
 * CorpsUpdateInfoResponse carry the same fourteen virtual properties, each backed by a private
 * field, and both implement CorpsUpdateInfoDataEntity, so callers can handle either reply through
 * that one type. DuelEnterResponse instead derives from DuelUpdateInfoData and offers Merge, which
 * copies a later update's shared values onto an existing enter reply.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response {
    /// <summary>
    /// CorpsEnter
    /// </summary>
    [Serializable]
    public class CorpsEnterResponse : AbstractEntity, CorpsUpdateInfoDataEntity {
        /// <summary>
        /// 現在挑戦しているボス以外の過去のボスの攻撃情報
        /// </summary>
        private TeamCorpsRaidData _pastTeamCorpsRaid;
        /// <summary>
        /// 現在挑戦しているボスの攻撃情報
        /// </summary>
        private TeamCorpsRaidData _currentTeamCorpsRaid;
        /// <summary>
        /// ボスリスト
        /// </summary>
        private List<TeamCorpsRaidEnemyData> _teamCorpsRaidEnemies;
        /// <summary>
        /// コーズ参加者リスト
        /// 現在チーム側のコーズ参加者
        /// </summary>
        private List<CorpsAllyData> _corpsAllies;
        /// <summary>
        /// ユーザーコーズアクションリスト
        /// </summary>
        private List<UserCorpsActionData> _userCorpsActions;
        /// <summary>
        /// ユーザーコーズアクションリストのシーケンス番号
        /// </summary>
        private int? _lastUserCorpsActionSeqNumber;
        /// <summary>
        /// チームが取得したイベントポイントのリスト
        /// </summary>
        private List<TeamEventPointLargeData> _teamEventPoints;
        /// <summary>
        /// チームが取得したイベントポイントに対する声援のリスト
        /// </summary>
        private List<TeamEventCheerDetailData> _teamEventCheers;
        /// <summary>
        /// チームのフィーバーゲージ
        /// </summary>
        private TeamEventFeverPointDetailData _teamEventFeverPoint;
        /// <summary>
        /// ユーザーコーズドロップアイテムリスト
        /// </summary>
        private List<UserCorpsDropItemData> _userCorpsDropItems;
        /// <summary>
        /// ユーザーコーズドロップアイテムリストのシーケンス番号
        /// </summary>
        private int? _lastUserCorpsDropItemSeqNumber;
        /// <summary>
        /// ユーザーのイベントチャージポイントリスト
        /// </summary>
        private List<UserEventChargePointDetailData> _userEventChargePoints;
        /// <summary>
        /// 再入場が必要であるか
        /// </summary>
        private bool _reentryRequired;
        /// <summary>
        /// ユーザー所持アイテムリスト
        /// </summary>
        private List<UserItemLargeData> _userItems;
        /// <summary>
        /// 必要体力(ボス挑戦に必要な体力)
        /// </summary>
        [JsonProperty("necessary_physical")]
        public int necessaryPhysical;
        /// <summary>
        /// ステージ背景ID
        /// </summary>
        [JsonProperty("stage_background_id")]
        public int stageBackgroundId;
        /// <summary>
        /// ユーザーのイベントポイントリスト
        /// </summary>
        [JsonProperty("user_event_points")]
        public List<UserEventPointLargeData> userEventPoints;

        /// <summary>
        /// Json.NET creates the object through this public parameterless constructor and then
        /// assigns members one key at a time. Nothing here creates a list, so every property stays
        /// null until its key is read. The three public fields below the private ones stay at 0, 0
        /// and null unless the reply carries necessary_physical, stage_background_id or
        /// user_event_points.
        /// </summary>
        public CorpsEnterResponse() {
        }

        /// <summary>
        /// 現在挑戦しているボス以外の過去のボスの攻撃情報
        /// </summary>
        [JsonProperty("past_team_corps_raid")]
        virtual public TeamCorpsRaidData pastTeamCorpsRaid {
            // Returns the stored reference as it is, with no lazy creation. A reply without
            // past_team_corps_raid, or with it set to JSON null, yields null here, so code that
            // reads nested raid data from the previous bosses must check for null first.
            get { return _pastTeamCorpsRaid; }
            // The JsonProperty attribute sits on this property, not on the private field. Json.NET
            // by default skips non-public fields that have no attribute, so the value arrives
            // once, through this setter, and the field is never bound a second time under its own
            // name.
            set { _pastTeamCorpsRaid = value; }
        }

        /// <summary>
        /// 現在挑戦しているボスの攻撃情報
        /// </summary>
        [JsonProperty("current_team_corps_raid")]
        virtual public TeamCorpsRaidData currentTeamCorpsRaid {
            // The property is virtual, and Json.NET assigns through the property rather than the
            // field. A subclass that overrides this getter or setter therefore sees the
            // deserialized current_team_corps_raid value as well as later assignments made in
            // code.
            get { return _currentTeamCorpsRaid; }
            // This is a plain store with no validation. A null or partial raid object from the
            // server is kept exactly as received.
            set { _currentTeamCorpsRaid = value; }
        }

        /// <summary>
        /// ボスリスト
        /// </summary>
        [JsonProperty("team_corps_raid_enemies")]
        virtual public List<TeamCorpsRaidEnemyData> teamCorpsRaidEnemies {
            // Returns the same List instance that was stored, not a copy. Adding, removing or
            // sorting entries through this getter changes the boss list held by this response for
            // every other reader.
            get { return _teamCorpsRaidEnemies; }
            // Stores the caller's list by reference. If the list passed in is later changed
            // elsewhere, this response sees those changes too.
            set { _teamCorpsRaidEnemies = value; }
        }

        /// <summary>
        /// コーズ参加者リスト
        /// 現在チーム側のコーズ参加者
        /// </summary>
        [JsonProperty("corps_allies")]
        virtual public List<CorpsAllyData> corpsAllies {
            // An empty JSON array for corps_allies gives an empty list here, while an absent key
            // or JSON null gives null. Code that loops over the current team's participants should
            // handle both cases.
            get { return _corpsAllies; }
            // The value is replaced wholesale on each assignment. A second deserialization pass or
            // a manual set discards the previous participant list rather than merging the two.
            set { _corpsAllies = value; }
        }

        /// <summary>
        /// ユーザーコーズアクションリスト
        /// </summary>
        [JsonProperty("user_corps_actions")]
        virtual public List<UserCorpsActionData> userCorpsActions {
            // The action list travels with lastUserCorpsActionSeqNumber in the same reply, so the
            // pair describes one snapshot. Reading the list from one response and the sequence
            // number from another can mismatch them.
            get { return _userCorpsActions; }
            // This is a plain assignment and does not check entries for duplicates or order.
            // Entries stay in the order the JSON array listed them.
            set { _userCorpsActions = value; }
        }

        /// <summary>
        /// ユーザーコーズアクションリストのシーケンス番号
        /// </summary>
        [JsonProperty("last_user_corps_action_seq_number")]
        virtual public int? lastUserCorpsActionSeqNumber {
            // The int? type keeps an absent or null last_user_corps_action_seq_number apart from a
            // real 0. Reading .Value while HasValue is false throws InvalidOperationException, so
            // callers should test HasValue or use GetValueOrDefault.
            get { return _lastUserCorpsActionSeqNumber; }
            // Assigning null here clears the sequence number, which leaves the action list without
            // its marker in this object.
            set { _lastUserCorpsActionSeqNumber = value; }
        }

        /// <summary>
        /// チームが取得したイベントポイントのリスト
        /// </summary>
        [JsonProperty("team_event_points")]
        virtual public List<TeamEventPointLargeData> teamEventPoints {
            // This holds the team's event points under the element type TeamEventPointLargeData,
            // the same type CorpsPrepareStartResponse uses for its team_event_points key.
            get { return _teamEventPoints; }
            // The reference is stored as is. A null from the reply overwrites any list set earlier
            // on this instance.
            set { _teamEventPoints = value; }
        }

        /// <summary>
        /// チームが取得したイベントポイントに対する声援のリスト
        /// </summary>
        [JsonProperty("team_event_cheers")]
        virtual public List<TeamEventCheerDetailData> teamEventCheers {
            // team_event_cheers maps to TeamEventCheerDetailData here, as in
            // CorpsPrepareStartResponse and DuelPrepareStartResponse. The cycling responses map
            // the same key to TeamEventCheerLargeData, so a cheers list taken from one family
            // cannot be assigned to the other without conversion.
            get { return _teamEventCheers; }
            // This is a plain store. An empty array and a missing key still differ here: one gives
            // an empty list, the other gives null.
            set { _teamEventCheers = value; }
        }

        /// <summary>
        /// チームのフィーバーゲージ
        /// </summary>
        [JsonProperty("team_event_fever_point")]
        virtual public TeamEventFeverPointDetailData teamEventFeverPoint {
            // The fever gauge is a single object, not a list, so an absent team_event_fever_point
            // leaves null rather than an empty value. Reading a gauge field through this getter
            // needs a null check.
            get { return _teamEventFeverPoint; }
            // Replaces the whole gauge object at once, so no individual gauge value survives from
            // an earlier assignment.
            set { _teamEventFeverPoint = value; }
        }

        /// <summary>
        /// ユーザーコーズドロップアイテムリスト
        /// </summary>
        [JsonProperty("user_corps_drop_items")]
        virtual public List<UserCorpsDropItemData> userCorpsDropItems {
            // The drop-item list pairs with lastUserCorpsDropItemSeqNumber in the same way the
            // action list pairs with its own sequence number.
            get { return _userCorpsDropItems; }
            // The list is kept by reference, in JSON array order, and is not filtered.
            set { _userCorpsDropItems = value; }
        }

        /// <summary>
        /// ユーザーコーズドロップアイテムリストのシーケンス番号
        /// </summary>
        [JsonProperty("last_user_corps_drop_item_seq_number")]
        virtual public int? lastUserCorpsDropItemSeqNumber {
            // This is nullable for the same reason as the action sequence number: a missing key
            // reads as null, not 0.
            get { return _lastUserCorpsDropItemSeqNumber; }
            // Assigning here does not touch userCorpsDropItems, so the list and its sequence
            // number can only be kept consistent by setting both.
            set { _lastUserCorpsDropItemSeqNumber = value; }
        }

        /// <summary>
        /// ユーザーのイベントチャージポイントリスト
        /// </summary>
        [JsonProperty("user_event_charge_points")]
        virtual public List<UserEventChargePointDetailData> userEventChargePoints {
            // Holds the user's event charge points as sent. There is no sum or lookup over them in
            // this class.
            get { return _userEventChargePoints; }
            // This is a plain assignment with no defensive copy.
            set { _userEventChargePoints = value; }
        }

        /// <summary>
        /// 再入場が必要であるか
        /// </summary>
        [JsonConverter(typeof(BoolConverter))]
        [JsonProperty("reentry_required")]
        virtual public bool reentryRequired {
            // reentry_required passes through BoolConverter rather than Json.NET's default bool
            // reading. Because the type is a non-nullable bool, a reply that omits the key leaves
            // false, so such a reply is indistinguishable from one that says re-entry is not
            // required.
            get { return _reentryRequired; }
            // The setter only stores the flag. Nothing in this class acts on a true value.
            set { _reentryRequired = value; }
        }

        /// <summary>
        /// ユーザー所持アイテムリスト
        /// </summary>
        [JsonProperty("user_items")]
        virtual public List<UserItemLargeData> userItems {
            // user_items holds the user's item list as sent in the corps reply, and is null when
            // the key is absent.
            get { return _userItems; }
            // The stored reference is replaced on each set, so only the latest list is kept.
            set { _userItems = value; }
        }
    }

    /// <summary>
    /// CorpsPrepareStart
    /// </summary>
    [Serializable]
    public class CorpsPrepareStartResponse : AbstractEntity {
        /// <summary>
        /// 挑にボス
        /// </summary>
        [JsonProperty("team_corps_raid_enemy")]
        public TeamCorpsRaidEnemyData teamCorpsRaidEnemy;
        /// <summary>
        /// チームが取得したイベントポイントに対する声援のリスト
        /// </summary>
        [JsonProperty("team_event_cheers")]
        public List<TeamEventCheerDetailData> teamEventCheers;
        /// <summary>
        /// イベント個人ランキング
        /// </summary>
        [JsonProperty("event_user_ranking")]
        public EventUserRankingLargeData eventUserRanking;
        /// <summary>
        /// イベントチームランキング
        /// </summary>
        [JsonProperty("event_team_ranking")]
        public EventTeamRankingLargeData eventTeamRanking;
        /// <summary>
        /// ユーザーのイベントポイントリスト
        /// </summary>
        [JsonProperty("user_event_points")]
        public List<UserEventPointLargeData> userEventPoints;
        /// <summary>
        /// チームのイベントポイントリスト
        /// </summary>
        [JsonProperty("team_event_points")]
        public List<TeamEventPointLargeData> teamEventPoints;
        /// <summary>
        /// コーズ開始用トークン
        /// </summary>
        [JsonProperty("corps_token")]
        public string corpsToken;
        /// <summary>
        /// 開始時のストーリークラス
        /// </summary>
        [JsonProperty("start_story")]
        public StoryData startStory;
        /// <summary>
        /// ボス討伐による報酬取得可能判定用回数 負の場合は取得不可能
        /// </summary>
        [JsonProperty("remain_invoke_killing_blow_count")]
        public int remainInvokeKillingBlowCount;
    }

    /// <summary>
    /// CorpsStart
    /// </summary>
    [Serializable]
    public class CorpsStartResponse : AbstractEntity {
        /// <summary>
        /// 現在の体力
        /// </summary>
        [JsonProperty("current_physical")]
        public int currentPhysical;
        /// <summary>
        /// 体力最終更新時刻
        /// </summary>
        [JsonConverter(typeof(DateTimeConverter))]
        [JsonProperty("physical_updated_at")]
        public DateTime physicalUpdatedAt;
    }

    /// <summary>
    /// CorpsUpdateInfo
    /// </summary>
    [Serializable]
    public class CorpsUpdateInfoResponse : AbstractEntity, CorpsUpdateInfoDataEntity {
        /// <summary>
        /// 現在挑戦しているボス以外の過去のボスの攻撃情報
        /// </summary>
        private TeamCorpsRaidData _pastTeamCorpsRaid;
        /// <summary>
        /// 現在挑戦しているボスの攻撃情報
        /// </summary>
        private TeamCorpsRaidData _currentTeamCorpsRaid;
        /// <summary>
        /// ボスリスト
        /// </summary>
        private List<TeamCorpsRaidEnemyData> _teamCorpsRaidEnemies;
        /// <summary>
        /// コーズ参加者リスト
        /// 現在チーム側のコーズ参加者
        /// </summary>
        private List<CorpsAllyData> _corpsAllies;
        /// <summary>
        /// ユーザーコーズアクションリスト
        /// </summary>
        private List<UserCorpsActionData> _userCorpsActions;
        /// <summary>
        /// ユーザーコーズアクションリストのシーケンス番号
        /// </summary>
        private int? _lastUserCorpsActionSeqNumber;
        /// <summary>
        /// チームが取得したイベントポイントのリスト
        /// </summary>
        private List<TeamEventPointLargeData> _teamEventPoints;
        /// <summary>
        /// チームが取得したイベントポイントに対する声援のリスト
        /// </summary>
        private List<TeamEventCheerDetailData> _teamEventCheers;
        /// <summary>
        /// チームのフィーバーゲージ
        /// </summary>
        private TeamEventFeverPointDetailData _teamEventFeverPoint;
        /// <summary>
        /// ユーザーコーズドロップアイテムリスト
        /// </summary>
        private List<UserCorpsDropItemData> _userCorpsDropItems;
        /// <summary>
        /// ユーザーコーズドロップアイテムリストのシーケンス番号
        /// </summary>
        private int? _lastUserCorpsDropItemSeqNumber;
        /// <summary>
        /// ユーザーのイベントチャージポイントリスト
        /// </summary>
        private List<UserEventChargePointDetailData> _userEventChargePoints;
        /// <summary>
        /// 再入場が必要であるか
        /// </summary>
        private bool _reentryRequired;
        /// <summary>
        /// ユーザー所持アイテムリスト
        /// </summary>
        private List<UserItemLargeData> _userItems;

        /// <summary>
        /// This class has no public fields of its own; every value lives in the fourteen
        /// properties. The constructor is empty, so they all start null or false until Json.NET
        /// assigns them from the reply.
        /// </summary>
        public CorpsUpdateInfoResponse() {
        }

        /// <summary>
        /// 現在挑戦しているボス以外の過去のボスの攻撃情報
        /// </summary>
        [JsonProperty("past_team_corps_raid")]
        virtual public TeamCorpsRaidData pastTeamCorpsRaid {
            // The getter mirrors CorpsEnterResponse member for member. A key name changed in only
            // one of the two classes would make one reply type bind the value while the other
            // silently leaves it null.
            get { return _pastTeamCorpsRaid; }
            // The attribute on the property, not on the private field, is what Json.NET binds, so
            // the value is assigned once through here.
            set { _pastTeamCorpsRaid = value; }
        }

        /// <summary>
        /// 現在挑戦しているボスの攻撃情報
        /// </summary>
        [JsonProperty("current_team_corps_raid")]
        virtual public TeamCorpsRaidData currentTeamCorpsRaid {
            // Returns null when current_team_corps_raid is missing from this update, so callers
            // should not assume every update carries the current boss.
            get { return _currentTeamCorpsRaid; }
            // The setter is virtual, so a subclass override would also intercept the value
            // Json.NET writes during deserialization.
            set { _currentTeamCorpsRaid = value; }
        }

        /// <summary>
        /// ボスリスト
        /// </summary>
        [JsonProperty("team_corps_raid_enemies")]
        virtual public List<TeamCorpsRaidEnemyData> teamCorpsRaidEnemies {
            // The boss list is handed out by reference, so changes made through this getter alter
            // this response's data.
            get { return _teamCorpsRaidEnemies; }
            // Stores the incoming list without copying or sorting it.
            set { _teamCorpsRaidEnemies = value; }
        }

        /// <summary>
        /// コーズ参加者リスト
        /// 現在チーム側のコーズ参加者
        /// </summary>
        [JsonProperty("corps_allies")]
        virtual public List<CorpsAllyData> corpsAllies {
            // An empty array gives an empty list and an absent key gives null, the same rule as in
            // the enter reply.
            get { return _corpsAllies; }
            // Each assignment replaces the previous participant list entirely.
            set { _corpsAllies = value; }
        }

        /// <summary>
        /// ユーザーコーズアクションリスト
        /// </summary>
        [JsonProperty("user_corps_actions")]
        virtual public List<UserCorpsActionData> userCorpsActions {
            // The action entries arrive together with lastUserCorpsActionSeqNumber in the same
            // update and describe one snapshot.
            get { return _userCorpsActions; }
            // This is a plain assignment that keeps the JSON order and any repeated entries.
            set { _userCorpsActions = value; }
        }

        /// <summary>
        /// ユーザーコーズアクションリストのシーケンス番号
        /// </summary>
        [JsonProperty("last_user_corps_action_seq_number")]
        virtual public int? lastUserCorpsActionSeqNumber {
            // A missing or null sequence number stays null here, so callers must test HasValue
            // before reading Value.
            get { return _lastUserCorpsActionSeqNumber; }
            // Setting this does not change userCorpsActions, so the two must be set together to
            // stay in step.
            set { _lastUserCorpsActionSeqNumber = value; }
        }

        /// <summary>
        /// チームが取得したイベントポイントのリスト
        /// </summary>
        [JsonProperty("team_event_points")]
        virtual public List<TeamEventPointLargeData> teamEventPoints {
            // Team event points are held as TeamEventPointLargeData, matching the enter reply's
            // element type.
            get { return _teamEventPoints; }
            // A null from the reply replaces any earlier list.
            set { _teamEventPoints = value; }
        }

        /// <summary>
        /// チームが取得したイベントポイントに対する声援のリスト
        /// </summary>
        [JsonProperty("team_event_cheers")]
        virtual public List<TeamEventCheerDetailData> teamEventCheers {
            // Uses TeamEventCheerDetailData for team_event_cheers, the same element type as
            // CorpsEnterResponse, so lists from the two corps replies can be exchanged directly.
            get { return _teamEventCheers; }
            // The list is stored by reference with no copy.
            set { _teamEventCheers = value; }
        }

        /// <summary>
        /// チームのフィーバーゲージ
        /// </summary>
        [JsonProperty("team_event_fever_point")]
        virtual public TeamEventFeverPointDetailData teamEventFeverPoint {
            // The fever gauge is a single object and is null when the update omits it.
            get { return _teamEventFeverPoint; }
            // Replaces the whole gauge object at once.
            set { _teamEventFeverPoint = value; }
        }

        /// <summary>
        /// ユーザーコーズドロップアイテムリスト
        /// </summary>
        [JsonProperty("user_corps_drop_items")]
        virtual public List<UserCorpsDropItemData> userCorpsDropItems {
            // The drop-item entries pair with lastUserCorpsDropItemSeqNumber from the same update.
            get { return _userCorpsDropItems; }
            // This is a plain store in JSON array order.
            set { _userCorpsDropItems = value; }
        }

        /// <summary>
        /// ユーザーコーズドロップアイテムリストのシーケンス番号
        /// </summary>
        [JsonProperty("last_user_corps_drop_item_seq_number")]
        virtual public int? lastUserCorpsDropItemSeqNumber {
            // This stays null when the key is missing, never 0.
            get { return _lastUserCorpsDropItemSeqNumber; }
            // Assigning here leaves the drop-item list untouched.
            set { _lastUserCorpsDropItemSeqNumber = value; }
        }

        /// <summary>
        /// ユーザーのイベントチャージポイントリスト
        /// </summary>
        [JsonProperty("user_event_charge_points")]
        virtual public List<UserEventChargePointDetailData> userEventChargePoints {
            // Holds the charge points exactly as received.
            get { return _userEventChargePoints; }
            // This is a reference assignment with no validation.
            set { _userEventChargePoints = value; }
        }

        /// <summary>
        /// 再入場が必要であるか
        /// </summary>
        [JsonConverter(typeof(BoolConverter))]
        [JsonProperty("reentry_required")]
        virtual public bool reentryRequired {
            // The flag passes through BoolConverter, and an absent key reads as false, just as in
            // the enter reply.
            get { return _reentryRequired; }
            // Only stores the flag; this class does nothing further with a true value.
            set { _reentryRequired = value; }
        }

        /// <summary>
        /// ユーザー所持アイテムリスト
        /// </summary>
        [JsonProperty("user_items")]
        virtual public List<UserItemLargeData> userItems {
            // Returns the user's items from this update, or null when the key was absent.
            get { return _userItems; }
            // Each set replaces the stored list, so only the latest one is kept.
            set { _userItems = value; }
        }
    }

    /// <summary>
    /// CutieChange
    /// </summary>
    [Serializable]
    public class CutieChangeResponse : AbstractEntity {
        /// <summary>
        /// キューティー変更完了情報
        /// </summary>
        [JsonProperty("cutie_change_info")]
        public CutieChangeInfoData cutieChangeInfo;
    }

    /// <summary>
    /// CutieCommonSerif
    /// </summary>
    [Serializable]
    public class CutieCommonSerifResponse : AbstractEntity {
        /// <summary>
        /// あいさつで話しかけたときに返すセリフ
        /// </summary>
        [JsonProperty("stories")]
        public List<StoryData> stories;
    }

    /// <summary>
    /// CutieCureItemConsume
    /// </summary>
    [Serializable]
    public class CutieCureItemConsumeResponse : AbstractEntity {
        /// <summary>
        /// ユーザの保持する成長中断解除アイテムの変更情報
        /// </summary>
        [JsonProperty("user_cutie_cure_item")]
        public UserCutieCureItemData userCutieCureItem;
        /// <summary>
        /// ユーザーキューティー成長アイテム中断情報
        /// </summary>
        [JsonProperty("user_cutie_growth_item_progress")]
        public UserCutieGrowthItemProgressData userCutieGrowthItemProgress;
    }

    /// <summary>
    /// CutieGrowthItemCancel
    /// </summary>
    [Serializable]
    public class CutieGrowthItemCancelResponse : AbstractEntity {
        /// <summary>
        /// ユーザーキューティー成長モノ中断情報
        /// </summary>
        [JsonProperty("user_cutie_growth_item_progress")]
        public UserCutieGrowthItemProgressData userCutieGrowthItemProgress;
    }

    /// <summary>
    /// CutieGrowthItemComplete
    /// </summary>
    [Serializable]
    public class CutieGrowthItemCompleteResponse : AbstractEntity {
        /// <summary>
        /// ユーザの保持するキューティー情報
        /// </summary>
        [JsonProperty("user_cutie")]
        public UserCutieLargeData userCutie;
        /// <summary>
        /// ユーザーキューティー成長モノ中断情報
        /// </summary>
        [JsonProperty("user_cutie_growth_item_progress")]
        public UserCutieGrowthItemProgressData userCutieGrowthItemProgress;
        /// <summary>
        /// ユーザが保持するスキルブックのデータ
        /// </summary>
        [JsonProperty("user_skill_book")]
        public UserSkillBookData userSkillBook;
        /// <summary>
        /// 変更になった特技に関する情報
        /// </summary>
        [JsonProperty("speciality_update_list_info")]
        public List<SpecialityUpdateInfoData> specialityUpdateListInfo;
        /// <summary>
        /// ユーザーのチュートリアルフェイズ情報
        /// </summary>
        [JsonProperty("user_tutorial_phase")]
        public UserTutorialPhaseLargeData userTutorialPhase;
        /// <summary>
        /// 開始前演出
        /// </summary>
        [JsonProperty("tutorial_story")]
        public StoryData tutorialStory;
    }

    /// <summary>
    /// CutieGrowthItemConsume
    /// </summary>
    [Serializable]
    public class CutieGrowthItemConsumeResponse : AbstractEntity {
        /// <summary>
        /// ユーザの保持する成長アイテムの変更情報
        /// </summary>
        [JsonProperty("user_cutie_growth_item")]
        public UserCutieGrowthItemData userCutieGrowthItem;
        /// <summary>
        /// ユーザーキューティー成長モノ中断情報
        /// </summary>
        [JsonProperty("user_cutie_growth_item_progress")]
        public UserCutieGrowthItemProgressData userCutieGrowthItemProgress;
    }

    /// <summary>
    /// CutieGrowthItemInstantComplete
    /// </summary>
    [Serializable]
    public class CutieGrowthItemInstantCompleteResponse : AbstractEntity {
        /// <summary>
        /// ユーザの保持する成長アイテムの変更情報
        /// </summary>
        [JsonProperty("user_cutie_growth_item")]
        public UserCutieGrowthItemData userCutieGrowthItem;
        /// <summary>
        /// ユーザの保持するキューティー情報
        /// </summary>
        [JsonProperty("user_cutie")]
        public UserCutieLargeData userCutie;
        /// <summary>
        /// ユーザが保持するスキルブックのデータ
        /// </summary>
        [JsonProperty("user_skill_book")]
        public UserSkillBookData userSkillBook;
        /// <summary>
        /// 変更になった特技に関する情報
        /// </summary>
        [JsonProperty("speciality_update_list_info")]
        public List<SpecialityUpdateInfoData> specialityUpdateListInfo;
        /// <summary>
        /// ユーザーのチュートリアルフェイズ情報
        /// </summary>
        [JsonProperty("user_tutorial_phase")]
        public UserTutorialPhaseLargeData userTutorialPhase;
        /// <summary>
        /// 開始前演出
        /// </summary>
        [JsonProperty("tutorial_story")]
        public StoryData tutorialStory;
    }

    /// <summary>
    /// CutieUtilityItemConsume
    /// </summary>
    [Serializable]
    public class CutieUtilityItemConsumeResponse : AbstractEntity {
        /// <summary>
        /// ユーザの保持する静的性能変更アイテムの変更情報
        /// </summary>
        [JsonProperty("user_cutie_utility_item")]
        public UserCutieUtilityItemData userCutieUtilityItem;
        /// <summary>
        /// ユーザの保持するキューティー情報
        /// </summary>
        [JsonProperty("user_cutie")]
        public UserCutieLargeData userCutie;
        /// <summary>
        /// 変更になった特技に関する情報
        /// </summary>
        [JsonProperty("speciality_update_list_info")]
        public SpecialityUpdateInfoData specialityUpdateListInfo;
    }

    /// <summary>
    /// CyclingComplete
    /// </summary>
    [Serializable]
    public class CyclingCompleteResponse : AbstractEntity {
        /// <summary>
        /// プレイヤー
        /// </summary>
        [JsonProperty("player")]
        public PlayerLargeData player;
        /// <summary>
        /// 終了演出
        /// </summary>
        [JsonProperty("finish_story")]
        public StoryData finishStory;
        /// <summary>
        /// ユーザーのイベントポイント情報
        /// </summary>
        [JsonProperty("user_event_point_with_incentive_level")]
        public UserEventPointWithIncentiveLevelData userEventPointWithIncentiveLevel;
        /// <summary>
        /// ユーザーのイベントキューティーポイント情報
        /// </summary>
        [JsonProperty("user_event_cutie_point")]
        public UserEventCutiePointLargeData userEventCutiePoint;
        /// <summary>
        /// イベント個人ランキング
        /// </summary>
        [JsonProperty("event_user_ranking")]
        public EventUserRankingLargeData eventUserRanking;
        /// <summary>
        /// イベント個人キューティーランキング
        /// </summary>
        [JsonProperty("event_cutie_user_ranking")]
        public EventCutieUserRankingLargeData eventCutieUserRanking;
        /// <summary>
        /// 加算される能力値ポイント
        /// </summary>
        [JsonProperty("additional_ability_point")]
        public int additionalAbilityPoint;
        /// <summary>
        /// ユーザが獲得した声援情報
        /// </summary>
        [JsonProperty("user_event_cheers")]
        public List<UserEventCheerLargeData> userEventCheers;
        /// <summary>
        /// チームが獲得した声援情報
        /// </summary>
        [JsonProperty("team_event_cheers")]
        public List<TeamEventCheerLargeData> teamEventCheers;
        /// <summary>
        /// 自主錬解禁演出
        /// </summary>
        [JsonProperty("event_practice_unlock_story")]
        public StoryData eventPracticeUnlockStory;
        /// <summary>
        /// 追加されたイベント自主錬
        /// </summary>
        [JsonProperty("event_unlock_practices")]
        public List<PracticeLargeData> eventUnlockPractices;
        /// <summary>
        /// ユーザー所持アイテムリスト
        /// </summary>
        [JsonProperty("user_items")]
        public List<UserItemLargeData> userItems;
        /// <summary>
        /// 補填したプレゼント
        /// </summary>
        [JsonProperty("overflow_user_gifts")]
        public List<UserGiftLargeData> overflowUserGifts;
        /// <summary>
        /// サイクリングコース達成報酬を獲得済みか
        /// </summary>
        [JsonProperty("has_received_event_point_incentive")]
        public int hasReceivedEventPointIncentive;
    }

    /// <summary>
    /// CyclingConsumeItem
    /// </summary>
    [Serializable]
    public class CyclingConsumeItemResponse : AbstractEntity {
        /// <summary>
        /// アイテム情報
        /// </summary>
        [JsonProperty("user_item")]
        public UserItemLargeData userItem;
        /// <summary>
        /// ガチャチケットの場合：ガチャ結果
        /// ガチャチケット以外の場合：未定義
        /// </summary>
        [JsonProperty("card_result")]
        public object cardResult;
    }

    /// <summary>
    /// CyclingEnter
    /// </summary>
    [Serializable]
    public class CyclingEnterResponse : AbstractEntity {
        /// <summary>
        /// サイクリング個別
        /// </summary>
        [JsonProperty("practice")]
        public PracticeLargeData practice;
        /// <summary>
        /// イベントキューティーを持っているか
        /// </summary>
        [JsonProperty("has_event_cutie")]
        public int hasEventCutie;
        /// <summary>
        /// 現在のユーザーのイベントキューティーの情報
        /// </summary>
        [JsonProperty("cutie_id")]
        public int cutieId;
        /// <summary>
        /// ユーザーのイベントポイント情報
        /// </summary>
        [JsonProperty("user_event_point_with_incentive_level")]
        public UserEventPointWithIncentiveLevelData userEventPointWithIncentiveLevel;
        /// <summary>
        /// ユーザーのイベントキューティーポイント情報
        /// </summary>
        [JsonProperty("user_event_cutie_point")]
        public UserEventCutiePointLargeData userEventCutiePoint;
        /// <summary>
        /// イベント個人ランキング
        /// </summary>
        [JsonProperty("event_user_ranking")]
        public EventUserRankingLargeData eventUserRanking;
        /// <summary>
        /// イベント個人キューティーランキング
        /// </summary>
        [JsonProperty("event_cutie_user_ranking")]
        public EventCutieUserRankingLargeData eventCutieUserRanking;
        /// <summary>
        /// ユーザが獲得した声援情報
        /// </summary>
        [JsonProperty("user_event_cheers")]
        public List<UserEventCheerLargeData> userEventCheers;
        /// <summary>
        /// チームが獲得した声援情報
        /// </summary>
        [JsonProperty("team_event_cheers")]
        public List<TeamEventCheerLargeData> teamEventCheers;
    }

    /// <summary>
    /// CyclingPrepareStart
    /// </summary>
    [Serializable]
    public class CyclingPrepareStartResponse : AbstractEntity {
        /// <summary>
        /// ユーザが保持するサイクリングデータ
        /// </summary>
        [JsonProperty("user_cycling")]
        public UserCyclingData userCycling;
        /// <summary>
        /// サイクリング一覧
        /// </summary>
        [JsonProperty("practice")]
        public PracticeLargeData practice;
        /// <summary>
        /// 障害物にかすったときのペナルティ割合
        /// </summary>
        [JsonProperty("collision_penalty_ratios")]
        public List<float> collisionPenaltyRatios;
        /// <summary>
        /// ユーザが獲得した声援情報
        /// </summary>
        [JsonProperty("user_event_cheers")]
        public List<UserEventCheerLargeData> userEventCheers;
        /// <summary>
        /// チームが獲得した声援情報
        /// </summary>
        [JsonProperty("team_event_cheers")]
        public List<TeamEventCheerLargeData> teamEventCheers;
        /// <summary>
        /// 魔除けを使用するかどうか
        /// </summary>
        [JsonConverter(typeof(BoolConverter))]
        [JsonProperty("is_use_amulet")]
        public bool isUseAmulet;
    }

    /// <summary>
    /// CyclingStart
    /// </summary>
    [Serializable]
    public class CyclingStartResponse : AbstractEntity {
        /// <summary>
        /// 現在の体力
        /// </summary>
        [JsonProperty("current_physical")]
        public int currentPhysical;
        /// <summary>
        /// 体力最終更新時刻
        /// </summary>
        [JsonConverter(typeof(DateTimeConverter))]
        [JsonProperty("physical_updated_at")]
        public DateTime physicalUpdatedAt;
    }

    /// <summary>
    /// DebugNo
    /// </summary>
    [Serializable]
    public class DebugNoResponse : AbstractEntity {
    }

    /// <summary>
    /// DuelComplete
    /// </summary>
    [Serializable]
    public class DuelCompleteResponse : AbstractEntity {
        /// <summary>
        /// 成長情報付きユーザーライバル情報
        /// </summary>
        [JsonProperty("user_rival")]
        public UserRivalData userRival;
        /// <summary>
        /// 加算される打者の能力ポイント
        /// </summary>
        [JsonProperty("additional_batting_point")]
        public long additionalBattingPoint;
        /// <summary>
        /// 加算される投手の能力ポイント
        /// </summary>
        [JsonProperty("additional_pitching_point")]
        public long additionalPitchingPoint;
        /// <summary>
        /// 取得したチームイベントポイント情報
        /// </summary>
        [JsonProperty("team_event_duel_point")]
        public TeamEventDuelPointLargeData teamEventDuelPoint;
        /// <summary>
        /// プレイヤー
        /// </summary>
        [JsonProperty("player")]
        public PlayerLargeData player;
        /// <summary>
        /// 加算された能力値ポイント数
        /// </summary>
        [JsonProperty("additional_ability_point")]
        public int additionalAbilityPoint;
        /// <summary>
        /// 成長したゲームアイテム経験値
        /// </summary>
        [JsonProperty("grew_up_game_item_experience")]
        public GameItemExperienceData grewUpGameItemExperience;
        /// <summary>
        /// 更新されたユーザゲームアイテム
        /// </summary>
        [JsonProperty("updated_user_game_item")]
        public UserGameItemLargeData updatedUserGameItem;
        /// <summary>
        /// 更新用のトークン情報
        /// </summary>
        [JsonProperty("last_user_duel_action_id")]
        public long? lastUserDuelActionId;
        /// <summary>
        /// ユーザーのイベントポイントリスト
        /// </summary>
        [JsonProperty("user_event_points")]
        public List<UserEventPointLargeData> userEventPoints;
        /// <summary>
        /// イベント個人ランキング
        /// </summary>
        [JsonProperty("event_user_ranking")]
        public EventUserRankingLargeData eventUserRanking;
        /// <summary>
        /// ユーザー所持アイテムリスト
        /// </summary>
        [JsonProperty("user_items")]
        public List<UserItemLargeData> userItems;
        /// <summary>
        /// 終了演出
        /// </summary>
        [JsonProperty("finish_story")]
        public StoryData finishStory;
        /// <summary>
        /// ユーザーのチュートリアルフェイズ情報
        /// </summary>
        [JsonProperty("user_tutorial_phase")]
        public UserTutorialPhaseLargeData userTutorialPhase;
    }

    /// <summary>
    /// DuelConsumeItem
    /// </summary>
    [Serializable]
    public class DuelConsumeItemResponse : AbstractEntity {
        /// <summary>
        /// アイテム情報
        /// </summary>
        [JsonProperty("user_item")]
        public UserItemLargeData userItem;
        /// <summary>
        /// ガチャチケットの場合：ガチャ結果
        /// ガチャチケット以外の場合：未定義
        /// </summary>
        [JsonProperty("card_result")]
        public object cardResult;
    }

    /// <summary>
    /// DuelEnter
    /// </summary>
    [Serializable]
    public class DuelEnterResponse : DuelUpdateInfoData {
        /// <summary>
        /// レベル攻略済みかどうか
        /// </summary>
        [JsonConverter(typeof(BoolConverter))]
        [JsonProperty("can_view_npc_team_board")]
        public bool canViewNpcTeamBoard;
        /// <summary>
        /// 必要体力
        /// </summary>
        [JsonProperty("need_physical")]
        public int needPhysical;
        /// <summary>
        /// NPCチーム
        /// </summary>
        [JsonProperty("npc_team")]
        public DuelGameNpcTeamData npcTeam;
        /// <summary>
        /// 抽選されたNPCのキューティーID
        /// </summary>
        [JsonProperty("npc_ids")]
        public List<int> npcIds;
        /// <summary>
        /// 声援が行えるNPCのID
        /// </summary>
        [JsonProperty("cheer_npc_id")]
        public int cheerNpcId;
        /// <summary>
        /// 更新用のトークン情報
        /// </summary>
        [JsonProperty("last_user_duel_action_id")]
        public long? lastUserDuelActionId;
        /// <summary>
        /// ユーザーのイベントポイントリスト
        /// </summary>
        [JsonProperty("user_event_points")]
        public List<UserEventPointLargeData> userEventPoints;
        /// <summary>
        /// 魔除けを使用するかどうか
        /// </summary>
        [JsonConverter(typeof(BoolConverter))]
        [JsonProperty("is_use_amulet")]
        public bool isUseAmulet;

        /// <summary>
        /// Copies ten members from a DuelUpdateInfoData onto this enter reply by direct assignment.
        /// The enter-only members (canViewNpcTeamBoard, needPhysical, npcTeam, npcIds, cheerNpcId,
        /// lastUserDuelActionId, userEventPoints, isUseAmulet) are never touched and keep the
        /// values from the original enter call. data is dereferenced without a check, so passing
        /// null throws NullReferenceException on the first assignment, before any member has
        /// changed.
        /// </summary>
        virtual public void Merge(DuelUpdateInfoData data) {
            // Each line takes the value from data unconditionally. A null previousDuelGame in data
            // overwrites a non-null value held here rather than being skipped.
            previousDuelGame = data.previousDuelGame;
            // The next-game information is replaced in the same way, whatever data holds.
            nextDuelGame = data.nextDuelGame;
            // The flag is copied even when false, so a true flag from the enter reply is cleared
            // by an update that carries false.
            reentryRequired = data.reentryRequired;
            // hasUnreadTimeline is overwritten on the same terms as the other members.
            hasUnreadTimeline = data.hasUnreadTimeline;
            // This assigns rather than appends, so players present only in the older data do not
            // carry over through this line.
            duelPlayers = data.duelPlayers;
            // This replaces the rival collection rather than combining it with the one already
            // held.
            userRivals = data.userRivals;
            // Duel actions are assigned, not concatenated. Actions held only in this object's
            // earlier list are not kept by this line.
            userDuelActions = data.userDuelActions;
            // The team duel point value from data replaces the one held here.
            teamEventDuelPoint = data.teamEventDuelPoint;
            // Cheers are taken wholesale from data, including a null or empty value.
            teamEventCheers = data.teamEventCheers;
            // The fever point is assigned last. The ten assignments are independent of one
            // another, so their order does not change the merged result unless a member's setter
            // has side effects.
            teamEventFeverPoint = data.teamEventFeverPoint;
        }
    }

    /// <summary>
    /// DuelGameList
    /// </summary>
    [Serializable]
    public class DuelGameListResponse : AbstractEntity {
        /// <summary>
        /// NPCチーム
        /// </summary>
        [JsonProperty("npc_team")]
        public DuelGameNpcTeamData npcTeam;
        /// <summary>
        /// 勝ち試合数
        /// </summary>
        [JsonProperty("win")]
        public int win;
        /// <summary>
        /// 負け試合数
        /// </summary>
        [JsonProperty("loss")]
        public int loss;
        /// <summary>
        /// 引き分け試合数
        /// </summary>
        [JsonProperty("draw")]
        public int draw;
        /// <summary>
        /// 前回までのゲーム情報
        /// </summary>
        [JsonProperty("previous_duel_game")]
        public DuelGameLargeData previousDuelGame;
        /// <summary>
        /// 次に始まるゲーム情報
        /// </summary>
        [JsonProperty("duel_games")]
        public List<DuelGameLargeData> duelGames;
        /// <summary>
        /// チームが獲得した試合結果の履歴
        /// </summary>
        [JsonProperty("team_event_duel_points")]
        public List<TeamEventDuelPointData> teamEventDuelPoints;
    }

    /// <summary>
    /// DuelGame
    /// </summary>
    [Serializable]
    public class DuelGameResponse : AbstractEntity {
        /// <summary>
        /// 最後に実施したゲーム
        /// </summary>
        [JsonProperty("duel_game")]
        public DuelGameLargeData duelGame;
    }

    /// <summary>
    /// DuelLevel
    /// </summary>
    [Serializable]
    public class DuelLevelResponse : AbstractEntity {
        /// <summary>
        /// NPCのレベル
        /// </summary>
        [JsonProperty("npc_team_level")]
        public int npcTeamLevel;
    }

    /// <summary>
    /// DuelNpcTeamTimelineHistory
    /// </summary>
    [Serializable]
    public class DuelNpcTeamTimelineHistoryResponse : AbstractEntity {
        /// <summary>
        /// NPCチームのタイムライン
        /// </summary>
        [JsonProperty("npc_team_timelines")]
        public List<TeamTimelineLargeData> npcTeamTimelines;
    }

    /// <summary>
    /// DuelNpcTeamTimeline
    /// </summary>
    [Serializable]
    public class DuelNpcTeamTimelineResponse : AbstractEntity {
        /// <summary>
        /// NPCチーム
        /// </summary>
        [JsonProperty("npc_team")]
        public DuelGameNpcTeamData npcTeam;
        /// <summary>
        /// 背景
        /// </summary>
        [JsonProperty("background")]
        public int? background;
        /// <summary>
        /// NPCチームのタイムライン
        /// </summary>
        [JsonProperty("npc_team_timelines")]
        public List<TeamTimelineLargeData> npcTeamTimelines;
        /// <summary>
        /// 未読のタイムラインがあるかどうか
        /// </summary>
        [JsonConverter(typeof(BoolConverter))]
        [JsonProperty("is_unread_team_timeline")]
        public bool isUnreadTeamTimeline;
    }

    /// <summary>
    /// DuelPrepareStart
    /// </summary>
    [Serializable]
    public class DuelPrepareStartResponse : AbstractEntity {
        /// <summary>
        /// その他のユーザー用駆動用トークン
        /// </summary>
        [JsonProperty("duel_token")]
        public string duelToken;
        /// <summary>
        /// ユーザーライバル情報
        /// </summary>
        [JsonProperty("user_rival")]
        public UserRivalData userRival;
        /// <summary>
        /// ユーザーのイベントポイント
        /// </summary>
        [JsonProperty("user_event_points")]
        public List<UserEventPointLargeData> userEventPoints;
        /// <summary>
        /// イベント個人ランキング情報
        /// </summary>
        [JsonProperty("event_user_ranking")]
        public EventUserRankingLargeData eventUserRanking;
        /// <summary>
        /// チームが取得した声援情報
        /// </summary>
        [JsonProperty("team_event_cheers")]
        public List<TeamEventCheerDetailData> teamEventCheers;
        /// <summary>
        /// 開始演出
        /// </summary>
        [JsonProperty("story")]
        public StoryData story;
        /// <summary>
        /// NPCの攻撃力加算
        /// </summary>
        [JsonProperty("bonus_damage")]
        public long bonusDamage;
        /// <summary>
        /// 声援による攻撃力加算
        /// </summary>
        [JsonProperty("cheer_bonus_damage")]
        public int cheerBonusDamage;
        /// <summary>
        /// チームのフィーバーゲージ
        /// </summary>
        [JsonProperty("team_event_fever_point")]
        public TeamEventFeverPointDetailData teamEventFeverPoint;
        /// <summary>
        /// 魔除けを使用するかどうか
        /// </summary>
        [JsonConverter(typeof(BoolConverter))]
        [JsonProperty("is_use_amulet")]
        public bool isUseAmulet;
    }

    /// <summary>
    /// DuelStart
    /// </summary>
    [Serializable]
    public class DuelStartResponse : AbstractEntity {
        /// <summary>
        /// 現在の体力
        /// </summary>
        [JsonProperty("current_physical")]
        public int currentPhysical;
        /// <summary>
        /// 体力最終更新時刻
        /// </summary>
        [JsonConverter(typeof(DateTimeConverter))]
        [JsonProperty("physical_updated_at")]
        public DateTime physicalUpdatedAt;
    }
}
