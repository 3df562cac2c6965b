/*
 * Row type with a param class that only forwards a select callback and an optional value to
 * ListItemParam.
 */
using System;
using UnityEngine;

public class LargeListItem : ListItemBase
{
	public LargeListItem()
	{
	}

	/// <summary>
	/// LargeListItemのパラメータを生成するだけのためのクラス
	/// </summary>
	public class LargeListItemParam : ListItemParam
	{
		public LargeListItemParam(Action<object> onSelect, object val = null) : base(val, onSelect)
		{
		}
	}
}
