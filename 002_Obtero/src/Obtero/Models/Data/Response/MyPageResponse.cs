namespace Obtero.Models.Data.Response
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>マイページ取得API返却データ</summary>
    [Serializable]
    public class MyPageResponse : AbstractEntity
    {
        /// <summary>チームメンバーランキング情報</summary>
        [JsonProperty("team_member_ranking")]
        public TeamMemberRankingLargeData teamMemberRanking;
        /// <summary>シーズンデータ</summary>
        [JsonProperty("current_season")]
        public SeasonLargeData currentSeason;
        /// <summary>ユーザーごとのガイド情報</summary>
        [JsonProperty("footer_info")]
        public FooterInfoResponse footerInfo;
        /// <summary>ゲーム情報</summary>
        [JsonProperty("game")]
        public GameMinimumData game;
        /// <summary>全員おめでとう情報</summary>
        [JsonProperty("bonuses")]
        public List<BonusData> bonuses;
        /// <summary>ユーザーチーム</summary>
        [JsonProperty("team")]
        public TeamLargeData team;
        /// <summary>ローカルプッシュ予定情報</summary>
        [JsonProperty("local_push_schedule")]
        public List<LocalPushScheduleLargeData> localPushSchedule;
        /// <summary>時間</summary>
        [JsonProperty("refresh_time")]
        public int? refreshTime;
        /// <summary>未読区分</summary>
        [JsonConverter(typeof(BoolConverter))]
        [JsonProperty("is_unread_team_timeline")]
        public bool isUnreadTeamTimeline;
        /// <summary>コレクションウィッシュリストID</summary>
        [JsonProperty("current_collection_wishlist_id")]
        public long? currentCollectionWishlistID;
        /// <summary>試合結果</summary>
        [JsonProperty("game_result")]
        public CurrentGameResultData gameResult;
        /// <summary>ランキングメッセージ一覧</summary>
        [JsonProperty("ranking_messages")]
        public List<string> rankingMessages;
        /// <summary>チーム順位</summary>
        [JsonProperty("team_rank")]
        public long? teamRank;

        /// <summary>ゲーム情報</summary>
        [JsonProperty("games")]
        public List<GameData> games;

        /// <summary>コウシエンエントリー済みチーム情報</summary>
        [JsonProperty("koshien_entry_team")]
        public KoshienEntryTeamLargeData koshienEntryTeam;

        /// <summary>コウシエンに登録している拠点情報</summary>
        [JsonProperty("koshien_spot")]
        public KoshienSpotLargeData koshienSpot;

        /// <summary>チームイベントデイリーグループ情報</summary>
        [JsonProperty("team_event_daily_group")]
        public TeamEventDailyGroupLargeData teamEventDailyGroup;

        /// <summary>チームマルチレイド</summary>
        [JsonProperty("team_multi_raids")]
        public List<TeamMultiRaidLargeData> teamMultiRaids;

        /// <summary>インフォメーション情報</summary>
        [JsonProperty("information")]
        public Dictionary<string, string> information;

        /// <summary>ユーザーフィッシングレイド情報</summary>
        [JsonProperty("user_fishing_raid")]
        public UserFishingRaidLargeData userFishingRaid;

        /// <summary>チーム軍団レイド敵情報</summary>
        [JsonProperty("team_corps_raid_enemy")]
        public TeamCorpsRaidEnemyData teamCorpsRaidEnemy;

        /// <summary>闘技場情報</summary>
        [JsonProperty("duel_game_info")]
        public DuelGameInfoData duelGameInfo;

        /// <summary>ユーザー流星ボス撃破情報</summary>
        [JsonProperty("user_meteor_boss")]
        public UserMeteorBossData userMeteorBoss;

        /// <summary>累計ログイン日数</summary>
        [JsonProperty("cumulative_login_days_count")]
        public int cumulativeLoginDaysCount;

        /// <summary>累計ログインボーナス</summary>
        [JsonProperty("cumulative_login_bonus")]
        public CumulativeLoginBonusProductLargeData cumulativeLoginBonus;

        /// <summary>ポップアップレビューフラグ</summary>
        [JsonConverter(typeof(BoolConverter))]
        [JsonProperty("is_pop_up_review")]
        public bool isPopUpReview;

        /// <summary>引き継ぎポップアップ表示 </summary>
        [JsonConverter(typeof(BoolConverter))]
        [JsonProperty("is_pop_up_transfer")]
        public bool isPopUpTransfer;

        /// <summary>ユーザー広告動画情報</summary>
        [JsonProperty("user_ad_videos")]
        public List<UserAdVideoData> userAdVideos;
    }
}
