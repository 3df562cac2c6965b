/*
 * Caches interleague champion history lists by page number as responses arrive, and keeps the
 * pager from the most recently stored response.
 */
using System.Collections.Generic;

using Obtero.Models.Data;
using Obtero.Models.Data.Response;

public class ChampionHistoryData {
	private Dictionary<int, List<InterleagueChampionBlockData>> _historyPages
        = new Dictionary<int, List<InterleagueChampionBlockData>>();
	
	public PagerData historyPager{ get; private set; }

    public ChampionHistoryData(){}

    public void ClearHistory() {
        this._historyPages.Clear();
        this.historyPager = null;
    }

    /// <summary>
    /// Unlike ClearHistory, this leaves historyPager in place, so the last paging state survives
    /// while the page lists are emptied.
    /// </summary>
    public void ClearDatas() {
        this._historyPages.Clear();
    }

    /// <summary>
    /// Returns null, not an empty list, for a page that has not been stored yet.
    /// </summary>
    public List<InterleagueChampionBlockData> GetPageData(int page){
        return this._historyPages.ContainsKey(page) ? this._historyPages[page] : null;
    }

	public void StoreResponse(InterleagueChampionListResponse response){
        // A later response for the same page number replaces that page's list.
        this._historyPages[response.pager.currentPage] = response.interleagueChampionBlocks;
        this.historyPager = response.pager;
	}

    /// <summary>
    /// A page that has not been stored counts as zero rows.
    /// </summary>
    public int GetPageRows(int page) {
        var history = GetPageData(page);
        return history != null ? history.Count : 0;
    }
}
