using UnityEngine;

/// <summary>
/// The team (or block) ranking list: ranking rows by sort order, and a spacer row that marks the
/// qualifying line (the rows above it reach the tournament).
/// </summary>
public class TeamRankingListContainer : ListContainer
{
	/// <summary>Adds the line's spacer after the rows so far.</summary>
	public void AddSpacer(TeamRankingScene.RankingType rankingType, int line, bool reposition)
	{
		SetupSpacer(CreateSpacer<TextListItem>(reposition), rankingType, line);
	}

	/// <summary>Inserts the line's spacer before the row at index (rows only are counted).</summary>
	public void InsertSpacer(TeamRankingScene.RankingType rankingType, int line, int index)
	{
		SetupSpacer(InsertSpacer<TextListItem>(index, false, false), rankingType, line);
	}

	private static void SetupSpacer(TextListItem spacer, TeamRankingScene.RankingType rankingType, int line)
	{
		if (spacer == null || spacer.label == null)
		{
			return;
		}
		// The same text the scene's header gives the line.
		spacer.label.text = string.Format("{0}位", line);
	}

	/// <summary>The sort order of a ranking row, or -1 for anything else.</summary>
	public int GetSortOrderByListItem(ListItemBase item)
	{
		var rankingItem = item as RankingListItem;
		if (rankingItem == null)
		{
			return -1;
		}
		var param = rankingItem.currentListItemParam as RankingListItem.Param;
		if (param == null)
		{
			return -1;
		}
		// A row without a sort order has none to give (-1).
		if (param.teamRankingData != null && param.teamRankingData.teamRanking != null)
		{
			return param.teamRankingData.teamRanking.sortOrder ?? -1;
		}
		if (param.blockRankingData != null && param.blockRankingData.blockRanking != null)
		{
			return param.blockRankingData.blockRanking.sortOrder ?? -1;
		}
		return -1;
	}

	/// <summary>The row with the given sort order, or null.</summary>
	public ListItemBase GetItemFromOrder(int order)
	{
		foreach (var item in listItems)
		{
			if (GetSortOrderByListItem(item) == order)
			{
				return item;
			}
		}
		return null;
	}
}
