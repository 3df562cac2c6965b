/*
 * Holds team search filters, the current sort and the loaded results, and maps the sort column and
 * order to the integer codes sent with each search request.
 */
using UnityEngine;
using System.Collections.Generic;
using Obtero.Service;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Beltelio;

public class TeamSearchData
{
	/// <summary>
	/// The constructor starts currentSort from a clone of this value; it is also passed alongside
	/// currentSort when results are sorted locally.
	/// </summary>
	public readonly SortUtil.SortInfo defaultSort = new SortUtil.SortInfo(SortType.Prefecture, SortOrder.Ascending);

	public string kana;
	public int? prefecture;
	public int? leagueId;
	public int? blockId;
	public bool? isTransferable;
	public SortUtil.SortInfo currentSort;
	public List<TeamLargeData> result;
	
	public TeamSearchData()
	{
		result = new List<TeamLargeData>();
		currentSort = defaultSort.Clone ();
	}

	public int GetSortColumnValue()
	{
		return GetSortColumnValue(currentSort.type);
	}
	
	/// <summary>
	/// Prefecture maps to 1, fielder count to 2, pitcher count to 3 and school name to 4; any other
	/// type falls back to 1.
	/// </summary>
	public static int GetSortColumnValue(SortType column)
	{
		switch(column) {
		case SortType.Prefecture:
			return 1;
		case SortType.NumberFielder:
			return 2;
		case SortType.NumberPitcher:
			return 3;
		case SortType.SchoolName:
			return 4;
		}
		return 1;
	}

	public int GetSortOrderValue()
	{
		return GetSortOrderValue(currentSort.order);
	}
	
	/// <summary>
	/// Ascending maps to 1 and descending to 2; any other value falls back to 1.
	/// </summary>
	public static int GetSortOrderValue(SortOrder order)
	{
		switch(order) {
		case SortOrder.Ascending:
			return 1;
		case SortOrder.Descending:
			return 2;
		}
		return 1;
	}
}
