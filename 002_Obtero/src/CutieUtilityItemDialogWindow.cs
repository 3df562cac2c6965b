/*
 * Fills the utility-item dialog when its scene starts: the item id in the scene parameter selects
 * master data for the name and description, plus the icon and the amount the user owns. Without a
 * parameter or a master record, these fields are left untouched.
 */
using Beltelio.Scene;
using Obtero.Models.Data;

public class CutieUtilityItemDialogWindow : CutieItemDialogWindowBase
{
  public override void StartScene()
  {
    base.StartScene();

    if ( _param == null )
    {
      return;
    }

    CutieUtilityItemData cutieUtilityItemData = Obtero.Common.MasterDataManager.GetCutieUtilityItemData(_param.itemId);

    if ( cutieUtilityItemData != null )
    {
      _itemIcon.SetCutieUtilityItemData(_param.itemId, 1);
      _nameLabel.text = cutieUtilityItemData.name;
      _descriptionLabel.text = cutieUtilityItemData.explanation;
      _amountNumber.SetNumber(MyUserData.Instance.GetCutieUtilityItemHavingAmount(_param.itemId));
    }
  }
}
