/*
 * Displays one collection item as a cell with its icon, owned amount, wishlist marker and
 * untradable label. Setup greys out the icon with a named color unless the item was ever obtained
 * or the first tutorial is running. It also keeps the user item so that RefreshItemHavingAmount
 * can re-read the count later. A tap reports the index given to Setup.
 */
using DG.Tweening;
using Beltelio.Logic;
using Beltelio.Scene;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

// The cell prefab carried a BoxCollider that receives the taps.
[RequireComponent(typeof(BoxCollider))]
public class CollectionItemCell : BaseScript
{
	public delegate void OnClickItem(int index);

	[SerializeField]
	private ItemIcon _itemIcon;

	[SerializeField]
	private NumberImage _amountLabel;

	[SerializeField]
	private GameObject _requestingIcon;

	[SerializeField]
	private GameObject _untradableLabel;

	private int _index;

	private OnClickItem _onClickItem;

	private UserItemLargeData _userItem;

	/// <summary>
	/// Changing it only affects later Setup calls.
	/// </summary>
	private string _iconDisableColorName = "icon_disable_collection";

	/// <summary>A cell for each of a collection's three items under the table, where the prefab held none.</summary>
	public static void Fill(System.Collections.Generic.List<CollectionItemCell> cells, UITable table)
	{
		// Adds cells until there are three, named by position; a list that already holds three or
		// more gets none.
		for (int i = cells.Count; i < 3; i++)
		{
			GameObject cell = NGUITools.AddChild(table.gameObject, Resources.Load<GameObject>("CollectionItemCell"));
			cell.name = "_itemCell" + i;
			cells.Add(cell.GetComponent<CollectionItemCell>());
		}
	}

	public void SetIconDisableColorName(string colorName)
	{
		_iconDisableColorName = colorName;
	}

	public void Setup(CollectionItemData item, int index = -1, OnClickItem onClick = null)
	{
		_index = index;
		_onClickItem = onClick;
		_itemIcon.SetItemData(item.itemId, 1);
		// The user item is looked up once here, so a refresh shows 0 if the player had none at
		// setup.
		_userItem = MyUserData.Instance.GetUserItemByItemId(item.itemId);
		Color iconDisableColorName = ColorSelector.GetColorByName(_iconDisableColorName);
		if (MyUserData.Instance.IsInFirstTutorial())
		{
			iconDisableColorName = Color.white;
		}
		else
		{
			bool isGot = MyUserData.Instance.IsGotItem(item.itemId);
			iconDisableColorName = ((!isGot) ? iconDisableColorName : Color.white);
		}
		_itemIcon.iconColor = iconDisableColorName;
		RefreshItemHavingAmount();
		CollectionState state = CollectionServiceGenerated.New().GetState();
		ActiveRequestingIcon(state.IsWishlist(item.itemId));
		_untradableLabel.SetActive(item.isUntradable);
	}

	public void RefreshItemHavingAmount()
	{
		int amount = 0;
		if (_userItem != null)
		{
			amount = _userItem.havingAmount;
		}
		_amountLabel.SetNumber(amount);
	}

	public void ActiveRequestingIcon(bool isActive)
	{
		_requestingIcon.SetActive(isActive);
	}

	private void OnClick()
	{
		// Cells set up without a callback ignore taps.
		if (_onClickItem != null)
		{
			_onClickItem(_index);
		}
	}
}
