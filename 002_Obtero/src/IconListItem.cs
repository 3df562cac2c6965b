/*
 * Row type whose param passes the optional value to the base before the select callback.
 */
using System;
using UnityEngine;

public class IconListItem : ListItemBase
{
	public class IconListItemParam : ListItemParam
	{
		public IconListItemParam(Action<object> onSelect,
			object val = null) : base(val, onSelect)
		{
		}
	}
}
