/*
 * Sets the bad-condition caption for the user's current growth item. The sprite name is the fixed
 * prefix plus the item's ability type in snake case. The caption is hidden when the progress data
 * has no growth item.
 */
using Obtero;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using UnityEngine;

public class CutieConditionBalloon : PopObject
{
	[SerializeField]
	private UISprite _caption = null;

	public void SetUp()
	{
		UserCutieGrowthItemProgressData data = MyUserData.Instance.userCutieGrowthItemProgress;

		if (data != null && data.cutieGrowthItemId != null)
		{

			CutieGrowthItemData growthItem = MasterDataManager.GetCutieGrowthItemData((int)data.cutieGrowthItemId);

			_caption.gameObject.SetActive(true);
			_caption.spriteName = "cutie_bad_condition_caption_" + growthItem.GetAbilityType().ToSnakeString();
			_caption.MakePixelPerfect ();
		}
		else
		{
			_caption.gameObject.SetActive (false);
		}
	}


}
