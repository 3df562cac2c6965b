/*
 * One row of the equipment set list: it shows the set's name and a selection highlight, and
 * exposes the set it was built from.
 */
using Obtero.Models.Data;
using System;
using UnityEngine;

public class EquipmentSetListItem : ListItemBase
{
	public class Param : ListItemParam
	{
		public UserEquipmentSetEntity equipmentSet { get; private set; }

		public Param(UserEquipmentSetEntity equipmentSet, Action<object> onSelect)
			: base(equipmentSet, onSelect)
		{
			this.equipmentSet = equipmentSet;
		}
	}

	[SerializeField]
	private UILabel _nameLabel;

	[SerializeField]
	private SelectEffect _selectEffect;

	public UserEquipmentSetEntity equipmentSet
	{
		get
		{
			// Returns null when the row has no param or has a param of another type.
			if (listItemParam != null)
			{
				Param param = listItemParam as Param;
				if (param != null)
				{
					return param.equipmentSet;
				}
			}
			return null;
		}
	}

	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);
		Param param = (Param)listItemParam;
		UserEquipmentSetEntity equipmentSet = param.equipmentSet;
		_nameLabel.text = equipmentSet.name;
		// Every setup starts unselected; the dialog sets the highlight itself.
		HideSelectEffect();
	}

	public void ShowSelectEffect()
	{
		_selectEffect.Select(true);
	}

	public void HideSelectEffect()
	{
		_selectEffect.Select(false);
	}
}
