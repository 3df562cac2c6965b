/*
 * Answers lookups into the static tables that LoadClientData and LoadStartupJson fill. Each lookup
 * is a linear scan: List.Find returns the first match or null, and FindAll returns a new list that
 * is empty when nothing matches. Most methods read a single table. A few combine tables:
 * GetFacilityName falls back from the level's effect row to the facility, and the shop selectors
 * gather several shop tables, filter them by shop type and TermExt.IsOpen, and then order them
 * with SortByOrder. The loaders replace tables by reference, so every call reads the tables held
 * at that moment, and a method that hands back a table field returns the held list itself, not a
 * copy.
 */
using System;
using System.Collections.Generic;
using Beltelio.Util;
using Obtero.Models.Data;

namespace Obtero.Common
{
	/// <summary>
	/// Lookups into the master data tables: leagues, items, skills, cuties, collections, shop and
	/// the other tables that aren't about a limited-time event.
	/// </summary>
	public static partial class MasterDataManager
	{
		#region leagues

		/// <summary>
		/// Linear scan of the league table in load order; the first league with the id wins, and an
		/// unknown id gives null.
		/// </summary>
		public static LeagueMinimumData GetLeagueData(long id)
		{
			return leagues.Find(m => m.id == id);
		}

		public static LeagueMinimumData GetBeginnerLeague()
		{
			// Reads beginnerLeagueId, which LoadClientData sets, so the answer follows the master
			// data loaded last.
			return GetLeagueData(beginnerLeagueId);
		}

		public static BlockMinimumData GetBlockData(long id)
		{
			return blocks.Find(m => m.id == id);
		}

		public static List<BlockMinimumData> GetBlockDataList(long leagueId)
		{
			// FindAll builds a new list, empty when the league has no blocks, so a caller can
			// change the result without touching the blocks table.
			return blocks.FindAll(m => m.leagueId == leagueId);
		}

		public static List<BattingNumberConditionData> GetBattingNumberConditions(int leagueId)
		{
			// All conditions of the league come back in table order, in a new list.
			return battingNumberConditions.FindAll(m => m.leagueId == leagueId);
		}

		public static BattingNumberConditionData GetBattingNumberCondition(int leagueId, int battingNumber)
		{
			// The league and the batting number must both match; when several rows match, the
			// first in the table wins.
			return battingNumberConditions.Find(m => m.leagueId == leagueId && m.battingNumber == battingNumber);
		}

		public static List<SeasonTeamRankingAwardLargeData> GetSeasonTeamRankingAwardList(int seasonId, int leagueId, int blockId)
		{
			// The season, league and block ids must all match. These awards come from the startup
			// json, so each LoadStartupJson replaces what this sees.
			return seasonTeamRankingAwards.FindAll(m => m.seasonId == seasonId && m.leagueId == leagueId && m.blockId == blockId);
		}

		#endregion

		#region items

		public static ItemData GetItem(long id)
		{
			return items.Find(m => m.id == id);
		}

		public static List<ItemData> GetItemsByType(ItemBase.ItemType type)
		{
			// Returns every item of the type, in table order, as a new list.
			return items.FindAll(m => m.type == type);
		}

		public static GameItemData GetGameItem(long id)
		{
			return gameItems.Find(m => m.id == id);
		}

		public static CutieGrowthItemData GetCutieGrowthItemData(long id)
		{
			return cutieGrowthItems.Find(m => m.id == id);
		}

		public static CutieCureItemData GetCutieCureItemData(long id)
		{
			return cutieCureItems.Find(m => m.id == id);
		}

		public static CutieUtilityItemData GetCutieUtilityItemData(long id)
		{
			return cutieUtilityItems.Find(m => m.id == id);
		}

		/// <summary>
		/// The utility item that lowers a speciality's level: the master data's cutie utility item
		/// (the first, where there are more).
		/// </summary>
		public static CutieUtilityItemData GetCutieSpecialityLevelDownItem()
		{
			// Takes index 0 of the table held now, whatever its order. An empty table gives null,
			// so callers must check the result before use.
			return cutieUtilityItems.Count > 0 ? cutieUtilityItems[0] : null;
		}

		public static TrophyData GetTrophyData(long id)
		{
			return trophies.Find(m => m.id == id);
		}

		#endregion

		#region skills

		public static SkillData GetSkillData(long id)
		{
			return skills.Find(m => m.id == id);
		}

		/// <summary>
		/// The skill of the same series one level up, or null at the top.
		/// </summary>
		public static SkillData GetNextLevelSkillData(long skillId)
		{
			// Going through GetSkillData means an unknown id ends here with null and never reaches
			// the series search.
			SkillData skill = GetSkillData(skillId);
			if (skill == null)
			{
				return null;
			}
			// A skill without a level counts as level 0, so its next level is 1. For a level 2
			// skill the search looks for the level 3 skill of the same series; at the top of a
			// series nothing matches and the result is null.
			int nextLevel = skill.level.GetValueOrDefault() + 1;
			return skills.Find(m => m.series == skill.series && m.level.GetValueOrDefault() == nextLevel);
		}

		public static SkillBookData GetSkillBookData(long id)
		{
			return skillBooks.Find(m => m.id == id);
		}

		public static SkillBookSeriesData GetSkillBookSeries(long id)
		{
			return skillBookSeries.Find(m => m.id == id);
		}

		public static PersonalityData GetPersonalityData(long id)
		{
			return personalities.Find(m => m.id == id);
		}

		#endregion

		#region characters and cuties

		public static CutieData GetCutie(long id)
		{
			return cuties.Find(m => m.id == id);
		}

		public static NpcData GetNpc(long id)
		{
			NpcData npc;
			// NPCs sit in a dictionary keyed by int, which LoadClientData builds, so the long id
			// is cast to int before the lookup. TryGetValue makes a missing key give null instead
			// of throwing.
			return npcs.TryGetValue((int)id, out npc) ? npc : null;
		}

		public static SpecialityData GetCutieSpeciality(long id)
		{
			return specialities.Find(m => m.id == id);
		}

		/// <summary>
		/// The series that lists the speciality, or null.
		/// </summary>
		public static SpecialitySeriesData GetCutieSpecialitySeries(int specialityId)
		{
			// Series without an id list are skipped. Where several series list the speciality, the
			// first in the table wins.
			return specialitySeries.Find(m => m.specialityIds != null && m.specialityIds.Contains(specialityId));
		}

		public static CutieGrowthTypeData GetCutieGrowthType(long id)
		{
			return cutieGrowthTypes.Find(m => m.id == id);
		}

		/// <summary>
		/// The coefficient of the highest border the value reaches; the lowest border's when it
		/// reaches none.
		/// </summary>
		public static CutieGrowthCoefficientData GetCutieGrowthCoefficients(int abilityValue)
		{
			// A single pass tracks two candidates: the highest border that doesn't exceed the
			// value, and the lowest border overall. With borders 0, 100 and 200, a value of 150
			// gives the 100 row, 250 gives the 200 row, and -5 reaches none, so the 0 row comes
			// back. Of equal borders the earlier row is kept, and an empty table gives null.
			CutieGrowthCoefficientData result = null;
			CutieGrowthCoefficientData lowest = null;
			foreach (CutieGrowthCoefficientData data in cutieGrowthCoefficients)
			{
				if (data.border <= abilityValue && (result == null || result.border < data.border))
				{
					result = data;
				}
				if (lowest == null || data.border < lowest.border)
				{
					lowest = data;
				}
			}
			return result ?? lowest;
		}

		public static LoveRankData GetCutieLoveRank(long id)
		{
			return cutieLoveRanks.Find(m => m.id == id);
		}

		/// <summary>
		/// The id of the highest love rank the cutie can reach (startup json max_love_ranks), or 0.
		/// </summary>
		public static int GetMaxLoveRankId(long cutieId)
		{
			// Takes the first row for the cutie. This table comes from the startup json, not from
			// the client data.
			MaxLoveRankData data = maxLoveRanks.Find(m => m.cutieId == cutieId);
			return data != null ? data.maxLoveRankId : 0;
		}

		public static NeighborLargeData GetNeighbor(long id)
		{
			return neighbors.Find(m => m.id == id);
		}

		public static int GetNeighborMaxRank(int growthType)
		{
			// Starting at 0 means a growth type with no rank rows gives 0, and ranks at or below 0
			// never raise the result.
			int max = 0;
			foreach (NeighborRankData data in neighborRanks)
			{
				if (data.growthType == growthType && max < data.rank)
				{
					max = data.rank;
				}
			}
			return max;
		}

		/// <summary>
		/// The experience border of the rank, or 0 when the rank isn't in the data.
		/// </summary>
		public static int GetNeighborRankBoarder(int rank, int growthType)
		{
			// The growth type and the rank must both match, and the first matching row supplies
			// the border.
			NeighborRankData data = neighborRanks.Find(m => m.growthType == growthType && m.rank == rank);
			return data != null ? data.border : 0;
		}

		public static DungeonMonsterData GetDungeonMonster(long id)
		{
			return dungeonMonsters.Find(m => m.id == id);
		}

		#endregion

		#region collections, medals, comics

		public static CollectionData GetCollection(long id)
		{
			return collections.Find(m => m.id == id);
		}

		public static List<CollectionData> GetCollections()
		{
			// Returns the held table itself, so a caller that changes it changes the master data
			// until the next load replaces the list.
			return collections;
		}

		public static List<CollectionItemData> GetCollectionItemList(long collectionId)
		{
			return collectionItems.FindAll(m => m.collectionId == collectionId);
		}

		public static CollectionTaskData GetCollectionTask(long id)
		{
			return collectionTasks.Find(m => m.id == id);
		}

		public static List<CollectionTaskData> GetCollectionTaskList(long collectionId)
		{
			return collectionTasks.FindAll(m => m.collectionId == collectionId);
		}

		public static CollectionTaskIncentiveData GetCollectionTaskIncentive(long collectionTaskId)
		{
			// Only the first incentive row for the task comes back.
			return collectionTaskIncentives.Find(m => m.collectionTaskId == collectionTaskId);
		}

		public static List<MedalExchangeLargeData> GetMedalExchanges()
		{
			// Returns the held list, not a copy, like GetCollections.
			return medalExchanges;
		}

		public static MedalExchangeIncentiveLargeData GetMedalExchangeIncentive(long medalExchangeId)
		{
			return medalExchangeIncentives.Find(m => m.medalExchangeId == medalExchangeId);
		}

		public static List<ComicData> GetComics()
		{
			// Returns the held list, not a copy.
			return comics;
		}

		#endregion

		#region practice

		public static FacilityData GetFacility(long id)
		{
			return facilities.Find(m => m.id == id);
		}

		public static FacilityEffectData GetFacilityEffect(long facilityId, int level)
		{
			// The facility and the level must both match, so a level beyond the facility's rows
			// gives null.
			return facilityEffects.Find(m => m.facilityId == facilityId && m.level == level);
		}

		/// <summary>
		/// The highest level whose necessary experience the facility has reached; 1 at least.
		/// </summary>
		public static int GetFacilityLevel(long facilityId, long experience)
		{
			// Starting at 1 keeps a facility at level 1 when it has no effect rows or when every
			// row needs more experience. The scan keeps the highest qualifying level whatever the
			// table order. With rows for levels 1, 2 and 3 needing 0, 100 and 300, an experience
			// of 150 gives 2 and an experience of 300 gives 3.
			int level = 1;
			foreach (FacilityEffectData effect in facilityEffects)
			{
				if (effect.facilityId == facilityId && effect.necessaryExperiencePoint <= experience && level < effect.level)
				{
					level = effect.level;
				}
			}
			return level;
		}

		/// <summary>
		/// The level's name; the facility's own name where the level has none.
		/// </summary>
		public static string GetFacilityName(long facilityId, int level)
		{
			// The level's own name wins, and an empty name counts as none. When the facility is
			// unknown too, the result is an empty string, never null.
			FacilityEffectData effect = GetFacilityEffect(facilityId, level);
			if (effect != null && !string.IsNullOrEmpty(effect.name))
			{
				return effect.name;
			}
			FacilityData facility = GetFacility(facilityId);
			return facility != null ? facility.name : string.Empty;
		}

		public static int GetFacilityGrade(long facilityId, int level)
		{
			FacilityEffectData effect = GetFacilityEffect(facilityId, level);
			// 0 when the facility has no effect row for that level.
			return effect != null ? effect.grade : 0;
		}

		public static PracticeUnlockConditionData GetPracticeUnlockCondition(long practiceId)
		{
			return practiceUnlockConditions.Find(m => m.practiceId == practiceId);
		}

		public static List<MinigameDifficultyData> GetMinigameDifficuties(Const.MinigameType minigameType, int difficulty)
		{
			// The difficulty argument is compared with difficultyType, and the minigame type must
			// match too.
			return minigameDifficulties.FindAll(m => m.minigameType == minigameType && m.difficultyType == difficulty);
		}

		#endregion

		#region scout, stamina, stamps, tips, sns, questionnaires

		public static SearchRankData GetSearchRank(long id)
		{
			return searchRanks.Find(m => m.id == id);
		}

		public static List<StaminaStatusData> GetStaminaStatusData()
		{
			return staminaStatuses;
		}

		public static List<StampLargeData> GetStampData(StampLargeData.StampType type)
		{
			// The enum is cast to int to match the stored type. Only stamps whose start and end
			// pass TermExt.IsOpen are kept.
			return stamps.FindAll(m => m.type == (int)type && TermExt.IsOpen(m.startAt, m.endAt));
		}

		public static List<TutorialTipData> GetTipDatas()
		{
			// Keeps the tips whose term passes TermExt.IsOpen, in table order.
			return tips.FindAll(m => TermExt.IsOpen(m.startAt, m.endAt));
		}

		public static SnsShareMessageLargeData GetSnsShareMessage(SnsShareMessageLargeData.SnsType snsType)
		{
			return snsShareMessages.Find(m => m.snsType == snsType);
		}

		public static List<FarmQuestionnaireData> GetFarmQuestions(long leagueId)
		{
			List<FarmQuestionnaireData> result = questionnaires.FindAll(m => m.leagueId == leagueId);
			// The sort runs on the new FindAll list and leaves the table untouched. List.Sort
			// isn't stable, so questions that share a sort order can come out in either order.
			result.Sort((a, b) => a.sortOrder.CompareTo(b.sortOrder));
			return result;
		}

		public static List<FarmQuestionnaireChoiceData> GetFarmQuestionChoices(long questionnaireId)
		{
			List<FarmQuestionnaireChoiceData> result = questionnaireChoices.FindAll(m => m.questionnaireId == questionnaireId);
			// The choices are sorted the same way as the questions, with the same unstable
			// handling of equal sort orders.
			result.Sort((a, b) => a.sortOrder.CompareTo(b.sortOrder));
			return result;
		}

		#endregion

		#region campaigns, login bonuses, missions, help, episodes

		public static GameIncentiveLargeData GetGameIncentiveDatas(long id)
		{
			return gameIncentives.Find(m => m.id == id);
		}

		public static List<HelpSectionLargeData> GetHelpSections(long helpId)
		{
			return helpSections.FindAll(m => m.helpId == helpId);
		}

		/// <summary>
		/// The invitation campaign open now, or null.
		/// </summary>
		public static InvitationCampaignLargeData GetInvitationCampaign()
		{
			// Takes the first campaign in table order whose term passes TermExt.IsOpen, so where
			// terms overlap the earlier row wins.
			return invitationCampaigns.Find(m => TermExt.IsOpen(m.startAt, m.endAt));
		}

		public static ViralCampaignLargeData GetViralCampaign(long id)
		{
			return viralCampaigns.Find(m => m.id == id);
		}

		public static LoginCampaignLargeData GetLoginCampaign(long id)
		{
			return loginCampaigns.Find(m => m.id == id);
		}

		public static List<LoginBonusLargeData> GetLoginBonusList(long loginCampaignId)
		{
			return loginBonuses.FindAll(m => m.loginCampaignId == loginCampaignId);
		}

		public static MissionContentLargeData GetMissionContent(long id)
		{
			return missionContents.Find(m => m.id == id);
		}

		/// <summary>
		/// A mission counts up (its condition adds to a number) rather than being met once.
		/// </summary>
		public static bool IsCumulateMission(long missionContentId)
		{
			MissionContentLargeData content = GetMissionContent(missionContentId);
			// An unknown content id gives false, and only the AddInt condition type counts.
			return content != null && content.conditionType == (int)MissionContentLargeData.ConditionType.AddInt;
		}

		public static FriendshipEpisodeThemeData GetFriendshipEpisodeTheme(long id)
		{
			return friendshipEpisodeThemes.Find(m => m.id == id);
		}

		public static List<FriendshipEpisodeThemeData> GetInPostedPeriodFriendshipEpisodeThemes()
		{
			// Each theme decides through its own InPostedPeriod.
			return friendshipEpisodeThemes.FindAll(m => m.InPostedPeriod());
		}

		public static FriendshipEpisodeData GetFriendshipEpisode(long id)
		{
			return friendshipEpisodes.Find(m => m.id == id);
		}

		public static List<FriendshipEpisodeData> GetFriendshipEpisodes(long friendshipEpisodeThemeId)
		{
			return friendshipEpisodes.FindAll(m => m.friendshipEpisodeThemeId == friendshipEpisodeThemeId);
		}

		public static KoshienWinningTeamFriendshipEpisodeData GetKoshienWinningTeamFriendshipEpisode(long id)
		{
			return koshienWinningTeamFriendshipEpisodes.Find(m => m.id == id);
		}

		#endregion

		#region market and shop (startup json)

		public static MarketItemLargeData GetMarketItem(long id)
		{
			return marketItems.Find(m => m.id == id);
		}

		public static MarketItemLargeData GetMarketItemFromProduct(string productIdentifier)
		{
			// Product identifiers are compared with string equality, so the match is ordinal and
			// case-sensitive.
			return marketItems.Find(m => m.productIdentifier == productIdentifier);
		}

		/// <summary>
		/// The shop items on sale now, of the event shop when isFilterOpenEvent is true (type Event)
		/// and of the normal shop otherwise, in sort order. The multi items are included.
		/// </summary>
		public static List<ShopItemDataEntity> GetAllShopItems(bool isFilterOpenEvent = false)
		{
			// The always-true match keeps every item that passes the shop type and term checks in
			// SelectShopItems.
			return SelectShopItems(m => true, isFilterOpenEvent, true);
		}

		public static List<ShopItemDataEntity> GetAllShopItems(ItemData.Category category, bool isFilterOpenEvent = false)
		{
			return SelectShopItems(m => m.GetCategory() == category, isFilterOpenEvent, true);
		}

		public static List<ShopItemDataEntity> GetAllShopItems(ItemBase.ItemType itemType, bool isFilterOpenEvent = false)
		{
			return SelectShopItems(m => m.GetItemType() == itemType, isFilterOpenEvent, true);
		}

		/// <summary>
		/// Like GetAllShopItems, without the multi items.
		/// </summary>
		public static List<ShopItemDataEntity> GetShopItems(ItemBase.ItemType itemType, bool isFilterOpenEvent = false)
		{
			// Passing false leaves shopMultiItems out of the candidates.
			return SelectShopItems(m => m.GetItemType() == itemType, isFilterOpenEvent, false);
		}

		private static List<ShopItemDataEntity> SelectShopItems(Predicate<ShopItemDataEntity> match, bool isEventShop, bool withMultiItems)
		{
			// The public flag picks the shop: true selects type Event and false selects type
			// Normal, and an item of the other type is dropped.
			ShopItemLargeData.Type shopType = isEventShop ? ShopItemLargeData.Type.Event : ShopItemLargeData.Type.Normal;
			// The tables are gathered as ShopItemCommonData so one loop can filter them all. Only
			// this new list is built; the tables are left unchanged.
			List<ShopItemCommonData> candidates = new List<ShopItemCommonData>();
			candidates.AddRange(shopItems);
			if (withMultiItems)
			{
				candidates.AddRange(shopMultiItems);
			}
			List<ShopItemDataEntity> result = new List<ShopItemDataEntity>();
			foreach (ShopItemCommonData item in candidates)
			{
				// The as cast skips candidates that aren't ShopItemDataEntity. The match predicate
				// runs only after the type and term checks pass.
				ShopItemDataEntity entity = item as ShopItemDataEntity;
				if (entity != null && item.type == shopType && TermExt.IsOpen(item.startAt, item.endAt) && match(entity))
				{
					result.Add(entity);
				}
			}
			// Puts items with a sort order first, by value; ties keep their candidate order, so
			// shop items come before multi items.
			SortByOrder(result);
			return result;
		}

		private static void SortByOrder<T>(List<T> list) where T : SortOrderEntity
		{
			// A stable sort: entries without sort_order keep their place after the ordered ones.
			List<T> copy = new List<T>(list);
			// The comparer takes the snapshot above as its last tie-break. Multiplying
			// HasValue.CompareTo by -1 puts entries that have a sort order first: for a with 3 and
			// b without one, true.CompareTo(false) is 1, which becomes -1, so a comes first. Two
			// ordered entries compare by value, and two unordered ones fall to their index in the
			// snapshot.
			list.Sort((a, b) =>
			{
				int order = a.sortOrder.HasValue.CompareTo(b.sortOrder.HasValue) * -1;
				if (order == 0 && a.sortOrder.HasValue)
				{
					order = a.sortOrder.Value.CompareTo(b.sortOrder.Value);
				}
				return order != 0 ? order : copy.IndexOf(a).CompareTo(copy.IndexOf(b));
			});
		}

		/// <summary>
		/// The shop items of the pickup, on sale now.
		/// </summary>
		public static List<ShopItemDataEntity> GetPickupAllShopItems(long shopPickupId)
		{
			// Unlike SelectShopItems there is no shop type filter here: all five shop tables,
			// normal and event, are searched by pickup id and term.
			List<ShopItemDataEntity> result = new List<ShopItemDataEntity>();
			List<ShopItemCommonData> candidates = new List<ShopItemCommonData>();
			candidates.AddRange(shopItems);
			candidates.AddRange(shopMultiItems);
			candidates.AddRange(shopCutieGrowthItems);
			candidates.AddRange(shopCutieCureItems);
			candidates.AddRange(shopCutieUtilityItems);
			foreach (ShopItemCommonData item in candidates)
			{
				ShopItemDataEntity entity = item as ShopItemDataEntity;
				if (entity != null && item.shopPickupId == shopPickupId && TermExt.IsOpen(item.startAt, item.endAt))
				{
					result.Add(entity);
				}
			}
			SortByOrder(result);
			return result;
		}

		public static List<ShopCutieGrowthItemLargeData> GetShopCutieGrowthItems(bool isFilterOpenEvent)
		{
			return SelectShopCutieItems(shopCutieGrowthItems, isFilterOpenEvent);
		}

		public static List<ShopCutieCureItemLargeData> GetShopCutieCureItems(bool isFilterOpenEvent)
		{
			return SelectShopCutieItems(shopCutieCureItems, isFilterOpenEvent);
		}

		public static List<ShopCutieUtilityItemLargeData> GetShopCutieUtilityItems(bool isFilterOpenEvent)
		{
			return SelectShopCutieItems(shopCutieUtilityItems, isFilterOpenEvent);
		}

		private static List<T> SelectShopCutieItems<T>(List<T> list, bool isEventShop) where T : ShopItemCommonData
		{
			ShopItemLargeData.Type shopType = isEventShop ? ShopItemLargeData.Type.Event : ShopItemLargeData.Type.Normal;
			// FindAll returns a new list, which SortByOrder then reorders in place.
			List<T> result = list.FindAll(m => m.type == shopType && TermExt.IsOpen(m.startAt, m.endAt));
			SortByOrder(result);
			return result;
		}

		/// <summary>
		/// The contents of a multi item (shop_multi_item_id).
		/// </summary>
		public static List<MultiItemLargeData> GetMultiItemById(long shopMultiItemId)
		{
			// Returns every row of the multi item, in table order.
			return multiItems.FindAll(m => m.shopMultiItemId == shopMultiItemId);
		}

		public static ShopPickupData GetShopPickupData(long id)
		{
			return shopPickups.Find(m => m.id == id);
		}

		/// <summary>
		/// The shop pickup open now, or null.
		/// </summary>
		public static ShopPickupData GetCurrentShopPickupData()
		{
			// Takes the first pickup whose term is open; where terms overlap, the earlier row
			// wins.
			return shopPickups.Find(m => TermExt.IsOpen(m.startAt, m.endAt));
		}

		/// <summary>
		/// The banners open now, in sort order.
		/// </summary>
		public static List<BannerLargeData> GetBanners()
		{
			List<BannerLargeData> result = banners.FindAll(m => TermExt.IsOpen(m.startAt, m.endAt));
			// Sorting happens after filtering, on the new list. Banners that share a sort order
			// have no fixed order between them.
			result.Sort((a, b) => a.sortOrder.CompareTo(b.sortOrder));
			return result;
		}

		public static BannerLargeData GetGoldCampaignBanner()
		{
			// Searches GetBanners' result, so only an open banner can be found, and the first
			// GoldCampaign banner in sort order wins.
			return GetBanners().Find(m => m.type == BannerLargeData.BannerType.GoldCampaign);
		}

		/// <summary>
		/// The ad video reward of the type open now, or null.
		/// </summary>
		public static AdVideoRewardData GetAdVideoRewardByType(Const.AdVideoRewardType type)
		{
			// The type and the term must both match, and the first such reward in table order
			// wins.
			return adVideoRewards.Find(m => m.type == type && TermExt.IsOpen(m.startAt, m.endAt));
		}

		#endregion
	}
}
