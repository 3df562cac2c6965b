using Obtero.Models.Data;
using UnityEngine;

/// <summary>
/// The detail of a cutie growth item: its icon, name, explanation and how many the player holds.
/// </summary>
public class CutieGrowthItemDialogWindow : CutieItemDialogWindowBase
{
	public override void StartScene()
	{
		base.StartScene();

		// Without a parameter the dialog keeps only what the base class set up.
		if (_param == null)
		{
			return;
		}

		CutieGrowthItemData growthItem = Obtero.Common.MasterDataManager.GetCutieGrowthItemData(_param.itemId);

		// An unknown item id leaves the labels and amount unchanged.
		if (growthItem != null)
		{
			_itemIcon.SetCutieGrowthItemData(_param.itemId, 1);

			_nameLabel.text = growthItem.GetName();
			_descriptionLabel.text = growthItem.GetExplanation();
			_amountNumber.SetNumber(MyUserData.Instance.GetCutieGrowthItemHavingAmount(_param.itemId));
		}
	}
}
