/*
 * Keeps a window of consecutive ranking pages in a scrolling list, while subclasses supply the
 * data source and row creation. AddRanking is the single entry point: it checks the page cache and
 * either asks the API, whose response returns via OnSuccessRanking and back into AddRanking, or
 * builds a fresh list, prepends pages or appends pages. The window is tracked by head and tail
 * page numbers, with -1/-1 meaning empty. It is capped at _numMaxPages by removing rows at the far
 * end. Drags that stop at the top or bottom, tab refreshes and rank jumps all route through
 * AddRanking. After each rebuild the list scrolls to the row whose sort order was last requested.
 */
using Beltelio;
using Obtero;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class EventRankingSceneBase : EventRaidTypeSceneBase
{
	[SerializeField]
	protected ListContainer _listContainer;
	/// <summary>
	/// Most pages kept in the list at once; InsertToHead and AddToTail trim rows beyond this count.
	/// </summary>
	[SerializeField, Range(1, 1000)]
	int _numMaxPages = 50;

	/// <summary>
	/// Head and tail start at 1, but Init calls ClearList, which sets both to -1 before any page is
	/// loaded.
	/// </summary>
	int _currentHeadPageNo = 1;
	int _currentTailPageNo = 1;
	/// <summary>
	/// Remembered across the asynchronous API call so the row can be scrolled to once its page
	/// arrives.
	/// </summary>
	int _scrollTargetSortOrder;
	protected PagerData _pager = new PagerData();
	protected RankingData _ownRankingData;

	protected abstract int GetSortOrderByListItem(ListItemBase listItem);
	protected abstract void CallAPIGetRanking(int pageNo);
	protected abstract RankingListParam GetRankingListParam();
	protected abstract void Insert(int to, RankingData data);
	protected abstract void AddListItem(RankingData data);
	protected abstract void SetListItem(List<RankingData> rankings);


	public override void Init()
	{
		// Subscribed here and removed in Format, so each Init must be matched by a Format to avoid
		// double handlers.
		_listContainer.onDragFinished += OnDragFinished;
		this.ClearList();
		base.Init();
	}

	protected virtual void ClearList()
	{
		this._currentHeadPageNo = this._currentTailPageNo = -1;
		this._pager = new PagerData();
		this._listContainer.Clear();
		this._listContainer.NoItemRootSetActive(false);
	}

	protected void OnSuccessRanking(RankingData ownRank, PagerData pager, bool needRefresh)
	{
		_ownRankingData = ownRank;
		_pager = pager;

		// When the server reports changed data, only a confirmation dialog is shown; its Yes
		// button discards everything and reloads page 1.
		if (needRefresh)
		{
			var buttonParam = new Button.ButtonParams(
				Button.CommonButtonSpriteName.Yes,
				() =>
				{
					ClearList();
					AddRanking(1, 0);
				}
			);
			DialogWindow.Open(Localization.instance.Get("ranking_confirm_refresh_title"), Localization.instance.Get("ranking_confirm_refresh_message"), buttonParam);
		}
		else
		{
			StartCoroutine(CoUpdateAfterRankingAPI());
		}
	}

	IEnumerator CoUpdateAfterRankingAPI()
	{
		// MEMO:DialogWindowがはさまる場合、CanvasのEnabledがfalseから完全に戻りきっていない場合がある（RectTransform再計算後、Enabledを戻すタイミングの問題）
		// そのためリストアイテムのポジション調整に失敗してしまうことがあるため、1フレーム待機する。
		yield return 0;
		// Continues with the page the response carried; a null pager gives -1, which AddRanking
		// treats as "no data".
		AddRanking(_pager != null ? _pager.currentPage : -1, _scrollTargetSortOrder);
	}

	public override void Format()
	{
		_listContainer.onDragFinished -= OnDragFinished;
		base.Format();
	}

	protected void JumpTo(int sortOrder)
	{
		// Page numbers are 1-based, so a result of 0 or less means the sort order was invalid.
		int page = GetRankingPageNo(sortOrder);
		if (page <= 0)
		{
			return;
		}
		// A page already inside the window only needs a scroll; otherwise the page is loaded and
		// the scroll happens after the rebuild.
		if (_currentHeadPageNo <= page && page <= _currentTailPageNo)
		{
			// ページ中にジャンプ先が発見できたら、その行へスクロールさせる。
			ScrollToSortOrder(sortOrder);
		}
		else
		{
			// アイテムの生成と、スクロールは独立動作になるため、リストアイテムをAddしただけだとスクロールはその場に止まる。
			// _scrollTargetSortOrderをリフレッシュ後に参照し、リストアイテムの再構築後にスクロールさせる必要がある。
			AddRanking(page, sortOrder);
		}
	}

	int GetOwnRankingPageNo()
	{
		return GetRankingPageNo(_ownRankingData == null ? 0 : _ownRankingData.GetSortOrder());
	}

	int GetRankingPageNo(int sortOrder)
	{
		if (sortOrder < 0)
		{
			return -1;
		}
		// Sort orders are 0-based; e.g. with 100 rows per page, 0 and 99 map to page 1 and 100
		// maps to page 2.
		return sortOrder / GetRankingListParam().pageMaxRows + 1;
	}

	void OnDragFinished(float verticalScrollValue, float horizontalScrollValue)
	{
		if (SceneManager.instance.isChanging)
		{
			// スクロール無効化後も、一部挙動が重なっており、DragFinish起点で操作が重複しないように無効化フラグを確認
			return;
		}
		if (_pager != null)
		{
			// A scroll value of 0 means the top edge; the first row's sort order becomes the
			// scroll target, so the view stays on it after earlier rows are prepended.
			if (verticalScrollValue <= 0.0f && _currentHeadPageNo > _pager.firstPage)
			{
				// 一番上で止まったら、前ページを探す。
				var firstItem = this._listContainer.GetItemAt(0, true);
				AddRanking(_currentHeadPageNo - 1, GetSortOrderByListItem(firstItem));
			}
			else if (verticalScrollValue >= 1.0f && _currentTailPageNo < _pager.lastPage)
			{
				// 一番下で止まったら、次ページを探す。
				var headItem = this._listContainer.GetCurrentScrollHeadItem();
				var headIndex = this._listContainer.items.IndexOf(headItem);
				var lastItem = this._listContainer.GetItemAt(headIndex + 1, true);
				AddRanking(_currentTailPageNo + 1, GetSortOrderByListItem(lastItem != null ? lastItem : headItem));
			}
		}
	}

	protected void AddRanking(int pageNo, int scrollTargetSortOrder)
	{
		var pageData = GetRankingListParam().GetPageData(pageNo);
		// Stored before any branch so an API round trip still knows where to scroll.
		_scrollTargetSortOrder = scrollTargetSortOrder;

		// A cached but empty page means the edge of the ranking; the empty-list marker shows only
		// when nothing is listed yet.
		if (pageNo < 0 || (pageData != null && pageData.Count == 0))
		{
			// 上下にランキングデータが無い状態。
			if (_listContainer.items == null || _listContainer.items.Count == 0)
			{
				_listContainer.NoItemRootSetActive(true);
			}
			Debug.Log("no data. page no = " + pageNo);
		}
		else if (pageData == null)
		{
			// 指定されたページが取得できていない。ランキングAPIを送る。
			CallAPIGetRanking(pageNo);
		}
		else if (_currentHeadPageNo == -1 && _currentTailPageNo == -1)
		{
			// ランキングデータの置き場が未作成。(リストの初期化直後) 新規一覧を用意する。
			RefreshList(pageNo, pageNo, pageData);
		}
		else if (pageNo < _currentHeadPageNo)
		{
			// 手前のリストデータが引っかかった場合は、ページを遡る。
			InsertToHead(pageNo, pageData);
		}
		else if (_currentHeadPageNo < pageNo)
		{
			// 後ろのリストデータが引っかかった場合は、ページを先送りする。
			AddToTail(pageNo, pageData);
		}
		else
		{
			// 基本的にあり得ざる結果だが、ランキングデータの置き場が意図せず生成されていた場合はここに到達する。
			ScrollToSortOrder(_scrollTargetSortOrder);
		}
	}

	// 先頭に遡る
	private void InsertToHead(int pageNo, List<RankingData> rankings)
	{
		// Ignores pages at or below the current head; this path only extends the window upward.
		if (_currentHeadPageNo <= pageNo)
		{
			return;
		}
		List<RankingData> mData = new List<RankingData>();
		mData.AddRange(rankings);
		// Window size after prepending; e.g. with a cap of 50 and a window of 3 to 52, prepending
		// 2 gives 51, so the new tail becomes 51 and page 52's rows are removed.
		int currentPageNum = _currentTailPageNo - pageNo + 1;
		int numExcess = -1;
		if (currentPageNum <= _numMaxPages)
		{
			numExcess = _currentTailPageNo;
		}
		else
		{
			numExcess = pageNo + _numMaxPages - 1;
		}
		// Collects cached pages between the requested page and the current head, e.g. 3 and 4 when
		// jumping to 2 with head 5, so the window stays contiguous.
		for (int i = pageNo + 1; i <= numExcess && i < _currentHeadPageNo; i++)
		{
			var data = GetRankingListParam().GetPageData(i);
			if (data == null)
			{
				//連続ページに空きがあった場合は飛んだ先のページを表示
				RefreshList(pageNo, pageNo, rankings, false);
				return;
			}
			mData.AddRange(data);
		}
		if (numExcess < _currentTailPageNo)
		{
			var excessRows = 0;
			for (int i = numExcess + 1; i <= _currentTailPageNo; i++)
			{
				excessRows += GetRankingListParam().GetPageRows(i);
			}
			//削除
			this._listContainer.RemoveRange(this._listContainer.CountWithoutSpacer - excessRows, excessRows, true, true, true);
		}
		// Inserting at rising indexes places the collected rows above the existing ones in
		// ascending order.
		for (int i = 0; i < mData.Count; i++)
		{
			var data = mData[i];
			Insert(i, data);
		}
		_currentHeadPageNo = pageNo;
		_currentTailPageNo = numExcess;
		this._listContainer.Reposition(false, true);
		ScrollToSortOrder(_scrollTargetSortOrder);
	}

	protected void Insert<I, P>(int to, P param) where I : ListItemBase where P : ListItemParam
	{
		this._listContainer.Insert<I>(to, true, false, param);
	}

	// 後部に送る
	private void AddToTail(int pageNo, List<RankingData> rankings)
	{
		// Ignores pages at or below the current tail; this path only extends the window downward.
		if (pageNo <= _currentTailPageNo)
		{
			return;
		}
		List<RankingData> mData = new List<RankingData>();
		mData.AddRange(rankings);
		// Mirror of InsertToHead; e.g. cap 50 with window 1 to 50, appending 51 gives 51 pages, so
		// the new head is 2 and page 1's rows are removed from the top.
		int currentPageNum = pageNo - _currentHeadPageNo + 1;
		int numExcess = -1;
		if (currentPageNum <= _numMaxPages)
		{
			numExcess = _currentHeadPageNo;
		}
		else
		{
			numExcess = pageNo - _numMaxPages + 1;
		}
		for (int i = pageNo - 1; i >= numExcess && i > _currentTailPageNo; i--)
		{
			var data = GetRankingListParam().GetPageData(i);
			if (data == null)
			{
				//連続ページに空きがあった場合は飛んだ先のページを表示
				RefreshList(pageNo, pageNo, rankings, false);
				return;
			}
			// Gap pages are visited from high to low, so inserting each at the front keeps mData
			// ascending.
			mData.InsertRange(0, data);
		}
		if (_currentHeadPageNo < numExcess)
		{
			var excessRows = 0;
			for (int i = _currentHeadPageNo; i < numExcess; i++)
			{
				excessRows += GetRankingListParam().GetPageRows(i);
			}
			//削除
			this._listContainer.RemoveRange(0, excessRows, true, true, true);
		}
		for (int i = 0; i < mData.Count; i++)
		{
			var data = mData[i];
			AddListItem(data);
		}
		_currentHeadPageNo = numExcess;
		_currentTailPageNo = pageNo;
		this._listContainer.Reposition(false, true);
		ScrollToSortOrder(_scrollTargetSortOrder);
	}

	protected void AddListItem<I, P>(P param) where I : ListItemBase where P : ListItemParam
	{
		this._listContainer.Add<I>(param, false);
	}

	// 切り替え
	private void RefreshList(int head, int tail, List<RankingData> rankings, bool slide = true)
	{
		// Resets the window to the given pages and replaces all rows; the slide path starts the
		// animation and does not scroll to the target.
		_currentHeadPageNo = head;
		_currentTailPageNo = tail;
		SetListItem(rankings);
		if (slide)
		{
			StartSlide();
		}
		else
		{
			this._listContainer.Reposition(false, true);
			ScrollToSortOrder(_scrollTargetSortOrder);
		}
	}

	protected void SetListItem<I, P>(List<P> list) where I : ListItemBase where P : ListItemParam
	{
		this._listContainer.Set<I, P>(list, false);
	}

	protected virtual void StartSlide()
	{
		this._listContainer.Reposition(true, true);
		this._listContainer.StartSlide(10);
	}

	void ScrollToSortOrder(int sortOrder)
	{
		var item = GetItemFromOrder(sortOrder);
		_listContainer.ScrollToItem(item);
	}

	ListItemBase GetItemFromOrder(int order)
	{
		// Negative orders match no row; otherwise the list is searched linearly for the first row
		// with that order, and null is returned if none matches.
		if (order < 0)
		{
			return null;
		}
		foreach (var mListItem in _listContainer.items)
		{
			if (GetSortOrderByListItem(mListItem) == order)
			{
				return mListItem;
			}
		}
		return null;
	}

	protected IEnumerator Refresh()
	{
		ClearList();
		yield return new WaitForEndOfFrame();
		AddRanking(1, 0);
	}

	protected List<int> GetRankingAwardRanks(int termNumber)
	{
		return GetRankingAwardRanks(termNumber, _raidType);
	}

	protected List<int> GetRankingAwardRanks(int termNumber, Obtero.Const.EventRaidType raidType)
	{
		// Award ranks for the current event, filtered to the raid type and term, sorted ascending
		// and deduplicated, always starting with rank 1; e.g. ranks 10, 1, 100, 10 give [1, 10,
		// 100].
		var list = MasterDataManager.GetEventRankingAwardSections(_eventId, raidType);
		var tmpList = list.FindAll(m => (m.raidType == raidType && m.termNumber == termNumber));

		tmpList.Sort((a, b) =>
		{
			if (a.rank > b.rank) return 1;
			if (b.rank > a.rank) return -1;
			return 0;
		});

		var ret = new List<int>();
		ret.Add(1);

		foreach (var item in tmpList)
		{
			if (ret.Contains(item.rank)) continue;

			ret.Add(item.rank);
			Debug.Log("rank:" + item.rank);
		}

		return ret;
	}
}
