/*
 * Sets up the item effect from a game item's id and ratio, or hides it when the item is null.
 */
using UnityEngine;
using Beltelio.Scene;
using static Obtero.Const;
using Obtero.Models.Data;

public class MiniGameGameItemEffect : MiniGameItemEffect
{
	public void Setup(float ratio, GameItemData itemData)
	{
		if (itemData != null)
		{
			SetUp(ratio, itemData.id, true);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
