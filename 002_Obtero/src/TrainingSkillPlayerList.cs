/*
 * Holds the scrolling list of the user's players on the skill training screen. RefreshList sorts
 * the user's player list in place by the chosen key and direction. It then clears the list, waits
 * one frame, rebuilds one row per player with the current player marked as selected, and slides
 * the rows in. A tap on a row is passed on as the onSelectPlayer event with that row's player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Obtero.Const;
using Obtero.Models.Data;
using UnityEngine;

public class TrainingSkillPlayerList : LoopListContainer
{
	public delegate void OnSelectPlayer(PlayerLargeData player);

	public event OnSelectPlayer onSelectPlayer;

	/// <summary>
	/// Ascending by rank. A returns 1 when a is larger, so smaller ranks come first; ties go to the
	/// smaller avatarId. For example, ranks 5 and 3 sort as 3, 5. Any null operand compares as
	/// equal.
	/// </summary>
	private int SortRankA(PlayerLargeData a, PlayerLargeData b)
	{
		if (a != null && b != null)
		{
			if (a.rank > b.rank)
			{
				return 1;
			}
			if (b.rank > a.rank)
			{
				return -1;
			}
			return a.avatarId - b.avatarId;
		}
		return 0;
	}

	private int SortTotalA(PlayerLargeData a, PlayerLargeData b)
	{
		if (a != null && b != null)
		{
			if (a.GetTotalAbility() > b.GetTotalAbility())
			{
				return 1;
			}
			if (b.GetTotalAbility() > a.GetTotalAbility())
			{
				return -1;
			}
			return a.avatarId - b.avatarId;
		}
		return 0;
	}

	private int SortFieldingTypeA(PlayerLargeData a, PlayerLargeData b)
	{
		if (a != null && b != null)
		{
			if (a.positionType > b.positionType)
			{
				return 1;
			}
			if (b.positionType > a.positionType)
			{
				return -1;
			}
			return a.avatarId - b.avatarId;
		}
		return 0;
	}

	/// <summary>
	/// Descending by rank. The first two tests are reversed, so for example ranks 3 and 5 sort as
	/// 5, 3. Ties still put the smaller avatarId first, the same as in the ascending sorts.
	/// </summary>
	private int SortRankD(PlayerLargeData a, PlayerLargeData b)
	{
		if (a != null && b != null)
		{
			if (a.rank < b.rank)
			{
				return 1;
			}
			if (b.rank < a.rank)
			{
				return -1;
			}
			return a.avatarId - b.avatarId;
		}
		return 0;
	}

	private int SortTotalD(PlayerLargeData a, PlayerLargeData b)
	{
		if (a != null && b != null)
		{
			if (a.GetTotalAbility() < b.GetTotalAbility())
			{
				return 1;
			}
			if (b.GetTotalAbility() < a.GetTotalAbility())
			{
				return -1;
			}
			return a.avatarId - b.avatarId;
		}
		return 0;
	}

	private int SortFieldingTypeD(PlayerLargeData a, PlayerLargeData b)
	{
		if (a != null && b != null)
		{
			if (a.positionType < b.positionType)
			{
				return 1;
			}
			if (b.positionType < a.positionType)
			{
				return -1;
			}
			return a.avatarId - b.avatarId;
		}
		return 0;
	}

	/// <summary>
	/// A sort type not listed here leaves the list in its current order.
	/// </summary>
	private void SortList(List<PlayerLargeData> list, SortUtil.SortInfo currentSort)
	{
		switch (currentSort.type)
		{
		case SortType.Rank:
			if (currentSort.order == SortOrder.Ascending)
			{
				list.Sort(SortRankA);
			}
			else
			{
				list.Sort(SortRankD);
			}
			break;
		case SortType.Total:
			if (currentSort.order == SortOrder.Ascending)
			{
				list.Sort(SortTotalA);
			}
			else
			{
				list.Sort(SortTotalD);
			}
			break;
		case SortType.FieldingType:
			if (currentSort.order == SortOrder.Ascending)
			{
				list.Sort(SortFieldingTypeA);
			}
			else
			{
				list.Sort(SortFieldingTypeD);
			}
			break;
		}
	}

	public void RefreshList(SortUtil.SortInfo currentSort, PlayerLargeData selectedPlayer)
	{
		// Without a selected player, the list is neither sorted nor rebuilt.
		if (selectedPlayer == null)
		{
			Debug.Log("NoSelectItem");
			return;
		}
		List<PlayerLargeData> players = MyUserData.Instance.players;
		// List.Sort reorders the shared MyUserData player list itself, so this order stays after
		// the refresh.
		SortList(players, currentSort);
		StartCoroutine(CoRefreshList(players, selectedPlayer));
	}

	private IEnumerator CoRefreshList(List<PlayerLargeData> players, PlayerLargeData selectedData)
	{
		Clear();
		// The rebuild waits one frame after Clear before adding the new rows.
		yield return 0;
		ListSetUp(players, selectedData);
		StartSlide(SlideObject.SlideDirection.Left, 10, false);
	}

	private void ListSetUp(List<PlayerLargeData> players, PlayerLargeData selectedPlayer)
	{
		List<ListItemParam> list = new List<ListItemParam>();
		foreach (PlayerLargeData item in players)
		{
			// A null entry still gets a row, but it is marked disabled. A row is selected when its
			// id matches the selected player's id.
			list.Add(new TrainingSkillPlayerListItem.Param(item, item != null, selectedPlayer != null && item != null && selectedPlayer.id == item.id, OnSelectListItem));
		}
		Set<TrainingSkillPlayerListItem>(list, false);
	}

	public TrainingSkillPlayerListItem GetListItem(PlayerLargeData extension)
	{
		// Searches only the row objects currently held in items and matches them with EqualData.
		// It returns null when no row matches.
		TrainingSkillPlayerListItem trainingSkillPlayerListItem = items.Find((ListItemBase o) => (o as TrainingSkillPlayerListItem).EqualData(extension)) as TrainingSkillPlayerListItem;
		return trainingSkillPlayerListItem;
	}

	public void StopSelect(PlayerLargeData player)
	{
		// Searches the stored params of every player, not just the rows on screen. It clears only
		// the flag, which takes effect when that row is next set up from its param.
		TrainingSkillPlayerListItem.Param param = _allItemParams.Find((ListItemParam o) => o.val is PlayerLargeData && (o.val as PlayerLargeData).id == player.id) as TrainingSkillPlayerListItem.Param;
		if (param != null)
		{
			param.isSelected = false;
		}
	}

	private void OnSelectListItem(object obj)
	{
		if (this.onSelectPlayer != null)
		{
			// A row value that is not a PlayerLargeData reaches the handler as null.
			this.onSelectPlayer(obj as PlayerLargeData);
		}
	}
}
