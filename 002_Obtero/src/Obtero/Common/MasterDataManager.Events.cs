/*
 * Answers queries over the event master tables held in MasterDataManager's static lists, each by a
 * linear scan with a lambda filter. Single lookups return the first match or null. List lookups
 * return a new list, so the sorts applied here never reorder the tables. The point, showdown and
 * rival incentive methods compare a player's old, current or new value with section thresholds to
 * find what was earned, what comes next and what was last reached. The Strongest helper picks the
 * top-life entry for raids, opponents, enemies and rivals.
 */
using System;
using System.Collections.Generic;
using Beltelio.Util;
using Obtero.Models.Data;

namespace Obtero.Common
{
	/// <summary>
	/// Lookups into the limited-time event tables: terms, items, incentives, rankings and each
	/// event kind's own data (raids, fishing, showdown, corps, duel, meteor, cycling).
	/// </summary>
	public static partial class MasterDataManager
	{
		#region events

		public static EventLargeData GetEvent(long id)
		{
			// Returns null when no event has the id.
			return events.Find(m => m.id == id);
		}

		/// <summary>
		/// The events open now.
		/// </summary>
		public static List<EventLargeData> GetCurrentEvents()
		{
			// Whether an event is open is decided by TermExt.IsOpen on its start and end. The
			// result keeps table order.
			return events.FindAll(m => TermExt.IsOpen(m.startAt, m.endAt));
		}

		public static EventLargeData GetCurrentInterleagueEvent()
		{
			// When several Interleague events are open, the first in table order is returned; null
			// when none is open.
			return GetCurrentEvents().Find(m => m.type == Const.EventType.Interleague);
		}

		/// <summary>
		/// The event's terms in term order.
		/// </summary>
		public static List<EventTermLargeData> GetEventTerms(long eventId)
		{
			List<EventTermLargeData> result = eventTerms.FindAll(m => m.eventId == eventId);
			// Sorting the FindAll copy orders it by termNumber without touching eventTerms.
			result.Sort((a, b) => a.termNumber.CompareTo(b.termNumber));
			return result;
		}

		public static List<EventTermLargeData> GetEventTerms(long eventId, EventTermLargeData.TermType termType)
		{
			// The filter runs after the sort, so the subset keeps term order.
			return GetEventTerms(eventId).FindAll(m => m.termType == termType);
		}

		public static List<EventDailyPhaseLargeData> GetEventDailyPhases(long eventId)
		{
			List<EventDailyPhaseLargeData> result = eventDailyPhases.FindAll(m => m.eventId == eventId);
			// Same pattern as the terms, ordered by phase.
			result.Sort((a, b) => a.phase.CompareTo(b.phase));
			return result;
		}

		public static List<EventItemLargeData> GetEventItems(long eventId)
		{
			// All of the event's items in table order, or an empty list when there are none.
			return eventItems.FindAll(m => m.eventId == eventId);
		}

		public static EventItemLargeData GetEventItem(long eventId, EventItemLargeData.Type type)
		{
			// Only the first match is returned, so when an event has several items of one type the
			// others can't be reached here.
			return eventItems.Find(m => m.eventId == eventId && m.type == type);
		}

		public static EventItemLargeData GetEventCheerItem(long eventId)
		{
			return GetEventItem(eventId, EventItemLargeData.Type.EventCheer);
		}

		public static bool IsEventItem(long eventId, long itemId)
		{
			// True when the item id appears among the event's items under any type.
			return eventItems.Exists(m => m.eventId == eventId && m.itemId == itemId);
		}

		public static List<EventGameItemLargeData> GetEventGameItem(long eventId)
		{
			return eventGameItems.FindAll(m => m.eventId == eventId);
		}

		public static EventAssetBundleBookData GetEventAssetBundleBook(long eventId, EventAssetBundleBookData.AssetBundleType type)
		{
			// The first match for the event and type wins.
			return eventAssetbundleBooks.Find(m => m.eventId == eventId && m.type == type);
		}

		public static EventExplanationLargeData GetEventExplanation(long id)
		{
			return eventExplanations.Find(m => m.id == id);
		}

		public static List<EventExplanationLargeData> GetEventExplanations(long eventId)
		{
			return eventExplanations.FindAll(m => m.eventId == eventId);
		}

		public static List<EventExplanationLargeData> GetEventExplanations(long eventId, EventExplanationLargeData.ExplanationType type)
		{
			// explanationType is stored as an int, so the enum is cast for the comparison.
			return eventExplanations.FindAll(m => m.eventId == eventId && m.explanationType == (int)type);
		}

		public static List<EventExplanationSectionLargeData> GetEventExplanationSections(long eventExplanationId)
		{
			// Matched on the parent explanation's id, as returned by GetEventExplanation.
			return eventExplanationSections.FindAll(m => m.eventExplanationId == eventExplanationId);
		}

		public static List<EventExplanationSectionProductLargeData> GetEventExplanationSectionProducts(long eventExplanationSectionId)
		{
			return eventExplanationSectionProducts.FindAll(m => m.eventExplanationSectionId == eventExplanationSectionId);
		}

		public static List<EventRewardListData> GetEventRewardListData(long eventId)
		{
			return eventRewardLists.FindAll(m => m.eventId == eventId);
		}

		#endregion

		#region event point incentives

		/// <summary>
		/// The event's sections of the point type, by point.
		/// </summary>
		public static List<EventPointIncentiveSectionLargeData> GetEventPointIncentiveSections(long eventId, Const.EventPointType pointType)
		{
			List<EventPointIncentiveSectionLargeData> result = eventPointIncentiveSections.FindAll(m => m.eventId == eventId && m.pointType == pointType);
			// The ascending point order is what lets the Find and FindLast calls below return the
			// nearest section.
			result.Sort((a, b) => a.point.CompareTo(b.point));
			return result;
		}

		private static List<EventPointIncentiveSectionLargeData> GetEventPointIncentiveSections(long eventId, Const.EventRaidType raidType, Const.EventPointType pointType)
		{
			// Filtering keeps the ascending point order of the call it wraps.
			return GetEventPointIncentiveSections(eventId, pointType).FindAll(m => m.raidType == raidType);
		}

		/// <summary>
		/// The first section whose point the given point hasn't passed (the one being worked
		/// towards, or reached exactly), or null when all are passed.
		/// </summary>
		public static EventPointIncentiveSectionLargeData GetEventPointIncentiveSection(long eventId, Const.EventPointType pointType, long point)
		{
			// This ignores the raid type. With sections at 100, 300 and 600, point 300 gives 300
			// (reached exactly), 301 gives 600, and 700 gives null.
			return GetEventPointIncentiveSections(eventId, pointType).Find(m => point <= m.point);
		}

		public static EventPointIncentiveSectionLargeData GetEventPointIncentiveLevelSection(long eventId, Const.EventPointType pointType, int level)
		{
			// Sections without a level never match.
			return GetEventPointIncentiveSections(eventId, pointType).Find(m => m.level.HasValue && m.level.Value == level);
		}

		public static List<EventPointIncentiveSectionProductLargeData> GetEventPointIncentSectionProducts(long sectionId)
		{
			// The products of one section, found by its id. AddSectionProducts uses this for each
			// section it takes.
			return eventPointIncentiveSectionProducts.FindAll(m => m.eventPointIncentiveSectionId == sectionId);
		}

		/// <summary>
		/// The products of the sections passed when the point went from oldPoint to newPoint, keyed
		/// by the section's point, in point order.
		/// </summary>
		public static Dictionary<long, List<EventPointIncentiveSectionProductLargeData>> GetEventPointIncentiveProducts(long eventId, Const.EventRaidType raidType, Const.EventPointType pointType, long oldPoint, long newPoint)
		{
			Dictionary<long, List<EventPointIncentiveSectionProductLargeData>> result = new Dictionary<long, List<EventPointIncentiveSectionProductLargeData>>();
			foreach (EventPointIncentiveSectionLargeData section in GetEventPointIncentiveSections(eventId, raidType, pointType))
			{
				// The old point is excluded and the new one included. With sections at 100, 300
				// and 600, going from 100 to 600 yields the products of 300 and 600; equal points
				// yield nothing.
				if (oldPoint < section.point && section.point <= newPoint)
				{
					AddSectionProducts(result, section);
				}
			}
			return result;
		}

		/// <summary>
		/// The products of the next section above the point, keyed by its point; empty when there is none.
		/// </summary>
		public static Dictionary<long, List<EventPointIncentiveSectionProductLargeData>> GetEventPointNextIncentiveProduct(long eventId, Const.EventRaidType raidType, Const.EventPointType pointType, long currentPoint)
		{
			Dictionary<long, List<EventPointIncentiveSectionProductLargeData>> result = new Dictionary<long, List<EventPointIncentiveSectionProductLargeData>>();
			// The next section is strictly above the point. At 300 with sections at 100, 300 and
			// 600 the next is 600, even though 300 itself is reached.
			EventPointIncentiveSectionLargeData next = GetEventPointIncentiveSections(eventId, raidType, pointType).Find(m => currentPoint < m.point);
			if (next != null)
			{
				AddSectionProducts(result, next);
			}
			return result;
		}

		private static void AddSectionProducts(Dictionary<long, List<EventPointIncentiveSectionProductLargeData>> result, EventPointIncentiveSectionLargeData section)
		{
			List<EventPointIncentiveSectionProductLargeData> products;
			// Sections that share a point are merged into one list under that key, instead of a
			// second Add throwing.
			if (!result.TryGetValue(section.point, out products))
			{
				products = new List<EventPointIncentiveSectionProductLargeData>();
				result.Add(section.point, products);
			}
			products.AddRange(GetEventPointIncentSectionProducts(section.id));
		}

		/// <summary>
		/// The last section the point has reached, or null.
		/// </summary>
		public static EventPointIncentiveSectionLargeData GetPrevIncentiveSection(long eventId, Const.EventRaidType raidType, Const.EventPointType pointType, long point)
		{
			// FindLast on the ascending list: point 450 with sections at 100, 300 and 600 gives
			// 300, and point 50 gives null.
			return GetEventPointIncentiveSections(eventId, raidType, pointType).FindLast(m => m.point <= point);
		}

		#endregion

		#region rankings and special incentives

		public static List<EventRankingAwardSectionLargeData> GetEventRankingAwardSections(long eventId, Const.EventRaidType raidType)
		{
			// The ranking sections are filtered but not sorted, so callers get table order.
			return eventRankingAwardSections.FindAll(m => m.eventId == eventId && m.raidType == raidType);
		}

		public static List<EventRankingAwardSectionProductLargeData> GetEventRankingAwardSectionProducts(long sectionId)
		{
			// Products are matched through GetSectionId rather than a field, as in the daily and
			// showdown product tables.
			return eventRankingAwardSectionProducts.FindAll(m => m.GetSectionId() == sectionId);
		}

		public static List<EventDailyRankingAwardSectionLargeData> GetEventDailyRankingAwardSections(long eventId)
		{
			return eventDailyRankingAwardSections.FindAll(m => m.eventId == eventId);
		}

		public static List<EventDailyRankingAwardSectionProductLargeData> GetEventDailyRankingAwardSectionProducts(long sectionId)
		{
			return eventDailyRankingAwardSectionProducts.FindAll(m => m.GetSectionId() == sectionId);
		}

		public static EventSpecialIncentiveProductLargeData GetSpecicalIncentiveProduct(long eventId)
		{
			return eventSpecialIncentiveProducts.Find(m => m.eventId == eventId);
		}

		public static EventSpecialIncentiveConditionLargeData GetSpecialIncentiveCondition(long eventSpecialIncentiveProductId, int termNumber)
		{
			// The product and the term number must match together; null when that term has no
			// condition.
			return eventSpecialIncentiveConditions.Find(m => m.eventSpecialIncentiveProductId == eventSpecialIncentiveProductId && m.termNumber == termNumber);
		}

		#endregion

		#region raids and derbies

		public static RaidLargeData GetRaid(long id)
		{
			return raids.Find(m => m.id == id);
		}

		public static RaidLargeData GetStrongestRaid(long eventId)
		{
			return Strongest(raids.FindAll(m => m.eventId == eventId), m => m.life);
		}

		public static MultiRaidLargeData GetMultiRaid(long id)
		{
			return multiRaids.Find(m => m.id == id);
		}

		public static MultiRaidLargeData GetStrongestMultiRaid(long eventId)
		{
			// Multi raids use the same Strongest choice by life.
			return Strongest(multiRaids.FindAll(m => m.eventId == eventId), m => m.life);
		}

		public static DerbyLargeData GetDerby(long practiceId)
		{
			// Keyed by practice id, not by the derby's own id.
			return derbies.Find(m => m.practiceId == practiceId);
		}

		/// <summary>
		/// The entry of the highest life (the first of them), or null for an empty list.
		/// </summary>
		private static T Strongest<T>(List<T> list, Func<T, int> life) where T : class
		{
			T result = null;
			foreach (T data in list)
			{
				// The strict comparison keeps the first of equal lives, so lives 500, 800 and 800
				// return the first 800 entry.
				if (result == null || life(result) < life(data))
				{
					result = data;
				}
			}
			return result;
		}

		#endregion

		#region showdown

		public static ShowdownLevelData GetShowdownLevelData(long eventId, int level, ShowdownOpponentData.Type type)
		{
			// One row per event, level and opponent type; null when that level has no row.
			return showdownLevels.Find(m => m.eventId == eventId && m.level == level && m.type == type);
		}

		public static List<ShowdownLevelData> GetShowdownLevelDatas(long eventId, int fromLevel, int toLevel, ShowdownOpponentData.Type type)
		{
			// Both level bounds are inclusive, so levels 2 to 4 return levels 2, 3 and 4, sorted
			// ascending.
			List<ShowdownLevelData> result = showdownLevels.FindAll(m => m.eventId == eventId && m.type == type && fromLevel <= m.level && m.level <= toLevel);
			result.Sort((a, b) => a.level.CompareTo(b.level));
			return result;
		}

		public static ShowdownLevelData GetStrongestShowdownOpponent(long eventId, ShowdownOpponentData.Type type)
		{
			// Strongest is chosen only among opponents of one type within the event.
			return Strongest(showdownLevels.FindAll(m => m.eventId == eventId && m.type == type), m => m.life);
		}

		/// <summary>
		/// The sections reached when the level went from oldLevel to newLevel, by level.
		/// </summary>
		public static List<ShowdownLevelIncentiveSectionLargeData> GetShowdownLevelGotIncentiveSections(long eventId, int oldLevel, int newLevel)
		{
			// The old level is excluded and the new one included. With sections at 3, 5 and 7, old
			// level 3 and new level 7 give 5 and 7.
			List<ShowdownLevelIncentiveSectionLargeData> result = showdownLevelIncentiveSections.FindAll(m => m.eventId == eventId && oldLevel < m.level && m.level <= newLevel);
			result.Sort((a, b) => a.level.CompareTo(b.level));
			return result;
		}

		/// <summary>
		/// The first section above the level, or null.
		/// </summary>
		public static ShowdownLevelIncentiveSectionLargeData GetShowdownLevelNextIncentiveSection(long eventId, int level)
		{
			ShowdownLevelIncentiveSectionLargeData result = null;
			// A single pass keeps the lowest level above the given one without sorting. At level 5
			// with sections at 3, 5 and 7 it picks 7.
			foreach (ShowdownLevelIncentiveSectionLargeData section in showdownLevelIncentiveSections)
			{
				if (section.eventId == eventId && level < section.level && (result == null || section.level < result.level))
				{
					result = section;
				}
			}
			return result;
		}

		public static List<ShowdownLevelIncentiveSectionProductLargeData> GetShowdownLevelGotIncentiveProducts(ShowdownLevelIncentiveSectionLargeData section)
		{
			// Both public names share one lookup, and a null section yields an empty list, not
			// null.
			return GetShowdownLevelIncentiveProducts(section);
		}

		public static List<ShowdownLevelIncentiveSectionProductLargeData> GetShowdownLevelNextIncentiveProducts(ShowdownLevelIncentiveSectionLargeData section)
		{
			return GetShowdownLevelIncentiveProducts(section);
		}

		private static List<ShowdownLevelIncentiveSectionProductLargeData> GetShowdownLevelIncentiveProducts(ShowdownLevelIncentiveSectionLargeData section)
		{
			// This null check lets callers pass the result of GetShowdownLevelNextIncentiveSection
			// directly, even when it is null.
			if (section == null)
			{
				return new List<ShowdownLevelIncentiveSectionProductLargeData>();
			}
			return showdownLevelIncentiveSectionProducts.FindAll(m => m.GetSectionId() == section.id);
		}

		#endregion

		#region fishing

		public static FishLargeData GetFish(long id)
		{
			return fishes.Find(m => m.id == id);
		}

		public static List<FishLargeData> GetFishes(long eventId, FishLargeData.Rank rank)
		{
			// The event's fishes of one rank, in table order.
			return fishes.FindAll(m => m.eventId == eventId && m.rank == rank);
		}

		public static FishingRaidLargeData GetFishingRaid(long id)
		{
			return fishingRaids.Find(m => m.id == id);
		}

		#endregion

		#region corps

		public static CorpsEnemyData GetCorpsEnemy(long id)
		{
			return corpsEnemies.Find(m => m.id == id);
		}

		public static CorpsEnemyLevelData GetCorpsEnemyLevel(long eventId, int level, CorpsEnemyData.Type type)
		{
			// A level row is identified by event, level and type together.
			return corpsEnemyLevels.Find(m => m.eventId == eventId && m.level == level && m.type == type);
		}

		public static CorpsEnemyLevelData GetStrongestCorpsEnemy(long eventId, CorpsEnemyData.Type type)
		{
			// Strongest is chosen within one enemy type, so each type has its own top-life row.
			return Strongest(corpsEnemyLevels.FindAll(m => m.eventId == eventId && m.type == type), m => m.life);
		}

		public static CorpsEnemySpecialityData GetCorpsSpeciality(long id)
		{
			return corpsEnemySpecialities.Find(m => m.id == id);
		}

		public static CorpsBossSerifData GetCorpsBossSerif(long corpsEnemyId, CorpsBossSerifData.Type type)
		{
			return corpsBossSerifs.Find(m => m.corpsEnemyId == corpsEnemyId && m.type == type);
		}

		#endregion

		#region rivals and duel

		public static RivalData GetRival(long eventId, long rivalId)
		{
			// Both the event and the rival id must match, so the same rival id in another event is
			// not returned.
			return rivals.Find(m => m.eventId == eventId && m.id == rivalId);
		}

		public static RivalData GetRival(long eventId, RivalData.Type type, Const.MinigameType minigameType)
		{
			// Finds a rival by its kind and mini-game instead of its id; first match or null.
			return rivals.Find(m => m.eventId == eventId && m.type == type && m.minigameType == minigameType);
		}

		public static RivalLevelData GetRivalLevel(long eventId, long rivalLevelId)
		{
			// Scoped by event, like GetRival.
			return rivalLevels.Find(m => m.eventId == eventId && m.id == rivalLevelId);
		}

		public static RivalLevelData GetStrongestRival(long eventId)
		{
			// Chosen across all rival levels of the event, whichever rival they belong to.
			return Strongest(rivalLevels.FindAll(m => m.eventId == eventId), m => m.life);
		}

		/// <summary>
		/// The reward of the rival's lowest rewarded level at or above the level (the next to win), or null.
		/// </summary>
		public static RivalLevelIncentiveData GetNextRivalLevelIncentiveProducts(long eventId, long rivalId, int level)
		{
			RivalLevelIncentiveData result = null;
			foreach (RivalLevelIncentiveData incentive in RivalLevelIncentives(eventId, rivalId))
			{
				// The comparison is inclusive. With rewards at levels 10 and 20, level 10 gives
				// 10, level 11 gives 20, and any level above 20 gives null.
				if (level <= incentive.level && (result == null || incentive.level < result.level))
				{
					result = incentive;
				}
			}
			return result;
		}

		/// <summary>
		/// The reward of the rival's highest rewarded level below the level (the last won), or null.
		/// </summary>
		public static RivalLevelIncentiveData GetBeforeRivalLevelIncentiveProducts(long eventId, long rivalId, int level)
		{
			RivalLevelIncentiveData result = null;
			foreach (RivalLevelIncentiveData incentive in RivalLevelIncentives(eventId, rivalId))
			{
				// The comparison is strict. With rewards at 10 and 20, level 10 gives null, 15
				// gives 10, and 25 gives 20.
				if (incentive.level < level && (result == null || result.level < incentive.level))
				{
					result = incentive;
				}
			}
			return result;
		}

		private static List<RivalLevelIncentiveData> RivalLevelIncentives(long eventId, long rivalId)
		{
			// Incentives without levelData are skipped, because the rival id is reached through
			// it.
			return rivalLevelIncentives.FindAll(m => m.eventId == eventId && m.levelData != null && m.levelData.rivalId == rivalId);
		}

		public static EventDuelPhaseLargeData GetDuelPhase(long eventId, int phase)
		{
			// Duel phases are looked up one at a time by number; null when the phase has no row.
			return eventDuelPhases.Find(m => m.eventId == eventId && m.phase == phase);
		}

		public static DuelGameWinnerIncentiveData GetDuelGameWinnerIncentive(long eventId, int npcTeamLevel)
		{
			return duelGameWinnerIncentives.Find(m => m.eventId == eventId && m.npcTeamLevel == npcTeamLevel);
		}

		#endregion

		#region meteor

		public static MeteorData GetMeteor(long id)
		{
			return meteors.Find(m => m.id == id);
		}

		public static MeteorGroupData GetMeteorGroup(long id)
		{
			return meteorGroups.Find(m => m.id == id);
		}

		public static MeteorBossData GetMeteorBoss(long id)
		{
			return meteorBosses.Find(m => m.id == id);
		}

		public static MeteorDropItemData GetMeteorDropItem(long id)
		{
			return meteorDropItems.Find(m => m.id == id);
		}

		public static List<MeteorDropItemData> GetMeteorDropItemsByMeteorId(long meteorId)
		{
			// Every drop row of one meteor, not filtered by event.
			return meteorDropItems.FindAll(m => m.meteorId == meteorId);
		}

		public static MeteorComboBonusData GetMeteorCombo(int comboCount)
		{
			// Only an exact combo count matches, so a count with no row returns null rather than
			// the nearest lower bonus.
			return meteorComboBonuses.Find(m => m.comboCount == comboCount);
		}

		public static MeteorAppearanceOddsData GetMeteorAppearanceOdds(int meteorNum)
		{
			// Keyed by the meteor count, exact match only.
			return meteorAppearanceOdds.Find(m => m.meteorNum == meteorNum);
		}

		public static MeteorRefillBallData GetMeteorRefillBall(long id)
		{
			return meteorRefillBalls.Find(m => m.id == id);
		}

		public static List<MeteorRefillBallData> GetMeteorRefillBallList(long eventId, MeteorRefillBallData.RefillType refillType)
		{
			// refillType is compared as an int, like the type in GetCyclingHeart below.
			return meteorRefillBalls.FindAll(m => m.eventId == eventId && m.refillType == (int)refillType);
		}

		public static EventFriendBonusData GetEventFriendBonus(int friendNum, EventFriendBonusData.ConditionType conditionType)
		{
			// Not scoped to an event: it matches friend count and condition type across the whole
			// table.
			return eventFriendBonuses.Find(m => m.friendNum == friendNum && m.conditionType == conditionType);
		}

		#endregion

		#region cycling

		public static CyclingHeartData GetCyclingHeart(long eventId, CyclingStageHeartData.HeartType type)
		{
			// The heart type enum is cast to int for the comparison with the stored type.
			return cyclingHearts.Find(m => m.eventId == eventId && m.type == (int)type);
		}

		#endregion
	}
}
