/*
 * Builds CollectionListItem rows from their params whatever T is given, and Refresh updates the
 * existing rows in place when the counts match; otherwise it logs and rebuilds everything.
 */
using System.Collections.Generic;
using DG.Tweening;
using Beltelio.Logic;
using Beltelio.Scene;
using Obtero.Models.Data;
using UnityEngine;

public class CollectionListContainer : ListContainer
{
	public override void Set<T>(List<ListItemParam> listItemParams, bool reposition)
	{
		Clear();
		for (int i = 0; i < listItemParams.Count; i++)
		{
			// Each param is cast through object, so any other param type fails here.
			CollectionListItem.Param param = (CollectionListItem.Param)(object)listItemParams[i];
			Add<CollectionListItem>(param, false);
		}
		if (reposition)
		{
			Reposition();
		}
	}

	public void Refresh(List<ListItemParam> listItemParams)
	{
		if (items.Count != listItemParams.Count)
		{
			Debug.LogError("Can't refresh collection");
			// Rebuilds and repositions on a count mismatch.
			Set<CollectionListItem>(listItemParams, true);
			return;
		}
		for (int i = 0; i < listItemParams.Count; i++)
		{
			items[i].SetUp(listItemParams[i]);
		}
	}
}
