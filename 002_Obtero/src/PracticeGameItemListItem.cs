/*
 * Renders one game item row: icon, equip status, experience counts and a max-experience badge.
 * When the row carries a multi-selection priority, it also shows a tinted background and a
 * numbered badge.
 */
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

public class PracticeGameItemListItem : ListItemBase
{
	[SerializeField]
	private ItemIcon _itemIcon;
	[SerializeField]
	private PracticeGameItemExpNumber _expNumber;
	[SerializeField]
	private EquippedItemStatusDisplay _equippedItemStatus;
	[SerializeField]
	private GameObject _expMaxIcon;
	[SerializeField]
	private PracticeGameItemListItemMultiSelection _multiSelection;
	[SerializeField]
	private UISprite _background;

	private bool _isMaxExp = false;
	
	/// <summary>
	/// Row data arrives through ListItemParam.val. multiSelectionPriority stays null unless a
	/// caller sets it, and any non-null value marks the row as selected.
	/// </summary>
	public class Param
	{
		public Param(UserGameItemLargeData data)
		{
			this.gameItemLargeData = data;
			this.multiSelectionPriority = null;
		}

		public UserGameItemLargeData gameItemLargeData { get; private set; }
		public int? multiSelectionPriority { get; set; }
	}

	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);
		SetItem((Param)listItemParam.val);
	}

	public void SetItem(Param param)
	{
		var item = param.gameItemLargeData;
		_itemIcon.isDisplayLockIcon = true;
		_itemIcon.SetGameItemData(item);
		_equippedItemStatus.Setup(item);

		var exp = item.experiencePoint;
		var maxExp = item.gameItem.maxExperiencePoint;
		_expNumber.SetExp(exp, maxExp);
		// True once exp reaches or passes the max, e.g. 1200 of 1000.
		_isMaxExp = exp >= maxExp;

		// Unselected rows get a white background and the lock icon. Selected rows hide the lock
		// icon and take the multi_selection colour.
		if (param.multiSelectionPriority == null)
		{
			_background.color = new Color(1, 1, 1);
		}
		else
		{
			_itemIcon.isDisplayLockIcon = false;
			_background.color = ColorSelector.GetColorByName("multi_selection");
		}

		_expMaxIcon.SetActive(_isMaxExp);

		_multiSelection.priority = param.multiSelectionPriority;
		_multiSelection.ChangeVisibility();
	}
}
