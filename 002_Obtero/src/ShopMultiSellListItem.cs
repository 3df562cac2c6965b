/*
 * Shows one icon in the multi-sell confirm list for either an owned item or an extension, with the
 * stored value's type picking the icon call. Owned items whose master type counts as a game item
 * are cast to UserGameItemLargeData for the game-item icon, and the others use their master id;
 * both are drawn at quantity 1.
 */
using UnityEngine;
using System;
using Obtero.Models.Data;

[RequireComponent(typeof(UIDragScrollView))]
public class ShopMultiSellListItem : ListItemBase
{
    [SerializeField]
    private ItemIcon _itemIcon;

    public void SetUp(UserItemBase userItem, Action<object> onSelect = null)
    {
        SetUp(new ListItemParam(userItem, onSelect));
    }

    public void SetUp(UserExtensionLargeData userExtension, Action<object> onSelect = null)
    {
		SetUp(new ListItemParam(userExtension, onSelect));
	}

	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);

		// A null param or value leaves the icon as it was.
		if ((this.listItemParam != null) && (this.listItemParam.val != null))
		{
            if (this.listItemParam.val is UserItemBase)
            {
                var userItem = this.listItemParam.val as UserItemBase;

                if (ItemTypeExtension.IsGameItem(userItem.masterData.type))
                {
                    // ゲーム要素を持つアイテム
                    _itemIcon.SetGameItemData((UserGameItemLargeData)userItem, 1);
                }
                else
                {
                    _itemIcon.SetItemData(userItem.masterId, 1);
                }
            }
            else if (this.listItemParam.val is UserExtensionLargeData)
            {
                var userExtension = this.listItemParam.val as UserExtensionLargeData;
                _itemIcon.SetExtensionData(userExtension);
            }
		}
    }
}
