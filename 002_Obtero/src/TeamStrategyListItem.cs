/*
 * Draws one strategy-board row with its title and last update time, from a Param that carries the
 * board and its list index.
 */
using System;

using UnityEngine;

using Obtero.Common;
using Obtero.Models.Data;
using Beltelio.Util;

public class TeamStrategyListItem : ListItemBase
{
	/// <summary>
	/// リストアイテムパラメータ.
	/// </summary>
	public class Param : ListItemParam
	{
		public TeamStrategyBoardLargeData strategyBoard;

		public Param(int index, TeamStrategyBoardLargeData strategyBoard, System.Action<object> onSelect)
		{
			this.strategyBoard = strategyBoard;
			this.val = index;
			this.onSelect = onSelect;
		}
	}

	/// <summary>
	/// タイトル
	/// </summary>
	[SerializeField]
	UILabel _title = null;
	/// <summary>
	/// アップデート日時
	/// </summary>
	[SerializeField]
	UILabel _time = null;

	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);

		// listItemParam has to be this Param type.
		var param = listItemParam as Param;

		_title.text = param.strategyBoard.title;
		// The format gives the year, the month and day without padding, and 24-hour hours and
		// minutes with two digits each.
		_time.text = param.strategyBoard.updatedAt.ToString("yyyy/M/d HH:mm");
	}
}
