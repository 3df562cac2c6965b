/*
 * Row type with a param class that only forwards a select callback and an optional value to
 * ListItemParam.
 */
using System;

public class ItemListItem : ListItemBase
{
	public ItemListItem()
	{
	}

	/// <summary>
	/// ItemListItemのパラメータを生成するためだけのクラス
	/// </summary>
	public class ItemListItemParam : ListItemParam
	{
		public ItemListItemParam(Action<object> onSelect, object val = null) : base(val, onSelect)
		{
		}
	}
}
