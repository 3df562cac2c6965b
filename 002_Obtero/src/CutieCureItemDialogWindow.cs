/*
 * Fills the cure item detail dialog with the icon, name, explanation and owned count of the item
 * in the scene parameter. Without a parameter or a matching master record, nothing beyond the base
 * setup is filled in.
 */
using Obtero.Models.Data;
using UnityEngine;

public class CutieCureItemDialogWindow : CutieItemDialogWindowBase
{

	public override void StartScene()
	{
		base.StartScene ();

		if (_param == null)
		{
			return;
		}

		CutieCureItemData cureItem = Obtero.Common.MasterDataManager.GetCutieCureItemData(_param.itemId);

		if (cureItem != null)
		{
			_itemIcon.SetCutieCureItemData(_param.itemId, 1);

			_nameLabel.text = cureItem.name;
			_descriptionLabel.text = cureItem.explanation;
			_amountNumber.SetNumber(MyUserData.Instance.GetCutieCureItemHavingAmount(_param.itemId));
		}
	}
}
