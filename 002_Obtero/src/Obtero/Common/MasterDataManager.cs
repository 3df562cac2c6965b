/*
 * Holds the game's master data as public static tables and settings, filled by three loaders:
 * LoadClientData for the client data, LoadStartupJson for the startup json, and
 * LoadRequiredVersion for the world list. The loaders treat a table the reply leaves out
 * differently: the client-data loader keeps what was held, while the other two put an empty list
 * in its place. Beside the lookups, the code works out times of day from the startup json, keeps a
 * season dictionary fed by UpdateSeason, and builds tutorial phase orders lazily, with the loaders
 * dropping them. It also keeps an in-app purchase status map and a weather report list indexed by
 * day.
 */
using System;
using System.Collections.Generic;
using Beltelio.Util;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;

namespace Obtero.Common
{
	/// <summary>
	/// The game's master data: the tables of the bundled master_data_json.txt and of the client data
	/// the server sends (both ClientDataJsonResponse), the startup json (season, maintenance, shop,
	/// banners, limits) and the required-version reply (worlds, redirect url), with the lookups into
	/// them. A lookup of an id the data doesn't hold answers null (or an empty list).
	/// </summary>
	public static partial class MasterDataManager
	{
		#region client data (bundled master data or the server's client data)

		/// <summary>
		/// LoadClientData overwrites the numeric settings every time. The list and string settings
		/// keep their old value when the data leaves them out.
		/// </summary>
		public static int clientDataVersion { get; private set; }
		public static List<int> gameSchedule { get; private set; }
		public static List<int> firstAvatarIds { get; private set; }
		public static int firstAvatarChartMaxScale { get; private set; }
		public static int abilityBonusPointLimit { get; private set; }
		public static int beginnerLeagueId { get; private set; }
		public static int defaultProbabilityDenominator { get; private set; }
		public static string mailAddressForEpisode { get; private set; }
		public static string mailAddressForOpinion { get; private set; }

		/// <summary>
		/// Every table starts as an empty list, so a lookup made before any load finds nothing
		/// instead of failing. The tables are public fields that LoadClientData replaces by
		/// reference, so a list taken earlier still shows the old data.
		/// </summary>
		public static List<ErrorData> errors = new List<ErrorData>();
		public static List<SeasonMinimumData> seasons = new List<SeasonMinimumData>();
		public static List<ItemData> items = new List<ItemData>();
		public static List<GameItemData> gameItems = new List<GameItemData>();
		public static List<AvatarData> avatars = new List<AvatarData>();
		public static List<CutieData> cuties = new List<CutieData>();
		/// <summary>
		/// Keyed by NPC id for GetNpc. LoadClientData builds it from the data's list instead of
		/// keeping that list.
		/// </summary>
		public static Dictionary<int, NpcData> npcs = new Dictionary<int, NpcData>();
		public static List<HeaderSerifData> headerSerifs = new List<HeaderSerifData>();
		public static List<BlockMinimumData> blocks = new List<BlockMinimumData>();
		public static List<LeagueMinimumData> leagues = new List<LeagueMinimumData>();
		public static List<TrophyData> trophies = new List<TrophyData>();
		public static List<LoginCampaignLargeData> loginCampaigns = new List<LoginCampaignLargeData>();
		public static List<LoginBonusLargeData> loginBonuses = new List<LoginBonusLargeData>();
		public static List<CumulativeLoginBonusSectionProductLargeData> cumulativeLoginBonuses = new List<CumulativeLoginBonusSectionProductLargeData>();
		public static List<CollectionData> collections = new List<CollectionData>();
		public static List<CollectionItemData> collectionItems = new List<CollectionItemData>();
		public static List<CollectionTaskData> collectionTasks = new List<CollectionTaskData>();
		public static List<CollectionTaskIncentiveData> collectionTaskIncentives = new List<CollectionTaskIncentiveData>();
		public static List<FacilityData> facilities = new List<FacilityData>();
		public static List<FacilityEffectData> facilityEffects = new List<FacilityEffectData>();
		public static List<PracticeUnlockConditionData> practiceUnlockConditions = new List<PracticeUnlockConditionData>();
		public static List<AvatarRankData> avatarRanks = new List<AvatarRankData>();
		public static List<SearchRankData> searchRanks = new List<SearchRankData>();
		public static List<SkillData> skills = new List<SkillData>();
		public static List<StaminaStatusData> staminaStatuses = new List<StaminaStatusData>();
		public static List<StampLargeData> stamps = new List<StampLargeData>();
		public static List<GoldExchangeLargeData> goldExchanges = new List<GoldExchangeLargeData>();
		public static List<GachaPointExchangeLargeData> gachaPointExchanges = new List<GachaPointExchangeLargeData>();
		public static List<TutorialPhaseLargeData> tutorialPhases = new List<TutorialPhaseLargeData>();
		public static List<TutorialPhaseLargeData> tutorialExpansionPhases = new List<TutorialPhaseLargeData>();
		public static List<GameIncentiveLargeData> gameIncentives = new List<GameIncentiveLargeData>();
		public static List<HelpLargeData> helps = new List<HelpLargeData>();
		public static List<HelpSectionLargeData> helpSections = new List<HelpSectionLargeData>();
		public static List<InvitationCampaignLargeData> invitationCampaigns = new List<InvitationCampaignLargeData>();
		public static List<MedalExchangeLargeData> medalExchanges = new List<MedalExchangeLargeData>();
		public static List<MedalExchangeIncentiveLargeData> medalExchangeIncentives = new List<MedalExchangeIncentiveLargeData>();
		public static List<ViralCampaignLargeData> viralCampaigns = new List<ViralCampaignLargeData>();
		public static List<ViralCampaignIncentiveLargeData> viralCampaignIncentives = new List<ViralCampaignIncentiveLargeData>();
		public static List<EventLargeData> events = new List<EventLargeData>();
		public static List<EventTermLargeData> eventTerms = new List<EventTermLargeData>();
		public static List<EventDailyPhaseLargeData> eventDailyPhases = new List<EventDailyPhaseLargeData>();
		public static List<EventExplanationLargeData> eventExplanations = new List<EventExplanationLargeData>();
		public static List<EventExplanationSectionLargeData> eventExplanationSections = new List<EventExplanationSectionLargeData>();
		public static List<EventExplanationSectionProductLargeData> eventExplanationSectionProducts = new List<EventExplanationSectionProductLargeData>();
		public static List<EventPointIncentiveSectionLargeData> eventPointIncentiveSections = new List<EventPointIncentiveSectionLargeData>();
		public static List<EventPointIncentiveSectionProductLargeData> eventPointIncentiveSectionProducts = new List<EventPointIncentiveSectionProductLargeData>();
		public static List<EventRankingAwardSectionLargeData> eventRankingAwardSections = new List<EventRankingAwardSectionLargeData>();
		public static List<EventRankingAwardSectionProductLargeData> eventRankingAwardSectionProducts = new List<EventRankingAwardSectionProductLargeData>();
		public static List<ShowdownLevelIncentiveSectionLargeData> showdownLevelIncentiveSections = new List<ShowdownLevelIncentiveSectionLargeData>();
		public static List<ShowdownLevelIncentiveSectionProductLargeData> showdownLevelIncentiveSectionProducts = new List<ShowdownLevelIncentiveSectionProductLargeData>();
		public static List<EventItemLargeData> eventItems = new List<EventItemLargeData>();
		public static List<RaidLargeData> raids = new List<RaidLargeData>();
		public static List<DerbyLargeData> derbies = new List<DerbyLargeData>();
		public static List<ShowdownLevelData> showdownLevels = new List<ShowdownLevelData>();
		public static List<TeamBattleSyllableData> teamBattleSyllables = new List<TeamBattleSyllableData>();
		public static List<MinigameDifficultyData> minigameDifficulties = new List<MinigameDifficultyData>();
		public static List<MultiRaidDifficultyData> multiRaidDifficulties = new List<MultiRaidDifficultyData>();
		public static List<EventGameItemLargeData> eventGameItems = new List<EventGameItemLargeData>();
		public static List<CutieSerifData> cutieSerifs = new List<CutieSerifData>();
		public static List<MultiRaidLargeData> multiRaids = new List<MultiRaidLargeData>();
		public static List<FishLargeData> fishes = new List<FishLargeData>();
		public static List<FishingRaidLargeData> fishingRaids = new List<FishingRaidLargeData>();
		public static List<EventDailyRankingAwardSectionLargeData> eventDailyRankingAwardSections = new List<EventDailyRankingAwardSectionLargeData>();
		public static List<EventDailyRankingAwardSectionProductLargeData> eventDailyRankingAwardSectionProducts = new List<EventDailyRankingAwardSectionProductLargeData>();
		public static List<CutieGrowthTypeData> cutieGrowthTypes = new List<CutieGrowthTypeData>();
		public static List<CutieGrowthCoefficientData> cutieGrowthCoefficients = new List<CutieGrowthCoefficientData>();
		public static List<CutieGrowthItemData> cutieGrowthItems = new List<CutieGrowthItemData>();
		public static List<CutieCureItemData> cutieCureItems = new List<CutieCureItemData>();
		public static List<CutieUtilityItemData> cutieUtilityItems = new List<CutieUtilityItemData>();
		public static List<LoveRankData> cutieLoveRanks = new List<LoveRankData>();
		public static List<MissionContentLargeData> missionContents = new List<MissionContentLargeData>();
		public static List<NeighborLargeData> neighbors = new List<NeighborLargeData>();
		public static List<SkillBookSeriesData> skillBookSeries = new List<SkillBookSeriesData>();
		public static List<SkillBookData> skillBooks = new List<SkillBookData>();
		public static List<SpecialitySeriesData> specialitySeries = new List<SpecialitySeriesData>();
		public static List<SpecialityData> specialities = new List<SpecialityData>();
		public static List<PersonalityData> personalities = new List<PersonalityData>();
		public static List<NeighborRankData> neighborRanks = new List<NeighborRankData>();
		public static List<EventAssetBundleBookData> eventAssetbundleBooks = new List<EventAssetBundleBookData>();
		public static List<CorpsBossSerifData> corpsBossSerifs = new List<CorpsBossSerifData>();
		public static List<CorpsEnemyData> corpsEnemies = new List<CorpsEnemyData>();
		public static List<CorpsEnemyLevelData> corpsEnemyLevels = new List<CorpsEnemyLevelData>();
		public static List<CorpsEnemySpecialityData> corpsEnemySpecialities = new List<CorpsEnemySpecialityData>();
		public static List<RivalData> rivals = new List<RivalData>();
		public static List<RivalLevelData> rivalLevels = new List<RivalLevelData>();
		public static List<RivalLevelIncentiveData> rivalLevelIncentives = new List<RivalLevelIncentiveData>();
		public static List<EventDuelPhaseLargeData> eventDuelPhases = new List<EventDuelPhaseLargeData>();
		public static List<DuelGameWinnerIncentiveData> duelGameWinnerIncentives = new List<DuelGameWinnerIncentiveData>();
		public static List<MeteorRefillBallData> meteorRefillBalls = new List<MeteorRefillBallData>();
		public static List<MeteorData> meteors = new List<MeteorData>();
		public static List<MeteorGroupData> meteorGroups = new List<MeteorGroupData>();
		public static List<MeteorBossData> meteorBosses = new List<MeteorBossData>();
		public static List<MeteorDropItemData> meteorDropItems = new List<MeteorDropItemData>();
		public static List<MeteorComboBonusData> meteorComboBonuses = new List<MeteorComboBonusData>();
		public static List<MeteorAppearanceOddsData> meteorAppearanceOdds = new List<MeteorAppearanceOddsData>();
		public static List<EventFriendBonusData> eventFriendBonuses = new List<EventFriendBonusData>();
		public static List<FriendshipEpisodeThemeData> friendshipEpisodeThemes = new List<FriendshipEpisodeThemeData>();
		public static List<FriendshipEpisodeData> friendshipEpisodes = new List<FriendshipEpisodeData>();
		public static List<KoshienWinningTeamFriendshipEpisodeData> koshienWinningTeamFriendshipEpisodes = new List<KoshienWinningTeamFriendshipEpisodeData>();
		public static List<CyclingHeartData> cyclingHearts = new List<CyclingHeartData>();
		public static List<SnsShareMessageLargeData> snsShareMessages = new List<SnsShareMessageLargeData>();
		public static List<BattingNumberConditionData> battingNumberConditions = new List<BattingNumberConditionData>();
		public static List<ComicData> comics = new List<ComicData>();
		public static List<DungeonMonsterData> dungeonMonsters = new List<DungeonMonsterData>();
		public static List<EventRewardListData> eventRewardLists = new List<EventRewardListData>();
		public static List<TutorialTipData> tips = new List<TutorialTipData>();
		public static List<FarmQuestionnaireData> questionnaires = new List<FarmQuestionnaireData>();
		public static List<FarmQuestionnaireChoiceData> questionnaireChoices = new List<FarmQuestionnaireChoiceData>();
		public static List<EventSpecialIncentiveConditionLargeData> eventSpecialIncentiveConditions = new List<EventSpecialIncentiveConditionLargeData>();
		public static List<EventSpecialIncentiveProductLargeData> eventSpecialIncentiveProducts = new List<EventSpecialIncentiveProductLargeData>();
		public static List<PrefectureData> prefectures = new List<PrefectureData>();
		public static List<PositionData> positions = new List<PositionData>();

		/// <summary>
		/// Replaces the tables with those of the given master data (the bundled file or the server's
		/// client data). A table the data leaves out (null) keeps what it held.
		/// </summary>
		public static void LoadClientData(ClientDataJsonResponse data)
		{
			// A null reply leaves every table and setting unchanged.
			if (data == null)
			{
				return;
			}
			// The version and the numeric settings are taken as given, with no fallback to the
			// values held before.
			clientDataVersion = data.version;
			gameSchedule = data.gameSchedule ?? gameSchedule;
			firstAvatarIds = data.firstAvatarIds ?? firstAvatarIds;
			firstAvatarChartMaxScale = data.firstAvatarChartMaxScale;
			abilityBonusPointLimit = data.abilityBonusPointLimit;
			beginnerLeagueId = data.beginnerLeagueId;
			defaultProbabilityDenominator = data.defaultProbabilityDenominator;
			mailAddressForEpisode = data.mailAddressForEpisode ?? mailAddressForEpisode;
			mailAddressForOpinion = data.mailAddressForOpinion ?? mailAddressForOpinion;

			errors = data.errors ?? errors;
			seasons = data.seasons ?? seasons;
			items = data.items ?? items;
			gameItems = data.gameItems ?? gameItems;
			avatars = data.avatars ?? avatars;
			cuties = data.cuties ?? cuties;
			// A new dictionary replaces the old one whenever the data has an NPC list. NPCs
			// missing from the new list are gone, and of two NPCs with the same id the later one
			// stays.
			if (data.npcs != null)
			{
				npcs = new Dictionary<int, NpcData>();
				foreach (NpcData npc in data.npcs)
				{
					npcs[npc.id] = npc;
				}
			}
			headerSerifs = data.headerSerifs ?? headerSerifs;
			blocks = data.blocks ?? blocks;
			leagues = data.leagues ?? leagues;
			trophies = data.trophies ?? trophies;
			loginCampaigns = data.loginCampaigns ?? loginCampaigns;
			loginBonuses = data.loginBonuses ?? loginBonuses;
			cumulativeLoginBonuses = data.cumulativeLoginBonuses ?? cumulativeLoginBonuses;
			collections = data.collections ?? collections;
			collectionItems = data.collectionItems ?? collectionItems;
			collectionTasks = data.collectionTasks ?? collectionTasks;
			collectionTaskIncentives = data.collectionTaskIncentives ?? collectionTaskIncentives;
			facilities = data.facilities ?? facilities;
			facilityEffects = data.facilityEffects ?? facilityEffects;
			practiceUnlockConditions = data.practiceUnlockConditions ?? practiceUnlockConditions;
			avatarRanks = data.avatarRanks ?? avatarRanks;
			searchRanks = data.searchRanks ?? searchRanks;
			skills = data.skills ?? skills;
			staminaStatuses = data.staminaStatuses ?? staminaStatuses;
			stamps = data.stamps ?? stamps;
			goldExchanges = data.goldExchanges ?? goldExchanges;
			gachaPointExchanges = data.gachaPointExchanges ?? gachaPointExchanges;
			tutorialPhases = data.tutorialPhases ?? tutorialPhases;
			tutorialExpansionPhases = data.tutorialExpansionPhases ?? tutorialExpansionPhases;
			gameIncentives = data.gameIncentives ?? gameIncentives;
			helps = data.helps ?? helps;
			helpSections = data.helpSections ?? helpSections;
			invitationCampaigns = data.invitationCampaigns ?? invitationCampaigns;
			medalExchanges = data.medalExchanges ?? medalExchanges;
			medalExchangeIncentives = data.medalExchangeIncentives ?? medalExchangeIncentives;
			viralCampaigns = data.viralCampaigns ?? viralCampaigns;
			viralCampaignIncentives = data.viralCampaignIncentives ?? viralCampaignIncentives;
			events = data.events ?? events;
			eventTerms = data.eventTerms ?? eventTerms;
			eventDailyPhases = data.eventDailyPhases ?? eventDailyPhases;
			eventExplanations = data.eventExplanations ?? eventExplanations;
			eventExplanationSections = data.eventExplanationSections ?? eventExplanationSections;
			eventExplanationSectionProducts = data.eventExplanationSectionProducts ?? eventExplanationSectionProducts;
			eventPointIncentiveSections = data.eventPointIncentiveSections ?? eventPointIncentiveSections;
			eventPointIncentiveSectionProducts = data.eventPointIncentiveSectionProducts ?? eventPointIncentiveSectionProducts;
			eventRankingAwardSections = data.eventRankingAwardSections ?? eventRankingAwardSections;
			eventRankingAwardSectionProducts = data.eventRankingAwardSectionProducts ?? eventRankingAwardSectionProducts;
			showdownLevelIncentiveSections = data.showdownLevelIncentiveSections ?? showdownLevelIncentiveSections;
			showdownLevelIncentiveSectionProducts = data.showdownLevelIncentiveSectionProducts ?? showdownLevelIncentiveSectionProducts;
			eventItems = data.eventItems ?? eventItems;
			raids = data.raids ?? raids;
			derbies = data.derbies ?? derbies;
			showdownLevels = data.showdownLevels ?? showdownLevels;
			teamBattleSyllables = data.teamBattleSyllables ?? teamBattleSyllables;
			minigameDifficulties = data.minigameDifficulties ?? minigameDifficulties;
			multiRaidDifficulties = data.multiRaidDifficulties ?? multiRaidDifficulties;
			eventGameItems = data.eventGameItems ?? eventGameItems;
			cutieSerifs = data.cutieSerifs ?? cutieSerifs;
			multiRaids = data.multiRaids ?? multiRaids;
			fishes = data.fishes ?? fishes;
			fishingRaids = data.fishingRaids ?? fishingRaids;
			eventDailyRankingAwardSections = data.eventDailyRankingAwardSections ?? eventDailyRankingAwardSections;
			eventDailyRankingAwardSectionProducts = data.eventDailyRankingAwardSectionProducts ?? eventDailyRankingAwardSectionProducts;
			cutieGrowthTypes = data.cutieGrowthTypes ?? cutieGrowthTypes;
			cutieGrowthCoefficients = data.cutieGrowthCoefficients ?? cutieGrowthCoefficients;
			cutieGrowthItems = data.cutieGrowthItems ?? cutieGrowthItems;
			cutieCureItems = data.cutieCureItems ?? cutieCureItems;
			cutieUtilityItems = data.cutieUtilityItems ?? cutieUtilityItems;
			// The data names this table loveRanks; it is held as cutieLoveRanks.
			cutieLoveRanks = data.loveRanks ?? cutieLoveRanks;
			missionContents = data.missionContents ?? missionContents;
			neighbors = data.neighbors ?? neighbors;
			skillBookSeries = data.skillBookSeries ?? skillBookSeries;
			skillBooks = data.skillBooks ?? skillBooks;
			specialitySeries = data.specialitySeries ?? specialitySeries;
			specialities = data.specialities ?? specialities;
			personalities = data.personalities ?? personalities;
			neighborRanks = data.neighborRanks ?? neighborRanks;
			eventAssetbundleBooks = data.eventAssetbundleBooks ?? eventAssetbundleBooks;
			corpsBossSerifs = data.corpsBossSerifs ?? corpsBossSerifs;
			corpsEnemies = data.corpsEnemies ?? corpsEnemies;
			corpsEnemyLevels = data.corpsEnemyLevels ?? corpsEnemyLevels;
			corpsEnemySpecialities = data.corpsEnemySpecialities ?? corpsEnemySpecialities;
			rivals = data.rivals ?? rivals;
			rivalLevels = data.rivalLevels ?? rivalLevels;
			rivalLevelIncentives = data.rivalLevelIncentives ?? rivalLevelIncentives;
			eventDuelPhases = data.eventDuelPhases ?? eventDuelPhases;
			duelGameWinnerIncentives = data.duelGameWinnerIncentives ?? duelGameWinnerIncentives;
			meteorRefillBalls = data.meteorRefillBalls ?? meteorRefillBalls;
			meteors = data.meteors ?? meteors;
			meteorGroups = data.meteorGroups ?? meteorGroups;
			meteorBosses = data.meteorBosses ?? meteorBosses;
			meteorDropItems = data.meteorDropItems ?? meteorDropItems;
			meteorComboBonuses = data.meteorComboBonuses ?? meteorComboBonuses;
			meteorAppearanceOdds = data.meteorAppearanceOdds ?? meteorAppearanceOdds;
			eventFriendBonuses = data.eventFriendBonuses ?? eventFriendBonuses;
			friendshipEpisodeThemes = data.friendshipEpisodeThemes ?? friendshipEpisodeThemes;
			friendshipEpisodes = data.friendshipEpisodes ?? friendshipEpisodes;
			koshienWinningTeamFriendshipEpisodes = data.koshienWinningTeamFriendshipEpisodes ?? koshienWinningTeamFriendshipEpisodes;
			cyclingHearts = data.cyclingHearts ?? cyclingHearts;
			snsShareMessages = data.snsShareMessages ?? snsShareMessages;
			battingNumberConditions = data.battingNumberConditions ?? battingNumberConditions;
			comics = data.comics ?? comics;
			dungeonMonsters = data.dungeonMonsters ?? dungeonMonsters;
			eventRewardLists = data.eventRewardLists ?? eventRewardLists;
			tips = data.tips ?? tips;
			questionnaires = data.questionnaires ?? questionnaires;
			questionnaireChoices = data.questionnaireChoices ?? questionnaireChoices;
			eventSpecialIncentiveConditions = data.eventSpecialIncentiveConditions ?? eventSpecialIncentiveConditions;
			eventSpecialIncentiveProducts = data.eventSpecialIncentiveProducts ?? eventSpecialIncentiveProducts;
			prefectures = data.prefectures ?? prefectures;
			positions = data.positions ?? positions;

			// The sorted tutorial orders were built from the old phase tables. They are dropped
			// here so the next read of sortedTutorialPhases or sortedTutorialExpansionPhases
			// rebuilds them.
			_sortedTutorialPhases = null;
			_sortedTutorialExpansionPhases = null;
		}

		#endregion

		#region startup json

		/// <summary>
		/// Set only through UpdateSeason, which also records the season in the season dictionary.
		/// </summary>
		public static SeasonLargeData currentSeason { get; private set; }
		/// <summary>
		/// Unlike currentSeason, its setter is public, and nothing here records it in the season
		/// dictionary.
		/// </summary>
		public static SeasonLargeData nextSeason { get; set; }
		public static MaintenanceLargeData maintenanceData { get; private set; }
		/// <summary>
		/// Each LoadStartupJson replaces the startup tables. A table the reply leaves out becomes
		/// an empty list, so a reply with no shop list empties the shop.
		/// </summary>
		public static List<AssetbundleData> assetbundles = new List<AssetbundleData>();
		public static long wifiTrafficThreshold { get; private set; }
		public static List<MarketItemLargeData> marketItems = new List<MarketItemLargeData>();
		public static List<ShopPickupData> shopPickups = new List<ShopPickupData>();
		public static List<ShopItemLargeData> shopItems = new List<ShopItemLargeData>();
		public static List<ShopMultiItemLargeData> shopMultiItems = new List<ShopMultiItemLargeData>();
		public static List<ShopCutieGrowthItemLargeData> shopCutieGrowthItems = new List<ShopCutieGrowthItemLargeData>();
		public static List<ShopCutieCureItemLargeData> shopCutieCureItems = new List<ShopCutieCureItemLargeData>();
		public static List<ShopCutieUtilityItemLargeData> shopCutieUtilityItems = new List<ShopCutieUtilityItemLargeData>();
		public static List<MultiItemLargeData> multiItems = new List<MultiItemLargeData>();
		public static List<BannerLargeData> banners = new List<BannerLargeData>();
		public static List<SeasonTeamRankingAwardLargeData> seasonTeamRankingAwards = new List<SeasonTeamRankingAwardLargeData>();
		public static List<RegisterablePositionData> registerablePositions = new List<RegisterablePositionData>();
		public static int httpTimeoutSecs { get; private set; }
		/// <summary>
		/// Feature switch values by name, replaced with each startup json.
		/// </summary>
		public static Dictionary<string, int> featureSwitches = new Dictionary<string, int>();
		public static List<MaxLoveRankData> maxLoveRanks = new List<MaxLoveRankData>();
		public static int maxItemHavingAmount { get; private set; }
		public static int maxExtentionAmount { get; private set; }
		public static int cheerSubtractStamina { get; private set; }
		public static int activeUserMaximumInactiveDays { get; private set; }
		public static List<AdVideoRewardData> adVideoRewards = new List<AdVideoRewardData>();

		/// <summary>
		/// Times of day from the startup json, kept as offsets that are added to a date's midnight.
		/// </summary>
		private static TimeSpan _beginningTimeOfDate;
		private static TimeSpan _drawLotsTimeOfDate;
		private static List<TimeSpan> _koshienGameTimeOfDates = new List<TimeSpan>();
		/// <summary>
		/// Seasons by id, filled by UpdateSeason and AddSeasonDictionary. Nothing here clears it,
		/// so a season stays once seen and a later season with the same id replaces the earlier
		/// one.
		/// </summary>
		private static Dictionary<int, SeasonLargeData> _seasonDictionary = new Dictionary<int, SeasonLargeData>();

		/// <summary>
		/// Takes the startup json: season, maintenance, shop, banners, feature switches and limits.
		/// </summary>
		public static void LoadStartupJson(StartupJsonResponse data)
		{
			// A null reply changes nothing, not even the maintenance data.
			if (data == null)
			{
				return;
			}
			// A reply without a current season keeps the season held before.
			if (data.currentSeason != null)
			{
				UpdateSeason(data.currentSeason);
			}
			// The maintenance data is taken even when null, which drops any maintenance data held
			// before.
			maintenanceData = data.maintenance;
			assetbundles = data.assetbundles ?? new List<AssetbundleData>();
			wifiTrafficThreshold = data.wifiTrafficThreshold;
			marketItems = data.marketItems ?? new List<MarketItemLargeData>();
			shopPickups = data.shopPickups ?? new List<ShopPickupData>();
			shopItems = data.shopItems ?? new List<ShopItemLargeData>();
			shopMultiItems = data.shopMultiItems ?? new List<ShopMultiItemLargeData>();
			shopCutieGrowthItems = data.shopCutieGrowthItems ?? new List<ShopCutieGrowthItemLargeData>();
			shopCutieCureItems = data.shopCutieCureItems ?? new List<ShopCutieCureItemLargeData>();
			shopCutieUtilityItems = data.shopCutieUtilityItems ?? new List<ShopCutieUtilityItemLargeData>();
			multiItems = data.multiItems ?? new List<MultiItemLargeData>();
			banners = data.banners ?? new List<BannerLargeData>();
			seasonTeamRankingAwards = data.seasonTeamRankingAwards ?? new List<SeasonTeamRankingAwardLargeData>();
			// ParseTimeOfDate turns an unreadable time into midnight, so the day boundary falls at
			// 00:00 instead of the load failing.
			_beginningTimeOfDate = ParseTimeOfDate(data.beginningTimeOfDate);
			_drawLotsTimeOfDate = ParseTimeOfDate(data.drawLotsTimeOfDate);
			// The slot list is rebuilt on every load. A null list in the reply leaves it empty,
			// and an unreadable slot time becomes midnight but keeps its index.
			_koshienGameTimeOfDates = new List<TimeSpan>();
			if (data.koshienGameTimeOfDates != null)
			{
				foreach (string time in data.koshienGameTimeOfDates)
				{
					_koshienGameTimeOfDates.Add(ParseTimeOfDate(time));
				}
			}
			registerablePositions = data.registerablePositions ?? new List<RegisterablePositionData>();
			httpTimeoutSecs = data.httpTimeoutSecs;
			featureSwitches = data.featureSwitches ?? new Dictionary<string, int>();
			maxLoveRanks = data.maxLoveRanks ?? new List<MaxLoveRankData>();
			maxItemHavingAmount = data.maxItemHavingAmount;
			// The reply's field is maxExtensionAmount; the property keeps the spelling
			// maxExtentionAmount.
			maxExtentionAmount = data.maxExtensionAmount;
			cheerSubtractStamina = data.cheerSubtractStamina;
			activeUserMaximumInactiveDays = data.activeUserMaximumInactiveDays;
			adVideoRewards = data.adVideoRewards ?? new List<AdVideoRewardData>();
		}

		/// <summary>
		/// "HH:mm" or "HH:mm:ss"; an empty or unreadable value is midnight.
		/// </summary>
		private static TimeSpan ParseTimeOfDate(string time)
		{
			TimeSpan result;
			// Parsing uses the invariant culture, so the separators don't follow the device's
			// locale. For example "08:30" gives 8 hours 30 minutes. Under TimeSpan rules a bare
			// integer reads as whole days, so "7" gives seven days, not seven o'clock.
			if (string.IsNullOrEmpty(time) || !TimeSpan.TryParse(time, System.Globalization.CultureInfo.InvariantCulture, out result))
			{
				return TimeSpan.Zero;
			}
			return result;
		}

		public static void ClearMaintenanceData()
		{
			// The maintenance data stays null until a LoadStartupJson brings it again.
			maintenanceData = null;
		}

		/// <summary>
		/// The day's beginning time that last passed.
		/// </summary>
		public static DateTime lastBeginningTimeOfDate
		{
			get
			{
				// Today's beginning time counts as passed from the moment it is reached. With a
				// beginning time of 05:00, at 03:00 the result is yesterday's 05:00, and at 05:00
				// or later it is today's 05:00.
				DateTime now = DateTimeUtil.Now;
				DateTime today = now.Date + _beginningTimeOfDate;
				return today <= now ? today : today.AddDays(-1);
			}
		}

		/// <summary>
		/// The day's beginning time that comes next.
		/// </summary>
		public static DateTime nextBeginningTimeOfDate
		{
			get
			{
				// Always one day after lastBeginningTimeOfDate. With 05:00 as the beginning time,
				// at 03:00 this is today's 05:00, and at 06:00 it is tomorrow's.
				return lastBeginningTimeOfDate.AddDays(1);
			}
		}

		/// <summary>
		/// The draw-lots time that comes next (today's while it hasn't passed).
		/// </summary>
		public static DateTime drawLotsTimeOfDate
		{
			get
			{
				DateTime now = DateTimeUtil.Now;
				DateTime today = now.Date + _drawLotsTimeOfDate;
				// Today's draw time still counts as upcoming at the exact moment it is reached.
				// With a draw time of 12:00, at 11:00 or at 12:00 the result is today's 12:00, and
				// at 12:30 it is tomorrow's.
				return now <= today ? today : today.AddDays(1);
			}
		}

		/// <summary>
		/// Today's start time of the koshien game slot at the index, or null when there is no such slot.
		/// </summary>
		public static DateTime? GetKoshienGameTimeOfDate(int index)
		{
			// Guards the index so a slot count that changed with a new startup json gives null
			// instead of throwing.
			if (index < 0 || index >= _koshienGameTimeOfDates.Count)
			{
				return null;
			}
			// Always today's date plus the slot's offset, even when that slot has already passed.
			return DateTimeUtil.Now.Date + _koshienGameTimeOfDates[index];
		}

		#endregion

		#region required version (worlds)

		public static List<WorldData> worlds = new List<WorldData>();
		/// <summary>
		/// Replaced on every LoadRequiredVersion.
		/// </summary>
		public static string redirectUrl { get; private set; }

		public static void LoadRequiredVersion(RequiredVersionJsonResponse data)
		{
			if (data == null)
			{
				return;
			}
			// A missing world list becomes empty, so both GetWorld overloads then find nothing.
			worlds = data.worlds ?? new List<WorldData>();
			// Taken even when null, which clears a URL held before.
			redirectUrl = data.redirectUrl;
		}

		/// <summary>
		/// Points the game's host and CDN at the world.
		/// </summary>
		public static void ChangeHost(WorldData world)
		{
			if (world == null)
			{
				return;
			}
			// Host and CDN are set separately, each only when the world gives a non-empty value,
			// so a world that gives only one keeps the current value of the other.
			if (!string.IsNullOrEmpty(world.endPointUrl))
			{
				Config.SetHost(world.endPointUrl);
			}
			if (!string.IsNullOrEmpty(world.cdnBaseUrl))
			{
				Config.CDN_URL = world.cdnBaseUrl;
			}
		}

		public static WorldData GetWorld(int worldId)
		{
			return worlds.Find(m => m.id == worldId);
		}

		/// <summary>
		/// The world of the code; an empty code gives the default world: the recommended one, else the
		/// first in sort order.
		/// </summary>
		public static WorldData GetWorld(string worldCode)
		{
			if (string.IsNullOrEmpty(worldCode))
			{
				// With no worlds loaded there is no default, so the result is null.
				if (worlds.Count == 0)
				{
					return null;
				}
				// The first world flagged as recommended wins over any sort order.
				WorldData recommended = worlds.Find(m => m.isRecommend);
				if (recommended != null)
				{
					return recommended;
				}
				// Sorting a copy leaves worlds in its loaded order. A missing sort order counts as
				// 0, and List.Sort doesn't keep equal entries in their order.
				List<WorldData> sorted = new List<WorldData>(worlds);
				sorted.Sort((a, b) => a.sortOrder.GetValueOrDefault().CompareTo(b.sortOrder.GetValueOrDefault()));
				return sorted[0];
			}
			// Worlds without a code are skipped before IsSameCode is called on them.
			return worlds.Find(m => m.worldCode != null && m.IsSameCode(worldCode));
		}

		/// <summary>
		/// The world whose code begins the user code (an invitation code is the world code followed by
		/// the user's code), the longest such code where several do; null when none does.
		/// </summary>
		public static WorldData GetWorldFromUserCode(string userCode)
		{
			if (string.IsNullOrEmpty(userCode))
			{
				return null;
			}
			WorldData result = null;
			foreach (WorldData world in worlds)
			{
				// The prefix test is ordinal and ignores case. With world codes A and AB, the user
				// code ab123 matches both and AB wins as the longer code; of two matches of equal
				// length, the earlier in the list stays.
				if (!string.IsNullOrEmpty(world.worldCode) && userCode.StartsWith(world.worldCode, StringComparison.OrdinalIgnoreCase)
					&& (result == null || result.worldCode.Length < world.worldCode.Length))
				{
					result = world;
				}
			}
			return result;
		}

		#endregion

		#region errors

		public static ErrorData GetErrorData(int id)
		{
			// Takes the first error row with the id, or null.
			return errors.Find(m => m.id == id);
		}

		#endregion

		#region season

		public static void UpdateSeason(SeasonLargeData season)
		{
			if (season == null)
			{
				return;
			}
			// The season becomes current and also goes into the dictionary, so GetSeason can still
			// find it after another season replaces it.
			currentSeason = season;
			AddSeasonDictionary(season);
		}

		public static void AddSeasonDictionary(SeasonLargeData season)
		{
			if (season == null)
			{
				return;
			}
			// Assigning through the indexer adds or replaces, so a repeated id doesn't throw.
			_seasonDictionary[season.id] = season;
		}

		public static SeasonLargeData GetSeason(int seasonId)
		{
			SeasonLargeData season;
			// Finds only seasons added through UpdateSeason or AddSeasonDictionary; the seasons
			// table from the client data isn't searched.
			return _seasonDictionary.TryGetValue(seasonId, out season) ? season : null;
		}

		/// <summary>
		/// The season's number; the id itself where the season or its number is unknown.
		/// </summary>
		public static int GetSeasonNumber(int seasonId)
		{
			// Reads the client-data seasons table, not the season dictionary.
			SeasonMinimumData season = seasons.Find(m => m.id == seasonId);
			return season != null ? season.GetSeasonNumber() : seasonId;
		}

		#endregion

		#region tutorial

		/// <summary>
		/// Caches of the phase orders: null until first read, and set back to null by
		/// LoadClientData and UpdateUserClientData.
		/// </summary>
		private static List<TutorialPhaseLargeData> _sortedTutorialPhases;
		private static List<TutorialPhaseLargeData> _sortedTutorialExpansionPhases;

		/// <summary>
		/// The tutorial phases in the order they are passed: from the entry point along
		/// next_tutorial_phase_id, then the phases off that chain.
		/// </summary>
		public static List<TutorialPhaseLargeData> sortedTutorialPhases
		{
			get
			{
				// Built on first read from tutorialPhases as it is then held. Assigning
				// tutorialPhases directly doesn't reset this cache.
				if (_sortedTutorialPhases == null)
				{
					_sortedTutorialPhases = SortPhases(tutorialPhases);
				}
				return _sortedTutorialPhases;
			}
		}

		public static List<TutorialPhaseLargeData> sortedTutorialExpansionPhases
		{
			get
			{
				if (_sortedTutorialExpansionPhases == null)
				{
					// Built on first read from tutorialExpansionPhases, like the main order.
					_sortedTutorialExpansionPhases = SortPhases(tutorialExpansionPhases);
				}
				return _sortedTutorialExpansionPhases;
			}
		}

		private static List<TutorialPhaseLargeData> SortPhases(List<TutorialPhaseLargeData> phases)
		{
			List<TutorialPhaseLargeData> sorted = new List<TutorialPhaseLargeData>();
			if (phases == null)
			{
				return sorted;
			}
			// Starts at the first phase flagged as entry point. Without one the chain stays empty
			// and every phase lands in the id-ordered rest.
			TutorialPhaseLargeData phase = phases.Find(m => m.isEntryPoint);
			// The chain stops at a null next id, at an id no phase has, or at a phase already
			// taken, which keeps a loop in the data from running forever. With entry 1 pointing to
			// 3, 3 to 2 and 2 to none, the chain is 1, 3, 2.
			while (phase != null && !sorted.Contains(phase))
			{
				sorted.Add(phase);
				int? nextId = phase.nextTutorialPhaseId;
				phase = nextId.HasValue ? phases.Find(m => m.id == nextId.Value) : null;
			}
			// Phases off the chain (the kickout phases) follow, in id order.
			List<TutorialPhaseLargeData> rest = phases.FindAll(m => !sorted.Contains(m));
			// With phases 1 to 5 and the chain 1, 3, 2, phases 4 and 5 follow in that order.
			rest.Sort((a, b) => a.id.CompareTo(b.id));
			sorted.AddRange(rest);
			return sorted;
		}

		public static TutorialPhaseLargeData GetTutorialPhase(int id)
		{
			return tutorialPhases.Find(m => m.id == id);
		}

		public static TutorialPhaseLargeData GetTutorialExpansionPhase(int id)
		{
			return tutorialExpansionPhases.Find(m => m.id == id);
		}

		#endregion

		#region registration

		public static PrefectureData GetPrefecture(int id)
		{
			return prefectures.Find(m => m.id == id);
		}

		public static PositionData GetPosition(int id)
		{
			return positions.Find(m => m.id == id);
		}

		public static AvatarData GetAvatar(int id)
		{
			return avatars.Find(m => m.id == id);
		}

		/// <summary>
		/// The growth type and the rank must both match; an unknown pair gives null.
		/// </summary>
		public static AvatarRankData GetRank(int growthType, long rank)
		{
			return avatarRanks.Find(m => m.growthType == growthType && m.rank == rank);
		}

		#endregion

		#region in-app purchase shop (from the server at My Page)

		/// <summary>
		/// Set from outside with the shop list; nothing here reads or fills it.
		/// </summary>
		public static List<IAPShopData> iapShop { get; set; }

		/// <summary>
		/// Offer id to (grant day to status).
		/// </summary>
		public static Dictionary<string, Dictionary<int, int>> iapStatus { get; private set; }

		public static void ConvertStatusDic(List<IAPStatusData> statusData)
		{
			if (statusData == null)
			{
				// A null list leaves no status map at all, not an empty one.
				iapStatus = null;
				return;
			}
			Dictionary<string, Dictionary<int, int>> result = new Dictionary<string, Dictionary<int, int>>();
			foreach (IAPStatusData data in statusData)
			{
				// Each offer gets its own day map; an offer with a null status list gets an empty
				// map.
				Dictionary<int, int> days = new Dictionary<int, int>();
				if (data.status != null)
				{
					foreach (IAPShopStatusData status in data.status)
					{
						// When a day repeats, the later status stays.
						days[status.day] = status.status;
					}
				}
				// An offer without an id is stored under the empty string, and when an offer id
				// repeats, the later day map stays.
				result[data.id ?? string.Empty] = days;
			}
			iapStatus = result;
		}

		#endregion

		#region user client data

		/// <summary>
		/// Called after userinfo: the orders worked out from the tables (the sorted tutorial phases)
		/// are made again from the tables now held.
		/// </summary>
		public static void UpdateUserClientData()
		{
			// Clearing the caches makes the next read rebuild the phase orders from the tables
			// held at that time.
			_sortedTutorialPhases = null;
			_sortedTutorialExpansionPhases = null;
		}

		#endregion

		#region weather report

		public static DateTime weatherReportStartAt { get; private set; }
		public static DateTime weatherReportEndAt { get; private set; }
		private static List<WeatherReportData> _weatherReports = new List<WeatherReportData>();
		private static List<SeasonLargeData> _reportSeasons = new List<SeasonLargeData>();

		/// <summary>
		/// The report list holds one report a day from start_at on.
		/// </summary>
		public static void UpdateWeatherReport(WeatherReportListResponse response)
		{
			if (response == null)
			{
				return;
			}
			// Missing lists become empty, so a reply without reports leaves
			// NeedUpdateWeatherReport true.
			_weatherReports = response.weatherReportList ?? new List<WeatherReportData>();
			_reportSeasons = response.seasonList ?? new List<SeasonLargeData>();
			// Only the date part of start_at is kept, so the index arithmetic works in whole days.
			weatherReportStartAt = response.startAt.Date;
			// The end is the day of the last report: with 7 reports from day S it is S plus 6
			// days, and with none it equals the start.
			weatherReportEndAt = _weatherReports.Count > 0 ? weatherReportStartAt.AddDays(_weatherReports.Count - 1) : weatherReportStartAt;
		}

		/// <summary>
		/// True when no report is held or the reports don't reach today.
		/// </summary>
		public static bool NeedUpdateWeatherReport()
		{
			// Compares dates only: a list ending today still counts as current, and one ending
			// yesterday needs an update.
			return _weatherReports.Count == 0 || weatherReportEndAt < DateTimeUtil.Now.Date;
		}

		public static WeatherReportData GetWeatherReportData(DateTime reportDate)
		{
			// The number of days from the start is the list index, so a reportDate of S plus 2
			// days, at any hour, gives index 2. A date before the start gives a negative index and
			// a date past the end gives an index beyond the list; both are answered with null.
			int index = (int)(reportDate.Date - weatherReportStartAt).TotalDays;
			if (index < 0 || index >= _weatherReports.Count)
			{
				return null;
			}
			return _weatherReports[index];
		}

		public static SeasonLargeData GetReportSeason(int seasonId)
		{
			// Searches the seasons sent with the weather reports, which are kept apart from the
			// season dictionary and the seasons table.
			return _reportSeasons.Find(m => m.id == seasonId);
		}

		#endregion
	}
}
