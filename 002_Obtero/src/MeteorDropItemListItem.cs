/*
 * List row for one meteor drop record. The nested Param carries the record, and SetUp writes its
 * creation date and time into number images with zero padding. It also sets the item's name
 * without the amount and its icon.
 */
using Obtero;
using Obtero.Models.Data;
using UnityEngine;

using String = System.String;

public class MeteorDropItemListItem : ListItemBase
{
	public class Param : ListItemParam
	{
		public Param(UserMeteorDropItemData itemData) : base(null, null, null)
		{
			this.itemData = itemData;
			// The wrapper stores itself as val and passes null for all three base constructor
			// arguments.
			val = this;
		}

		public UserMeteorDropItemData itemData { get; private set; }
	}

	[SerializeField] NumberImage _year;
	[SerializeField] NumberImage _month;
	[SerializeField] NumberImage _day;
	[SerializeField] NumberImage _time;
	[SerializeField] ShirinkWidthLabel _itemName;
	[SerializeField] ItemIcon _itemIcon;

	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);

		var mep = listItemParam as Param;

		// A param of another type leaves the row as it was.
		if (mep == null)
			return;

		var mdi = mep.itemData;

		// Fixed-width padding: month 3, day 5 and 9:07 show as 03, 05 and 09:07.
		_year.SetNumberFormat(String.Format("{0:0000}", mdi.createdAt.Year));
		_month.SetNumberFormat(String.Format("{0:00}", mdi.createdAt.Month));
		_day.SetNumberFormat(String.Format("{0:00}", mdi.createdAt.Day));
		_time.SetNumberFormat(String.Format("{0:00}:{1:00}", mdi.createdAt.Hour, mdi.createdAt.Minute));
		_itemName.text = mdi.GetProductNameWithOutAmount();
		_itemIcon.SetData(mdi);
		
	}
}
