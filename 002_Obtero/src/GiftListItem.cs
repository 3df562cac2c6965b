using System;
using Obtero.Models.Data;
using UnityEngine;

/// <summary>
/// One gift in the gift box list: its icon, what it is and until when it can be received (not
/// shown for gifts that keep 100 days or more). A tap passes the gift on.
/// </summary>
public class GiftListItem : ListItemBase
{
	[SerializeField]
	private ItemIcon _itemIcon;

	[SerializeField]
	private UILabel _explanationLabel;

	[SerializeField]
	private UILabel _expiredAtLabel;

	public void SetUp(UserGiftDetailData gift, Action<object> onSelect)
	{
		SetUp(new ListItemParam(gift, onSelect));
	}

	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);
		var gift = listItemParam.val as UserGiftDetailData;
		if (gift == null)
		{
			return;
		}
		_itemIcon.SetData(gift);
		_explanationLabel.text = gift.explanation;
		bool isLong = gift.HasLongRemainingTime();
		_expiredAtLabel.gameObject.SetActive(!isLong);
		if (!isLong)
		{
			_expiredAtLabel.text = gift.expiredAt.ToString("yyyy/MM/dd HH:mm");
		}
	}
}
