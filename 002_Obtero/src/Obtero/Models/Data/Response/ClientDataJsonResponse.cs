using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	/// <summary>
	/// マスタデータを内包したレスポンス
	/// </summary>
	[System.Serializable]
	public class ClientDataJsonResponse: AbstractEntity
	{
		/// <summary>
		/// エピソード投稿用のメールアドレス
		/// </summary>
		[JsonProperty("mail_address_for_episode")]
		public string mailAddressForEpisode;

		/// <summary>
		/// （非推奨）意見送信用のメールアドレス
		/// </summary>
		[System.ObsoleteAttribute]
		[JsonProperty("mail_address_for_opinion")]
		public string mailAddressForOpinion;
		
		/// <summary>
		/// 期間限定スペシャル報酬 挑戦条件詳細マスタデータ配列
		/// </summary>
		[JsonProperty("event_special_incentive_conditions")]
		public List<EventSpecialIncentiveConditionLargeData> eventSpecialIncentiveConditions;

		/// <summary>
		/// 期間限定スペシャル報酬の商品一覧
		/// </summary>
		[JsonProperty("event_special_incentive_products")]
		public List<EventSpecialIncentiveProductLargeData> eventSpecialIncentiveProducts;

		/// <summary>
		/// マスタデータのバージョン
		/// </summary>
		[JsonProperty("version")]
		public int version;

		/// <summary>
		/// ゲームのスケジュール
		/// </summary>
		[JsonProperty("game_schedule")]
		public List<int> gameSchedule;

		/// <summary>
		/// 主人公初期アバターのIDの配列です。
		/// </summary>
		[JsonProperty("first_avatar_ids")]
		public List<int> firstAvatarIds;

		/// <summary>
		/// 主人公の初期チャートの最大スケールです。
		/// </summary>
		[JsonProperty("first_avatar_chart_max_scale")]
		public int firstAvatarChartMaxScale;

		/// <summary>
		/// シーズンマスタデータ配列
		/// </summary>
		[JsonProperty("seasons")]
		public List<SeasonMinimumData> seasons;

		/// <summary>
		/// アイテムマスタデータ配列
		/// </summary>
		[JsonProperty("items")]
		public List<ItemData> items;
		
		/// <summary>
		/// ゲーム内にあるアイテムの情報です。
		/// </summary>
		[JsonProperty("game_items")]
		public List<GameItemData> gameItems;
		
		/// <summary>
		/// ゲームに登場するアバターの情報です。
		///  </summary>
		[JsonProperty("avatars")]
		public List<AvatarData> avatars;
		
		/// <summary>
		/// 能力値ボーナスを振れる上限点です。
		/// </summary>
		[JsonProperty("ability_bonus_point_limit")]
		public int abilityBonusPointLimit;
		
		/// <summary>
		/// キューティーマスター配列
		/// </summary>
		[JsonProperty("cuties")]
		public List<CutieData> cuties;
		
		/// <summary>
		/// npcのマスタ
		/// </summary>
		[JsonProperty("npcs")]
		public List<NpcData> npcs;
		
		/// <summary>
		/// ヘッダーのセリフのマスタ
		/// </summary>
		[JsonProperty("header_serifs")]
		public List<HeaderSerifData> headerSerifs;
		
		/// <summary>
		/// ブロック情報です。
		/// </summary>
		[JsonProperty("blocks")]
		public List<BlockMinimumData> blocks;
		
		/// <summary>
		/// リーグ情報です
		/// </summary>
		[JsonProperty("leagues")]
		public List<LeagueMinimumData> leagues;
		
		/// <summary>
		/// 初心者リーグのIDです。
		/// </summary>
		[JsonProperty("beginner_league_id")]
		public int beginnerLeagueId;
		
		/// <summary>
		/// エラー情報です。
		/// </summary>
		[JsonProperty("errors")]
		public List<ErrorData> errors;
		
		/// <summary>
		/// トロフィーの情報です。
		///  </summary>
		[JsonProperty("trophies")]
		public List<TrophyData> trophies;
		
		/// <summary>
		/// ログインキャンペーンです。
		/// </summary>
		[JsonProperty("login_campaigns")]
		public List<LoginCampaignLargeData> loginCampaigns;
		
		/// <summary>
		/// ログインキャンペーンのログインボーナスです。
		/// </summary>
		[JsonProperty("login_bonuses")]
		public List<LoginBonusLargeData> loginBonuses;
		
		/// <summary>
		/// 累計ログイン報酬のデータです。
		/// </summary>
		[JsonProperty("cumulative_login_bonuses")]
		public List<CumulativeLoginBonusSectionProductLargeData> cumulativeLoginBonuses;
		
		/// <summary>
		/// コレクションの情報です。
		/// </summary>
		[JsonProperty("collections")]
		public List<CollectionData> collections;
		
		/// <summary>
		/// コレクションアイテムのマスタデータです。
		/// </summary>
		[JsonProperty("collection_items")]
		public List<CollectionItemData> collectionItems;
		
		/// <summary>
		/// コレクションクエストのマスタデータ
		/// </summary>
		[JsonProperty("collection_tasks")]
		public List<CollectionTaskData> collectionTasks;
		
		/// <summary>
		/// コレクションクエストの報酬です。
		/// </summary>
		[JsonProperty("collection_task_incentives")]
		public List<CollectionTaskIncentiveData> collectionTaskIncentives;
		
		/// <summary>
		/// ゲーム内の施設の情報です。
		/// </summary>
		[JsonProperty("facilities")]
		public List<FacilityData> facilities;
		
		/// <summary>
		/// ゲーム内施設の効果の情報です。
		/// </summary>
		[JsonProperty("facility_effects")]
		public List<FacilityEffectData> facilityEffects;
		
		/// <summary>
		/// 練習のアンロックの条件の情報です。
		/// </summary>
		[JsonProperty("practice_unlock_conditions")]
		public List<PracticeUnlockConditionData> practiceUnlockConditions;
		
		/// <summary>
		/// アバターのランクです。
		/// </summary>
		[JsonProperty("avatar_ranks")]
		public List<AvatarRankData> avatarRanks;
		
		/// <summary>
		/// 検索ランクの情報です。
		/// </summary>
		[JsonProperty("search_ranks")]
		public List<SearchRankData> searchRanks;
		
		/// <summary>
		/// スキルの情報です。
		/// </summary>
		[JsonProperty("skills")]
		public List<SkillData> skills;
		
		/// <summary>
		/// スタミナのステータス一覧です。
		/// </summary>
		[JsonProperty("stamina_statuses")]
		public List<StaminaStatusData> staminaStatuses;
		
		/// <summary>
		/// スタンプです。
		/// </summary>
		[JsonProperty("stamps")]
		public List<StampLargeData> stamps;
		
		/// <summary>
		/// ゴールド交換の情報です。
		/// </summary>
		[JsonProperty("gold_exchanges")]
		public List<GoldExchangeLargeData> goldExchanges;
		
		/// <summary>
		/// ガチャポイント交換の情報です。
		/// </summary>
		[JsonProperty("gacha_point_exchanges")]
		public List<GachaPointExchangeLargeData> gachaPointExchanges;
		
		/// <summary>
		/// チュートリアルの情報です
		/// </summary>
		[JsonProperty("tutorial_phases")]
		public List<TutorialPhaseLargeData> tutorialPhases;
		
		/// <summary>
		/// チュートリアルの情報です
		/// </summary>
		[JsonProperty("tutorial_expansion_phases")]
		public List<TutorialPhaseLargeData> tutorialExpansionPhases;
		
		/// <summary>
		/// ゲーム内報酬の情報です。
		/// </summary>
		[JsonProperty("game_incentives")]
		public List<GameIncentiveLargeData> gameIncentives;
		
		/// <summary>
		/// ヘルプのデータです。
		/// </summary>
		[JsonProperty("helps")]
		public List<HelpLargeData> helps;
		
		/// <summary>
		/// ヘルプの説明ページデータです。
		/// </summary>
		[JsonProperty("help_sections")]
		public List<HelpSectionLargeData> helpSections;
		
		/// <summary>
		/// 招待キャンペーンのデータ
		/// </summary>
		[JsonProperty("invitation_campaigns")]
		public List<InvitationCampaignLargeData> invitationCampaigns;
		
		/// <summary>
		/// メダル交換のデータ
		/// </summary>
		[JsonProperty("medal_exchanges")]
		public List<MedalExchangeLargeData> medalExchanges;
		
		/// <summary>
		/// メダル交換の報酬
		/// </summary>
		[JsonProperty("medal_exchange_incentives")]
		public List<MedalExchangeIncentiveLargeData> medalExchangeIncentives;
		
		/// <summary>
		/// バイラルキャンペーンの情報です。
		/// </summary>
		[JsonProperty("viral_campaigns")]
		public List<ViralCampaignLargeData> viralCampaigns;
		
		/// <summary>
		/// バイラルキャンペーンの報酬一覧です。
		/// </summary>
		[JsonProperty("viral_campaign_incentives")]
		public List<ViralCampaignIncentiveLargeData> viralCampaignIncentives;
		
		/// <summary>
		/// 期間限定イベントのデータ配列です。
		/// </summary>
		[JsonProperty("events")]
		public List<EventLargeData> events;
		
		/// <summary>
		/// 期間限定イベントの期間の情報です。
		/// </summary>
		[JsonProperty("event_terms")]
		public List<EventTermLargeData> eventTerms;
		
		/// <summary>
		/// 期間限定イベントの日数の情報です。
		/// </summary>
		[JsonProperty("event_daily_phases")]
		public List<EventDailyPhaseLargeData> eventDailyPhases;
		
		/// <summary>
		/// 期間限定イベントの解説の情報です。
		/// </summary>
		[JsonProperty("event_explanations")]
		public List<EventExplanationLargeData> eventExplanations;
		
		/// <summary>
		/// 期間限定イベントの解説のセクションの情報です。
		/// </summary>
		[JsonProperty("event_explanation_sections")]
		public List<EventExplanationSectionLargeData> eventExplanationSections;

		/// <summary>
		/// 期間限定イベントの解説のセクションの中の商品情報です。
		/// </summary>
		[JsonProperty("event_explanation_section_products")]
		public List<EventExplanationSectionProductLargeData> eventExplanationSectionProducts;

		/// <summary>
		/// その期間内に任意のポイントを獲得すると特典を獲得できる
		/// </summary>
		[JsonProperty("event_point_incentive_sections")]
		public List<EventPointIncentiveSectionLargeData> eventPointIncentiveSections;

		/// <summary>
		/// その期間内に任意のポイントを獲得すると特典を獲得できる
		/// </summary>
		[JsonProperty("event_point_incentive_section_products")]
		public List<EventPointIncentiveSectionProductLargeData> eventPointIncentiveSectionProducts;

		/// <summary>
		/// 期間中にランキングで上位に入ると特典が得られるランキング
		/// </summary>
		[JsonProperty("event_ranking_award_sections")]
		public List<EventRankingAwardSectionLargeData> eventRankingAwardSections;

		/// <summary>
		/// 期間中にランキングで上位に入ると特典が得られるランキング
		/// </summary>
		[JsonProperty("event_ranking_award_section_products")]
		public List<EventRankingAwardSectionProductLargeData> eventRankingAwardSectionProducts;

		/// <summary>
		/// 期間中にショーダウンで特定のレベルをクリアすると特典が得られるキャンペーン
		/// </summary>
		[JsonProperty("showdown_level_incentive_sections")]
		public List<ShowdownLevelIncentiveSectionLargeData> showdownLevelIncentiveSections;

		/// <summary>
		/// 期間中にショーダウンで特定のレベルをクリアすると特典が得られるキャンペーン
		/// </summary>
		[JsonProperty("showdown_level_incentive_section_products")]
		public List<ShowdownLevelIncentiveSectionProductLargeData> showdownLevelIncentiveSectionProducts;

		/// <summary>
		/// 期間中にのみ開催されるイベントのゲーム内アイテム
		/// </summary>
		[JsonProperty("event_items")]
		public List<EventItemLargeData> eventItems;

		/// <summary>
		/// レイドのデータ
		/// </summary>
		[JsonProperty("raids")]
		public List<RaidLargeData> raids;

		/// <summary>
		/// ダービーのデータ
		/// </summary>
		[JsonProperty("derbies")]
		public List<DerbyLargeData> derbies;

		/// <summary>
		/// ショーダウンのレベルごとのデータ
		/// </summary>
		[JsonProperty("showdown_levels")]
		public List<ShowdownLevelData> showdownLevels;

		/// <summary>
		/// チームバトルの音節のデータ
		/// </summary>
		[JsonProperty("team_battle_syllables")]
		public List<TeamBattleSyllableData> teamBattleSyllables;

		/// <summary>
		/// ミニゲームの難易度情報
		/// </summary>
		[JsonProperty("minigame_difficulties")]
		public List<MinigameDifficultyData> minigameDifficulties;

		/// <summary>
		/// マルチレイドの難易度情報
		/// </summary>
		[JsonProperty("multi_raid_difficulties")]
		public List<MultiRaidDifficultyData> multiRaidDifficulties;

		/// <summary>
		/// 期間中のゲーム内アイテム一覧
		/// </summary>
		[JsonProperty("event_game_items")]
		public List<EventGameItemLargeData> eventGameItems;

		/// <summary>
		/// キューティーセリフの情報です。
		/// </summary>
		[JsonProperty("cutie_serifs")]
		public List<CutieSerifData> cutieSerifs;

		/// <summary>
		/// マルチレイドのデータ
		/// </summary>
		[JsonProperty("multi_raids")]
		public List<MultiRaidLargeData> multiRaids;

		/// <summary>
		/// 釣りイベントで出現し得る魚
		/// </summary>
		[JsonProperty("fishes")]
		public List<FishLargeData> fishes;

		/// <summary>
		/// 釣りイベントのレイド
		/// </summary>
		[JsonProperty("fishing_raids")]
		public List<FishingRaidLargeData> fishingRaids;

		/// <summary>
		/// イベントランキングの期間中の日時でもらえる報酬。
		/// </summary>
		[JsonProperty("event_daily_ranking_award_sections")]
		public List<EventDailyRankingAwardSectionLargeData> eventDailyRankingAwardSections;

		/// <summary>
		/// イベントランキングの期間中の日時でもらえる報酬。
		/// </summary>
		[JsonProperty("event_daily_ranking_award_section_products")]
		public List<EventDailyRankingAwardSectionProductLargeData> eventDailyRankingAwardSectionProducts;

		/// <summary>
		/// キューティーの成長タイプごとのデータ
		/// </summary>
		[JsonProperty("cutie_growth_types")]
		public List<CutieGrowthTypeData> cutieGrowthTypes;

		/// <summary>
		/// キューティーの成長係数
		/// </summary>
		[JsonProperty("cutie_growth_coefficients")]
		public List<CutieGrowthCoefficientData> cutieGrowthCoefficients;

		/// <summary>
		/// キューティーのエサ
		/// </summary>
		[JsonProperty("cutie_growth_items")]
		public List<CutieGrowthItemData> cutieGrowthItems;

		/// <summary>
		/// キューティーの状態異常を回復するアイテム
		/// </summary>
		[JsonProperty("cutie_cure_items")]
		public List<CutieCureItemData> cutieCureItems;

		/// <summary>
		/// キューティー関連のユーティリティアイテム
		/// </summary>
		[JsonProperty("cutie_utility_items")]
		public List<CutieUtilityItemData> cutieUtilityItems;

		/// <summary>
		/// 絆ランクのマスター
		/// </summary>
		[JsonProperty("love_ranks")]
		public List<LoveRankData> loveRanks;

		/// <summary>
		/// ミッションと、ミッションがタップされたときに開くコンテンツのマスター
		/// </summary>
		[JsonProperty("mission_contents")]
		public List<MissionContentLargeData> missionContents;

		/// <summary>
		/// ネイバーのマスター
		/// </summary>
		[JsonProperty("neighbors")]
		public List<NeighborLargeData> neighbors;

		/// <summary>
		/// スキル本のシリーズのマスター
		/// </summary>
		[JsonProperty("skill_book_series")]
		public List<SkillBookSeriesData> skillBookSeries;

		/// <summary>
		/// スキル本のマスター
		/// </summary>
		[JsonProperty("skill_books")]
		public List<SkillBookData> skillBooks;

		/// <summary>
		/// スペシャリティのシリーズ
		/// </summary>
		[JsonProperty("speciality_series")]
		public List<SpecialitySeriesData> specialitySeries;

		/// <summary>
		/// スペシャリティのマスター
		/// </summary>
		[JsonProperty("specialities")]
		public List<SpecialityData> specialities;

		/// <summary>
		/// 性格のマスター
		/// </summary>
		[JsonProperty("personalities")]
		public List<PersonalityData> personalities;

		/// <summary>
		/// ネイバーのランク
		/// </summary>
		[JsonProperty("neighbor_ranks")]
		public List<NeighborRankData> neighborRanks;

		/// <summary>
		/// イベント用に必要なアセットバンドルのマスター
		/// </summary>
		[JsonProperty("event_assetbundle_books")]
		public List<EventAssetBundleBookData> eventAssetbundleBooks;

		/// <summary>
		/// 部活ボスのセリフのマスター
		/// </summary>
		[JsonProperty("corps_boss_serifs")]
		public List<CorpsBossSerifData> corpsBossSerifs;

		/// <summary>
		/// 部活に出現する敵のマスター
		/// </summary>
		[JsonProperty("corps_enemies")]
		public List<CorpsEnemyData> corpsEnemies;

		/// <summary>
		/// 部活の敵をLvごとに管理するマスター
		/// </summary>
		[JsonProperty("corps_enemy_levels")]
		public List<CorpsEnemyLevelData> corpsEnemyLevels;

		/// <summary>
		/// 敵の特性のマスター
		/// </summary>
		[JsonProperty("corps_enemy_specialities")]
		public List<CorpsEnemySpecialityData> corpsEnemySpecialities;

		/// <summary>
		/// ライバル勝負のマスター
		/// </summary>
		[JsonProperty("rivals")]
		public List<RivalData> rivals;

		/// <summary>
		/// ライバル勝負のLvのマスター
		/// </summary>
		[JsonProperty("rival_levels")]
		public List<RivalLevelData> rivalLevels;

		/// <summary>
		/// ライバル勝負のLv達成での報酬のマスター
		/// </summary>
		[JsonProperty("rival_level_incentives")]
		public List<RivalLevelIncentiveData> rivalLevelIncentives;

		/// <summary>
		/// イベントの決闘フェーズ
		/// </summary>
		[JsonProperty("event_duel_phases")]
		public List<EventDuelPhaseLargeData> eventDuelPhases;

		/// <summary>
		/// 決闘の勝者報酬のマスター
		/// </summary>
		[JsonProperty("duel_game_winner_incentives")]
		public List<DuelGameWinnerIncentiveData> duelGameWinnerIncentives;

		/// <summary>
		/// メテオ回復ボールの詳細情報
		/// </summary>
		[JsonProperty("meteor_refill_balls")]
		public List<MeteorRefillBallData> meteorRefillBalls;

		/// <summary>
		/// メテオの情報
		/// </summary>
		[JsonProperty("meteors")]
		public List<MeteorData> meteors;

		/// <summary>
		/// メテオのグループの情報
		/// </summary>
		[JsonProperty("meteor_groups")]
		public List<MeteorGroupData> meteorGroups;

		/// <summary>
		/// メテオのボスの情報
		/// </summary>
		[JsonProperty("meteor_bosses")]
		public List<MeteorBossData> meteorBosses;

		/// <summary>
		/// メテオのバトルで出てくるドロップ
		/// </summary>
		[JsonProperty("meteor_drop_items")]
		public List<MeteorDropItemData> meteorDropItems;

		/// <summary>
		/// メテオのコンボボーナスのマスター
		/// </summary>
		[JsonProperty("meteor_combo_bonuses")]
		public List<MeteorComboBonusData> meteorComboBonuses;

		/// <summary>
		/// メテオの出現確率
		/// </summary>
		[JsonProperty("meteor_appearance_odds")]
		public List<MeteorAppearanceOddsData> meteorAppearanceOdds;

		/// <summary>
		/// イベントのフレンドボーナス
		/// </summary>
		[JsonProperty("event_friend_bonuses")]
		public List<EventFriendBonusData> eventFriendBonuses;

		/// <summary>
		/// 基本的な確率の分母
		/// </summary>
		[JsonProperty("default_probability_denominator")]
		public int defaultProbabilityDenominator;

		/// <summary>
		/// 友情エピソードのお題のマスター
		/// </summary>
		[JsonProperty("friendship_episode_themes")]
		public List<FriendshipEpisodeThemeData> friendshipEpisodeThemes;

		/// <summary>
		/// 友情エピソード
		/// </summary>
		[JsonProperty("friendship_episodes")]
		public List<FriendshipEpisodeData> friendshipEpisodes;

		/// <summary>
		/// 甲子園で勝利したチームの友情エピソード
		/// </summary>
		[JsonProperty("koshien_winning_team_friendship_episodes")]
		public List<KoshienWinningTeamFriendshipEpisodeData> koshienWinningTeamFriendshipEpisodes;

		/// <summary>
		/// サイクリング
		/// </summary>
		[JsonProperty("cycling_hearts")]
		public List<CyclingHeartData> cyclingHearts;

		/// <summary>
		/// SNSの共有メッセージたち。
		/// </summary>
		[JsonProperty("sns_share_messages")]
		public List<SnsShareMessageLargeData> snsShareMessages;

		/// <summary>
		/// 背番号ゲットの各条件
		/// </summary>
		[JsonProperty("batting_number_conditions")]
		public List<BattingNumberConditionData> battingNumberConditions;

		/// <summary>
		/// 漫画データ
		/// </summary>
		[JsonProperty("comics")]
		public List<ComicData> comics;

		/// <summary>
		/// ダンジョンのモンスター
		/// </summary>
		[JsonProperty("dungeon_monsters")]
		public List<DungeonMonsterData> dungeonMonsters;

		/// <summary>
		/// イベントの報酬リストのマスター
		/// </summary>
		[JsonProperty("event_reward_lists")]
		public List<EventRewardListData> eventRewardLists;

		/// <summary>
		/// チュートリアル上の Tips の文章のマスター
		/// </summary>
		[JsonProperty("tips")]
		public List<TutorialTipData> tips;

		/// <summary>
		/// アンケートのマスター
		/// </summary>
		[JsonProperty("questionnaires")]
		public List<FarmQuestionnaireData> questionnaires;

		/// <summary>
		/// アンケートの選択肢のマスター
		/// </summary>
		[JsonProperty("questionnaire_choices")]
		public List<FarmQuestionnaireChoiceData> questionnaireChoices;

		/// <summary>
		/// 都道府県のマスター（同梱のマスターデータにのみある）
		/// </summary>
		[JsonProperty("prefectures")]
		public List<PrefectureData> prefectures;

		/// <summary>
		/// ポジションのマスター（同梱のマスターデータにのみある）
		/// </summary>
		[JsonProperty("positions")]
		public List<PositionData> positions;

	}
}
