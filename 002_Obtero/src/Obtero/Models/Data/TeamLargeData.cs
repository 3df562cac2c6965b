/*
 * Extends the minimal team record with member counts, prefecture, admin and privacy, read from
 * JSON by snake_case keys. Limits come from the team's league, with 0 when the league is missing.
 * Sort orders a list by one sort setting and breaks ties with a second, using the field that
 * Compare picks for each sort type.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Common;
using static Obtero.Const;

namespace Obtero.Models.Data
{
	/// <summary>
	/// Team record with its members' counts, prefecture, admin and privacy.
	/// </summary>
	[Serializable]
	public class TeamLargeData : TeamMinimumData
	{
		[JsonProperty("short_name")]
		public string shortName;

		[JsonProperty("syllable")]
		public string syllable;

		/// <summary>The reading of the team's name.</summary>
		[JsonProperty("kana")]
		public string kana;

		[JsonProperty("prefecture")]
		public int prefecture;

		[JsonProperty("admin_user_id")]
		public long? adminUserId;

		[JsonProperty("user_num")]
		public int userNum;

		[JsonProperty("fielder_num")]
		public int fielderNum;

		[JsonProperty("pitcher_num")]
		public int pitcherNum;

		[JsonProperty("farm_user_num")]
		public int? farmUserNum;

		[JsonProperty("is_private")]
		[JsonConverter(typeof(Response.BoolConverter))]
		public bool isPrivate;

		[JsonIgnore]
		public PrefectureData prefectureData {
			// Looked up on every read rather than cached.
			get { return MasterDataManager.GetPrefecture(prefecture); }
		}

		public int GetUserLimit()
		{
			var league = GetLeague();
			// Returns 0 when the league cannot be found.
			return league != null ? league.teamUserLimit : 0;
		}

		public int GetFarmUserLimit()
		{
			var league = GetLeague();
			// Returns 0 when there is no league or the league sets no farm limit.
			return (league != null && league.farmUserLimit.HasValue) ? league.farmUserLimit.Value : 0;
		}

		/// <summary>Enough pitchers and fielders to play a game.</summary>
		public bool CheckMembersRequiredForGame()
		{
			// Both counts must reach the minimum that GetNumNeedPlayGame gives for their position.
			// If either side is short, the check fails.
			return pitcherNum >= FieldingPositionType.Pitcher.GetNumNeedPlayGame()
				&& fielderNum >= FieldingPositionType.Fielder.GetNumNeedPlayGame();
		}

		/// <summary>Sorts by the current sort, ties by the default sort.</summary>
		public static void Sort(List<TeamLargeData> list, SortUtil.SortInfo currentSort, SortUtil.SortInfo defaultSort)
		{
			// currentSort must not be null, because Compare reads its type; only defaultSort may
			// be null. List.Sort is not stable, so teams that are equal under both sorts can end
			// up in any order.
			list.Sort((a, b) => {
				int result = Compare(a, b, currentSort);
				if (result == 0 && defaultSort != null) {
					result = Compare(a, b, defaultSort);
				}
				return result;
			});
		}

		private static int Compare(TeamLargeData a, TeamLargeData b, SortUtil.SortInfo sort)
		{
			switch (sort.type) {
			case SortType.Prefecture:
				return SortUtil.CompareInt(a.prefecture, b.prefecture, sort.order);
			case SortType.NumberFielder:
				return SortUtil.CompareInt(a.fielderNum, b.fielderNum, sort.order);
			case SortType.NumberPitcher:
				return SortUtil.CompareInt(a.pitcherNum, b.pitcherNum, sort.order);
			case SortType.SchoolName:
				// A null kana falls back to the name, but an empty kana does not.
				return SortUtil.CompareString(a.kana ?? a.name, b.kana ?? b.name, sort.order);
			}
			// A sort type not listed here compares every pair as equal, which leaves the order to
			// the default sort.
			return 0;
		}
	}
}
