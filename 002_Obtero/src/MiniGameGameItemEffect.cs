using UnityEngine;
using Beltelio.Scene;
using Obtero.Const;
using Obtero.Models.Data;
using Obtero.Scene;
using Proto;

public class MiniGameGameItemEffect : MiniGameItemEffect
{
	public void Setup(float ratio, GameItemData itemData)
	{
		if (itemData != null)
		{
			// With no item data the effect is hidden instead of being set up.
			SetUp(ratio, itemData.id, true);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
