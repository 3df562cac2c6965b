/*
 * Shows one cheer card choice: its name, description, card image and the amount the user holds.
 * Select switches the background to the select color. Setup sets it back to the normal color, so
 * only setting the button up again clears a selection.
 */
using System;
using Beltelio.Scene;
using Obtero.Models.Data;
using UnityEngine;

public class TeamShowdownCardButton : BaseScript
{
	[SerializeField]
	private UILabel _cardName;

	[SerializeField]
	private UILabel _cardDescription;

	[SerializeField]
	private CardItem _cardItem;

	[SerializeField]
	private UISprite _background;

	/// <summary>
	/// Both colors are looked up by name once per instance, when the fields are initialized.
	/// </summary>
	private readonly Color _normalColor = ColorSelector.GetColorByName("bg_practice_facility_list_item_non_select");

	private readonly Color _selectColor = ColorSelector.GetColorByName("bg_practice_facility_list_item_select");

	[NonSerialized]
	public UserItemLargeData userItemLargeData;

	[NonSerialized]
	public ItemData itemData;

	[NonSerialized]
	public int amount;

	public void Setup(UserItemLargeData userItemLargeData, ItemData itemData)
	{
		_background.color = _normalColor;
		// When itemData is null, the labels keep whatever text they had before.
		if (itemData != null)
		{
			_cardName.text = itemData.name;
			_cardDescription.text = itemData.explanation;
		}
		this.userItemLargeData = userItemLargeData;
		this.itemData = itemData;
		amount = GetCheerCardAmount(userItemLargeData);
		_cardItem.SetCard(itemData, amount);
	}

	private int GetCheerCardAmount(UserItemLargeData data)
	{
		// No user item counts as none held, giving an amount of 0.
		return (data == null) ? 0 : data.havingAmount;
	}

	public void Select()
	{
		_background.color = _selectColor;
	}

	public override void Format()
	{
		base.Format();
		itemData = null;
		userItemLargeData = null;
	}
}
