/*
 * List row showing one drop-item record. Param wraps a UserCorpsDropItemData and hands itself to
 * the base as val. SetUp casts the param back, writes the creation date and time into number
 * images, and fills in the item name, a localized line with the enemy name, and the icon.
 */
using Obtero;
using Obtero.Models.Data;
using UnityEngine;

public class CorpsDropItemListItem : ListItemBase
{
	public class Param : ListItemParam
	{
		public Param(UserCorpsDropItemData listItemData) : base(null, null,null)
		{
			this.paramData = listItemData;

			// Points the base param's val at this wrapper, so the row can recover the typed data
			// later.
			val = this;
		}

		public UserCorpsDropItemData paramData{ get; private set; }
	}

	[SerializeField]
	private NumberImage _year;

	[SerializeField]
	private NumberImage _month;
	
	[SerializeField]
	private NumberImage _day;
	
	[SerializeField]
	private NumberImage _time;
	
	[SerializeField]
	protected ShirinkWidthLabel _goodsName;
	
	[SerializeField]
	private ShirinkWidthLabel _text;

	[SerializeField]
	private ItemIcon _goodsIcon;

	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);

		// The direct cast throws if the list passes any other param type.
		var _param = (CorpsDropItemListItem.Param)listItemParam;

		var _data = _param.paramData;
		// Zero-padded fields: month 3 becomes "03", and hour 9 with minute 5 becomes "09:05".
		_year.SetNumberFormat(string.Format("{0:0000}" ,_data.createdAt.Year));
		_month.SetNumberFormat(string.Format("{0:00}" ,_data.createdAt.Month));
		_day.SetNumberFormat(string.Format("{0:00}" ,_data.createdAt.Day));
		_time.SetNumberFormat(string.Format("{0:00}:{1:00}" ,_data.createdAt.Hour,_data.createdAt.Minute));

		_goodsName.text = _data.GetProductNameWithOutAmount();
		// The localized template takes the enemy name as its {0} argument.
		_text.text = string.Format(Localization.instance.Get("corps_drop_item_list_item_label"), _data.GetEnemyName());

		_goodsIcon.SetData(_data);
	}
}
