/*
 * Keeps a scrolling list of season ranking rows. InsertToHead and AddToTail create one
 * PlayerRankingListItem per entry, wire each to OnSelect and reposition the list once per batch.
 * Selections are raised as onSelectItem with the row's data, and GetItemFromOrder finds a row by
 * its ranking sort order.
 */
using System.Collections.Generic;
using UnityEngine;
using Obtero.Models.Data;

public class PlayerRankingList : ListContainerBase {

	public delegate void OnSelectItemDelegate(SeasonPlayerRankingDetailData data);
	public event           OnSelectItemDelegate onSelectItem;
	
	public void InsertToHead(List<SeasonPlayerRankingDetailData> datas) {
		for (int i = 0; i < datas.Count; i++) {
			SeasonPlayerRankingDetailData data = datas [i];
			
			// Index i rises with the loop, so the batch keeps its own order ahead of the rows
			// already present.
			PlayerRankingListItem item = base.Insert <PlayerRankingListItem>(i, true);
			item.SetUp(new PlayerRankingListItem.PlayerRankingParam(this.OnSelect, data));
		}
		Reposition(true, true);
	}

	public void AddToTail(List<SeasonPlayerRankingDetailData> datas) {
		foreach (var data in datas) {
			PlayerRankingListItem item = base.CreateListItem <PlayerRankingListItem>(false);
			item.SetUp(new PlayerRankingListItem.PlayerRankingParam(this.OnSelect, data));
		}
		
		Reposition(true, true);
	}

	public ListItemBase GetItemFromOrder(int order) {
		foreach (var item in listItems) {
			if (GetSortOrderByListItem(item) == order) {
				return item;
			}
		}
		return null;
	}

	public int GetSortOrderByListItem(ListItemBase item)
	{
		if (item != null)
		{
			PlayerRankingListItem rankingListItem = item as PlayerRankingListItem;
			if (rankingListItem != null && rankingListItem.rankingData != null) 
			{
				return rankingListItem.rankingData.seasonPlayerRanking.sortOrder;
			}
		}
		// -1 marks an item with no ranking data, so GetItemFromOrder(-1) returns the first such
		// item, if there is one.
		return -1;
	}

	private void OnSelect(object val) {
		if (onSelectItem != null) {
			// A value that is not ranking data arrives as null.
			onSelectItem(val as SeasonPlayerRankingDetailData);
		}
	}
	
}
