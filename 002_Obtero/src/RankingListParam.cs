/*
 * Caches ranking pages by page number, together with the page size used to map sort orders to
 * pages. GetPageData returns null for a page never stored, unlike an empty list, which marks a
 * page known to be empty. SetPageData copies rows into a new list and replaces any earlier entry.
 * The daily variant drops all pages when the selected phase changes.
 */
using System.Collections.Generic;
using Obtero;
using Obtero.Models.Data;
using Beltelio;

/// <summary>
/// ランキングのキャッシュ用クラス
/// </summary>
public class RankingListParam
{
	int _pageMaxRows = 0;
	Dictionary<int, List<RankingData>> _dictPages = new Dictionary<int, List<RankingData>>();

	public int pageMaxRows
	{
		get
		{
			return _pageMaxRows;
		}
	}

	public void SetPageMaxRows(int pageMaxRows)
	{
		this._pageMaxRows = pageMaxRows;
	}

	public void SetPageData<D>(int page, List<D> list) where D : RankingData
	{
		List<RankingData> newList = new List<RankingData>();
		foreach (var data in list)
		{
			newList.Add(data);
		}
		this._dictPages[page] = newList;
	}

	public List<RankingData> GetPageData(int page)
	{
		return this._dictPages.ContainsKey(page) ? this._dictPages[page] : null;
	}

	public int GetPageRows(int page)
	{
		var mList = GetPageData(page);
		return mList != null ? mList.Count : 0;
	}

	public void Clear()
	{
		this._dictPages.Clear();
		this._pageMaxRows = 0;
	}
}

public class DailyRankingListParam : RankingListParam
{
	int _selectedPhase;

	public int selectedPhase
	{
		get
		{
			return _selectedPhase;
		}
	}

	public void setSelectedPhase(int phase)
	{
		// Setting the same phase again keeps the cache; a different phase clears pages and the
		// page size first.
		if (_selectedPhase != phase)
		{
			Clear();
			_selectedPhase = phase;
		}
	}
}
