/*
 * Shows a paged history list for one league, either Koshien entry teams or Interleague champion
 * blocks. The game state's historyType picks which kind is shown. Pages come from the Koshien or
 * Interleague service state. There, GetPageData returns null for a page not yet fetched and an
 * empty list for a page with no rows. AddHistory requests missing pages, and after the success
 * callback waits a frame it calls itself again. The list holds one run of pages from
 * _currentHeadPageNo to _currentTailPageNo, grown at either end by drags and trimmed to
 * _numMaxPages pages.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;
using Obtero;
using Obtero.Models.Data;
using Obtero.Common;
using Obtero.Service;
using Obtero.Models.State;

public class KoshienHistoryScene : SceneRoot
{
	/// <summary>
	/// None means no type has been picked yet: InitAsync turns it into Koshien, and when the league
	/// dialog returns None the current type is kept. The lowercased names of the other two values
	/// build localization keys.
	/// </summary>
	public enum HistoryType
	{
		None,
		Koshien,
		Interleague
	}

	[SerializeField] FilterableListContainer _listContainer = null;
	[SerializeField] UILabel _leagueName = null;
	[SerializeField] UILabel _noItem = null;
	[SerializeField] UISprite _btnSprite = null;

	/// <summary>
	/// Upper bound on how many pages stay in the list at once; adding a page beyond it drops pages
	/// from the far end.
	/// </summary>
	[SerializeField, Range(1, 1000)] int _numMaxPages = 50;

	/// <summary>
	/// Page range now in the list. Both are -1 while it is empty: ClearList sets that, and
	/// AddHistory rebuilds from scratch when it sees it.
	/// </summary>
	int _currentHeadPageNo = 1;
	int _currentTailPageNo = 1;
	/// <summary>
	/// Saved by AddHistory before a fetch, so the coroutine that runs after the reply can pass the
	/// same scroll choice back in.
	/// </summary>
	bool _keepScrollPositionOnUpdate = false;
	int _scrollTargetIndex = 0;

	/// <summary>
	/// Season and league being viewed; every page request and every row takes its league id from
	/// here.
	/// </summary>
	KoshienData _historyData;

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
		// The scene file gave the list its row prefab and wired the league change and its back button.
		_listContainer.SetListItemPrefab(Resources.Load<KoshienHistoryListItem>("KoshienHistoryListItem"));
		WireTaps("OnTapChangeLeague", "OnTapBack");
		// as the prefab did: the no-item label sat under the list's no-item root, shown only with it
		_noItem.transform.parent = _listContainer.NoItemRoot.transform;
	}

	/// <summary>
	/// An int is a season id, shown for the user's own league at section 0, and a string is handed
	/// to InitWithString. Any other param leaves _historyData as it was; when that is null,
	/// InitAsync copies it from the game state.
	/// </summary>
	public override void InitWithParam(object sceneParam)
	{
		if (sceneParam is int)
		{
			int seasonId = (int)sceneParam;

			_historyData = new KoshienData();

			_historyData.seasonId = seasonId;
			_historyData.leagueId = MyUserData.Instance.league.id;
			_historyData.section = 0;
		}
		else if (sceneParam is string)
		{
			string id = (string)sceneParam;

			_historyData = new KoshienData();
			_historyData.InitWithString(id);
		}

		base.InitWithParam(sceneParam);
	}

	public override void InitAsync(Action onComplete)
	{
		var gameState = GameServiceGenerated.New().GetState();
		var interLeagueState = InterleagueServiceGenerated.New().GetState();

		if (gameState.historyType == HistoryType.None)
		{
			gameState.historyType = HistoryType.Koshien;
			ChangeHeader(false);
		}
		
		var koshienData = gameState.koshienHistoryData;
		var championData = interLeagueState.championHistoryData;
		
		// Copies the stored data when no param set it, then writes the chosen season, league and
		// lists back into the state, so the state follows what this scene shows.
		if (_historyData == null)
		{
			_historyData = new KoshienData(koshienData);
		}

		koshienData.seasonId = _historyData.seasonId;
		koshienData.leagueId = _historyData.leagueId;
		koshienData.season = _historyData.season;
		koshienData.koshienGames = _historyData.koshienGames;
		koshienData.koshienEntryTeams = _historyData.koshienEntryTeams;

		// Both page caches are emptied so every page is fetched again for the current league.
		koshienData.ClearDatas();
		championData.ClearDatas();

		// Subscribed here and removed in Format; the two must stay paired, or a repeated init
		// would run OnDragFinished more than once per drag.
		_listContainer.onDragFinished += OnDragFinished;

		LeagueMinimumData leagueData = MasterDataManager.GetLeagueData(_historyData.leagueId);
		_leagueName.text = leagueData.name;

		// Hides the no-item label and sets its text, then marks the list empty so StartScene's
		// page-1 load builds it fresh.
		UpdateNoItem(false);
		ClearList();
		_btnSprite.spriteName = "btn_change_result";
		_btnSprite.MakePixelPerfect();

		base.InitAsync(onComplete);
	}

	public override void StartScene()
	{
		base.StartScene();
		AddHistory(1, true, 0);
	}

	private void UpdateNoItem()
	{
		UpdateNoItem(_noItem.gameObject.activeSelf);
	}

	private void UpdateNoItem(bool isActive)
	{
		_noItem.gameObject.SetActive(isActive);

		var gameState = GameServiceGenerated.New().GetState();
		// The key comes from the lowercased type name, e.g. Interleague gives
		// history_no_item_label_text_interleague.
		_noItem.text = Localization.instance.Get("history_no_item_label_text_" + gameState.historyType.ToString().ToLower());
	}

	private void ClearList()
	{
		_currentHeadPageNo = _currentTailPageNo = -1;
		_listContainer.Clear();
	}

	void OnFailure(Metadata metadata)
	{
		// Unity's overloaded equality reports a destroyed component as null.
		if (this == null)
		{
			// コールバック時にシーンが変更している場合は何もしない
			return;
		}

		Singleton<SystemMessageManager>.Instance.HandleError(metadata);
	}

	public override void Format()
	{
		_listContainer.onDragFinished -= OnDragFinished;

		base.Format();
	}

	public override void OnAndroidBackButton()
	{
		base.OnAndroidBackButton();
		OnTapBack();
	}

	#region スクロールページ追加処理
	private delegate System.Collections.IEnumerator coroutine();

	#region 甲子園
	private void OnSuccessKoshien(List<KoshienEntryTeamHistoryData> rankings, PagerData pager)
	{
		if (this == null)
		{
			// コールバック時にシーンが変更している場合は何もしない
			return;
		}

		SetupFooter();
		
		// The page is read back from the service state in the coroutine, not taken from the
		// callback arguments.
		StartCoroutine( CoUpdateAfterKoshienAPI() );
	}

	System.Collections.IEnumerator CoUpdateAfterKoshienAPI()
	{
		// Waits one frame, then passes the page the pager reports as current to AddHistory, with
		// the scroll choice saved before the request; AddHistory uses the cached page or requests
		// it again if it is still missing.
		yield return 0;

		var state       = KoshienServiceGenerated.New().GetState();
		var historyData = state.koshienHistoryData;
		var pager       = historyData.historyPager;

		AddHistory( pager.currentPage, _keepScrollPositionOnUpdate, _scrollTargetIndex );

		// Turned on after every fetch, but it only appears while the list's no-item root is
		// active, because Awake made it a child of that root.
		UpdateNoItem(true);
	}

	/// <summary>
	/// Shows one page from the cache that historyType picks. A null page is requested with this
	/// scene's league, and an empty page is only logged. A loaded page rebuilds the list when the
	/// list is empty, goes through InsertToHead when it is below the head, and through AddToTail
	/// when it is above the head. AddToTail in turn ignores pages up to the tail.
	/// </summary>
	private void AddHistory(int pageNo, bool keepScrollPosition, int scrollTargetIndex)
	{
		var gameState = GameServiceGenerated.New().GetState();
		
		if (gameState.historyType == HistoryType.Koshien)
		{
			var historyData = KoshienServiceGenerated.New().GetState().koshienHistoryData;
			var records = historyData.GetPageData(pageNo);

			_keepScrollPositionOnUpdate = keepScrollPosition;
			_scrollTargetIndex          = scrollTargetIndex;

			if (records == null)
			{
				KoshienServiceGenerated.New().KoshienList(pageNo, _historyData.leagueId, OnSuccessKoshien, OnFailure);
			}
			else if (records.Count == 0)
			{
				Debug.Log("no data. page no = " + pageNo);
			}
			else
			{
				// まだ表示されていないので全消去して表示（全部入れる）
				if (_currentHeadPageNo == -1 && _currentTailPageNo == -1)
				{
					RefreshList(pageNo, pageNo, records);
				}
				// 上に追加
				else if (pageNo < _currentHeadPageNo)
				{
					InsertToHead(pageNo, records);
				}
				// 下に追加
				else if (_currentHeadPageNo < pageNo)
				{
					AddToTail(pageNo, records);
				}
				// すでに表示されているため何もしない
				else
				{
				}

				// With keepScrollPosition false, the view jumps to row _scrollTargetIndex after
				// the page is placed; otherwise the inserting methods restore their anchor row.
				if (!_keepScrollPositionOnUpdate)
				{
					ScrollToIndex(_scrollTargetIndex);
				}
			}
		}
		else
		{
			var historyData   = InterleagueServiceGenerated.New().GetState().championHistoryData;
			var championBlocks = historyData.GetPageData(pageNo);

			_keepScrollPositionOnUpdate = keepScrollPosition;
			_scrollTargetIndex          = scrollTargetIndex;

			if (championBlocks == null)
			{
				InterleagueServiceGenerated.New().ChampionList(pageNo, _historyData.leagueId, OnSuccessInterleague, OnFailure);
			}
			else if (championBlocks.Count == 0)
			{
				Debug.Log("no data. page no = " + pageNo);
			}
			else
			{
				// まだ表示されていないので全消去して表示（全部入れる）
				if (_currentHeadPageNo == -1 && _currentTailPageNo == -1)
				{
					RefreshList(pageNo, pageNo, championBlocks);
				}
				// 上に追加
				else if (pageNo < _currentHeadPageNo)
				{
					InsertToHead(pageNo, championBlocks);
				}
				// 下に追加
				else if (_currentHeadPageNo < pageNo)
				{
					AddToTail(pageNo, championBlocks);
				}
				// すでに表示されているため何もしない
				else
				{
				}

				if (!_keepScrollPositionOnUpdate)
				{
					ScrollToIndex(_scrollTargetIndex);
				}
			}
		}
	}

	/// <summary>
	/// Prepends page pageNo and any cached pages between it and the head, then trims from the tail
	/// so that at most _numMaxPages pages remain. Example with head 3, tail 5 and a limit of 3:
	/// pageNo 2 gives numPages 4 and edge 4, no gap pages, page 5's rows are removed from the end,
	/// and the range becomes 2 to 4.
	/// </summary>
	private void InsertToHead(int pageNo, List<KoshienEntryTeamHistoryData> rankings)
	{
		// 上に追加
		if (_currentHeadPageNo <= pageNo)
		{
			return;
		}

		List<KoshienEntryTeamHistoryData> sumData = new List<KoshienEntryTeamHistoryData>();
		sumData.AddRange(rankings);

		// 全ページ数
		int numPages = _currentTailPageNo - pageNo + 1;

		// 追加するインデックスまでのページの終端
		int edge     = -1;

		// 件数が少なければ埋めるだけ
		if (numPages <= _numMaxPages)
		{
			edge = _currentTailPageNo;
		}
		// 多ければとるだけ
		else
		{
			edge = pageNo + _numMaxPages - 1;
		}

		// Captured before any change, so the same row can be scrolled back to once rows are added
		// above it.
		ListItemBase anchorItem = (_keepScrollPositionOnUpdate) ? _listContainer.GetCurrentScrollHeadItem() : null;

		// 先頭側のデータが飛んでいるかもしれないのでループ
		for (int i = pageNo + 1; i <= edge && i < _currentHeadPageNo; ++i)
		{
			var historyData        = KoshienServiceGenerated.New().GetState().koshienHistoryData;
			var additionalRankings = historyData.GetPageData(i);

			// もし欠落データに突き当たったらそこからやり直す
			if (additionalRankings == null)
			{
				RefreshList(pageNo, pageNo, rankings);
				return;
			}

			sumData.AddRange(additionalRankings);
		}

		// 現在の末尾+1から追加により消えるページの終端までのページのデータの数
		if (edge < _currentTailPageNo)
		{
			// Sums the cached row counts of every dropped page, then removes that many rows from
			// the end, not counting spacer items.
			int tailSize = 0;

			for (int i = edge + 1; i <= _currentTailPageNo; ++i)
			{
				var historyData = KoshienServiceGenerated.New().GetState().koshienHistoryData;
				tailSize += historyData.GetPageRows(i);
			}

			_listContainer.RemoveRange(_listContainer.CountWithoutSpacer - tailSize, tailSize, true);
		}

		for (int i = 0; i < sumData.Count; ++i)
		{
			var data = sumData[i];

			_listContainer.Insert<KoshienHistoryListItem>(i, true, false, new KoshienHistoryListItem.Param(data, _historyData.leagueId, null));
		}

		// データ更新
		_currentHeadPageNo = pageNo;
		// The range now runs from pageNo to edge, which spans at most _numMaxPages pages.
		_currentTailPageNo = edge;

		// 再配置
		_listContainer.Reposition();

		if (_keepScrollPositionOnUpdate)
		{
			_listContainer.ScrollToItem(anchorItem);
		}
	}
	
	/// <summary>
	/// Mirror of InsertToHead for the bottom: appends page pageNo plus cached gap pages after the
	/// tail, then drops pages from the head. Example with head 1, tail 3 and a limit of 3: pageNo 4
	/// gives numPages 4 and edge 2, so page 1's rows are removed from the front and the range
	/// becomes 2 to 4.
	/// </summary>
	private void AddToTail(int pageNo, List<KoshienEntryTeamHistoryData> rankings)
	{
		// 下に追加
		if (pageNo <= _currentTailPageNo)
		{
			return;
		}

		List<KoshienEntryTeamHistoryData> sumData = new List<KoshienEntryTeamHistoryData>();

		sumData.AddRange(rankings);

		// 全ページ数
		int numPages = pageNo - _currentHeadPageNo + 1;

		// 追加するインデックスまでのページの終端
		int edge     = -1;

		// 件数が少なければ埋めるだけ
		if (numPages <= _numMaxPages)
		{
			edge = _currentHeadPageNo;
		}
		// 多ければとるだけ
		else
		{
			edge = pageNo - _numMaxPages + 1;
		}

		ListItemBase anchorItem = (_keepScrollPositionOnUpdate) ? _listContainer.GetCurrentScrollHeadItem() : null;

		// 末尾側のデータが飛んでいるかもしれないのでループ
		for (int i = pageNo - 1; i >= edge && i > _currentTailPageNo; --i)
		{
			var historyData        = KoshienServiceGenerated.New().GetState().koshienHistoryData;
			var additionalRankings = historyData.GetPageData(i);
			
			// もし欠落データに突き当たったらそこからやり直す
			if (additionalRankings == null)
			{
				RefreshList(pageNo, pageNo, rankings);
				return;
			}

			sumData.InsertRange(0, additionalRankings);
		}

		// 現在の先頭から追加により消えるページの終端までのページのデータの数
		if (_currentHeadPageNo < edge)
		{
			// Sums the rows of pages head through edge-1 and removes that many rows from the top.
			int headSize = 0;
			
			for (int i = _currentHeadPageNo; i < edge; ++i) 
			{
				var historyData = KoshienServiceGenerated.New().GetState().koshienHistoryData;
				headSize += historyData.GetPageRows(i);
			}

			_listContainer.RemoveRange(0, headSize, true);
		}
		
		for (int i = 0; i < sumData.Count; ++i)
		{
			var data = sumData[i];
			
			_listContainer.Add<KoshienHistoryListItem>(new KoshienHistoryListItem.Param(data, _historyData.leagueId, null), false);
		}

		// データ更新
		_currentHeadPageNo = edge;
		_currentTailPageNo = pageNo;

		// 再配置
		_listContainer.Reposition();

		if (_keepScrollPositionOnUpdate)
		{
			_listContainer.ScrollToItem(anchorItem);
		}
	}
	
	/// <summary>
	/// Rebuilds the list from one page's rows. Head and tail are set after ClearList because it
	/// resets them to -1.
	/// </summary>
	private void RefreshList(int head, int tail, List<KoshienEntryTeamHistoryData> rankings)
	{
		ClearList();
		
		_currentHeadPageNo = head;
		_currentTailPageNo = tail;
		
		for (int i = 0; i < rankings.Count; ++i)
		{
			var data = rankings[i];

			_listContainer.Add<KoshienHistoryListItem>(new KoshienHistoryListItem.Param(data, _historyData.leagueId, null), false);
		}
		
		_listContainer.Reposition();
		
		_listContainer.StartSlide(SlideObject.SlideDirection.Left, 10, false);
	}
	#endregion

	#region インターリーグネタ
	private void OnSuccessInterleague(List<InterleagueChampionBlockData> rankings, PagerData pager)
	{
		if (this == null)
		{
			// コールバック時にシーンが変更している場合は何もしない
			return;
		}

		// Same flow as the Koshien callback, but the page is read back from the Interleague
		// service state.
		SetupFooter();
		StartCoroutine( CoUpdateAfterInterleagueAPI() );
	}

	
	System.Collections.IEnumerator CoUpdateAfterInterleagueAPI()
	{
		yield return 0;

		var state       = InterleagueServiceGenerated.New().GetState();
		var historyData = state.championHistoryData;
		var pager       = historyData.historyPager;

		AddHistory( pager.currentPage, _keepScrollPositionOnUpdate, _scrollTargetIndex );
		
		UpdateNoItem(true);
	}
	
	/// <summary>
	/// Same steps as the Koshien InsertToHead on the Interleague cache; the rows still use
	/// KoshienHistoryListItem.
	/// </summary>
	private void InsertToHead(int pageNo, List<InterleagueChampionBlockData> rankings)
	{
		// 上に追加
		if (_currentHeadPageNo <= pageNo)
		{
			return;
		}
		
		List<InterleagueChampionBlockData> sumData = new List<InterleagueChampionBlockData>();
		sumData.AddRange(rankings);
		
		// 全ページ数
		int numPages = _currentTailPageNo - pageNo + 1;
		
		// 追加するインデックスまでのページの終端
		int edge     = -1;
		
		// 件数が少なければ埋めるだけ
		if (numPages <= _numMaxPages)
		{
			edge = _currentTailPageNo;
		}
		// 多ければとるだけ
		else
		{
			edge = pageNo + _numMaxPages - 1;
		}
		
		ListItemBase anchorItem = (_keepScrollPositionOnUpdate) ? _listContainer.GetCurrentScrollHeadItem() : null;
		
		// 先頭側のデータが飛んでいるかもしれないのでループ
		for (int i = pageNo + 1; i <= edge && i < _currentHeadPageNo; ++i)
		{
			var historyData        = InterleagueServiceGenerated.New().GetState().championHistoryData;
			var additionalRankings = historyData.GetPageData(i);
			
			// もし欠落データに突き当たったらそこからやり直す
			if (additionalRankings == null)
			{
				RefreshList(pageNo, pageNo, rankings);
				return;
			}
			
			sumData.AddRange(additionalRankings);
		}
		
		// 現在の末尾+1から追加により消えるページの終端までのページのデータの数
		if (edge < _currentTailPageNo)
		{
			int tailSize = 0;
			
			for (int i = edge + 1; i <= _currentTailPageNo; ++i)
			{
				var historyData = InterleagueServiceGenerated.New().GetState().championHistoryData;
				tailSize += historyData.GetPageRows(i);
			}
			
			_listContainer.RemoveRange(_listContainer.CountWithoutSpacer - tailSize, tailSize, true);
		}
		
		for (int i = 0; i < sumData.Count; ++i)
		{
			var data = sumData[i];
			
			_listContainer.Insert<KoshienHistoryListItem>(i, true, false, new KoshienHistoryListItem.Param(data, _historyData.leagueId, null));
		}
		
		// データ更新
		_currentHeadPageNo = pageNo;
		_currentTailPageNo = edge;
		
		// 再配置
		_listContainer.Reposition();
		
		if (_keepScrollPositionOnUpdate)
		{
			_listContainer.ScrollToItem(anchorItem);
		}
	}
	
	/// <summary>
	/// Same steps as the Koshien AddToTail, reading gap pages and row counts from the Interleague
	/// cache.
	/// </summary>
	private void AddToTail(int pageNo, List<InterleagueChampionBlockData> rankings)
	{
		// 下に追加
		if (pageNo <= _currentTailPageNo)
		{
			return;
		}
		
		List<InterleagueChampionBlockData> sumData = new List<InterleagueChampionBlockData>();
		
		sumData.AddRange(rankings);
		
		// 全ページ数
		int numPages = pageNo - _currentHeadPageNo + 1;
		
		// 追加するインデックスまでのページの終端
		int edge     = -1;
		
		// 件数が少なければ埋めるだけ
		if (numPages <= _numMaxPages)
		{
			edge = _currentHeadPageNo;
		}
		// 多ければとるだけ
		else
		{
			edge = pageNo - _numMaxPages + 1;
		}
		
		ListItemBase anchorItem = (_keepScrollPositionOnUpdate) ? _listContainer.GetCurrentScrollHeadItem() : null;
		
		// 末尾側のデータが飛んでいるかもしれないのでループ
		for (int i = pageNo - 1; i >= edge && i > _currentTailPageNo; --i)
		{
			var historyData        = InterleagueServiceGenerated.New().GetState().championHistoryData;
			var additionalRankings = historyData.GetPageData(i);
			
			// もし欠落データに突き当たったらそこからやり直す
			if (additionalRankings == null)
			{
				RefreshList(pageNo, pageNo, rankings);
				return;
			}
			
			sumData.InsertRange(0, additionalRankings);
		}
		
		// 現在の先頭から追加により消えるページの終端までのページのデータの数
		if (_currentHeadPageNo < edge)
		{
			int headSize = 0;
			
			for (int i = _currentHeadPageNo; i < edge; ++i) 
			{
				var historyData = InterleagueServiceGenerated.New().GetState().championHistoryData;
				headSize += historyData.GetPageRows(i);
			}
			
			_listContainer.RemoveRange(0, headSize, true);
		}
		
		for (int i = 0; i < sumData.Count; ++i)
		{
			var data = sumData[i];
			
			_listContainer.Add<KoshienHistoryListItem>(new KoshienHistoryListItem.Param(data, _historyData.leagueId, null), false);
		}
		
		// データ更新
		_currentHeadPageNo = edge;
		_currentTailPageNo = pageNo;
		
		// 再配置
		_listContainer.Reposition();
		
		if (_keepScrollPositionOnUpdate)
		{
			_listContainer.ScrollToItem(anchorItem);
		}
	}
	
	private void RefreshList(int head, int tail, List<InterleagueChampionBlockData> rankings)
	{
		ClearList();
		
		_currentHeadPageNo = head;
		_currentTailPageNo = tail;
		
		for (int i = 0; i < rankings.Count; ++i)
		{
			var data = rankings[i];
			
			_listContainer.Add<KoshienHistoryListItem>(new KoshienHistoryListItem.Param(data, _historyData.leagueId, null), false);
		}
		
		_listContainer.Reposition();
		
		_listContainer.StartSlide(SlideObject.SlideDirection.Left, 10, false);
	}
	#endregion
	#endregion

	/// <summary>
	/// A drag that ends at the top loads the page before the head, and one at the bottom loads the
	/// page after the tail. Paging is skipped while a scene change is in progress. The page bounds
	/// are read from the pager of the history type being shown.
	/// </summary>
	private void OnDragFinished(float verticalScrollValue, float horizontalScrollValue)
	{
		if (Singleton<SceneManager>.Instance.isChanging) return;

		PagerData pager = (GameServiceGenerated.New().GetState().historyType == HistoryType.Koshien) ? KoshienServiceGenerated.New().GetState().koshienHistoryData.historyPager : InterleagueServiceGenerated.New().GetState().championHistoryData.historyPager;

		// Both requests keep the scroll anchor and pass index 0; paging stops at the pager's
		// firstPage and lastPage.
		if (verticalScrollValue <= 0.0f && _currentHeadPageNo > pager.firstPage)
		{
			AddHistory(_currentHeadPageNo - 1, true, 0);
		}
		else if (verticalScrollValue >= 1.0f && _currentTailPageNo < pager.lastPage)
		{
			AddHistory(_currentTailPageNo + 1, true, 0);
		}
	}

	private void ScrollToIndex(int index)
	{
		ListItemBase item = _listContainer.GetItemAt(index);
		_listContainer.ScrollToItem(item);
	}

	#region CommonScene virtual implement
	protected override FooterParam GetFooterParam()
	{
		return new FooterParam(CommonScene.FooterType.Empty, false);
	}

	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}

	public override string GetHeader()
	{
		var gameState = GameServiceGenerated.New().GetState();

		return Localization.instance.Get("header_" + gameState.historyType.ToString().ToLower() + "_history");
	}

	private void OnTapBack()
	{
		Singleton<SceneManager>.Instance.BackScene();
	}

	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.Empty;
	}
	#endregion
	
	void OnTapChangeLeague()
	{
		// A clear shield is shown while the dialog is open; the first callback given to AddScene
		// hides it again.
		Singleton<ShieldManager>.Instance.DisplayClearShield(null);

		var gameState = GameServiceGenerated.New().GetState();
		Singleton<SceneManager>.Instance.AddScene<HistoryLeagueSelectDialogWindow>(() =>
		{
			Singleton<ShieldManager>.Instance.HideClearShield(null);
		}, 
		new HistoryLeagueSelectDialogWindow.Param(gameState.historyType, _historyData.leagueId, (historyType, leagueId) =>
		{
			// Runs when a league above 0 was picked, or when league 0 came back with a history
			// type. It skips when neither a league nor a type was picked, and for a negative
			// league id.
			if( leagueId > 0 && historyType == HistoryType.None || leagueId == 0 && historyType != HistoryType.None || leagueId > 0 && historyType != HistoryType.None )
			{
				if (historyType != HistoryType.None)
				{
					gameState.historyType = historyType;
					UpdateNoItem();
					ChangeHeader(false);
				}
				
				if (leagueId > 0)
				{
					// The new league goes into both the state and _historyData, since page
					// requests and rows read it from _historyData.
					gameState.koshienHistoryData.leagueId = _historyData.leagueId = leagueId;
				}
				// Both caches are cleared, then the list is emptied and page 1 is loaded for the
				// new choice.
				gameState.koshienHistoryData.ClearDatas();
				gameState.championHistoryData.ClearDatas();
				
				LeagueMinimumData leagueData = MasterDataManager.GetLeagueData(_historyData.leagueId);
				_leagueName.text = leagueData.name;
				
				ClearList();
				AddHistory(1, true, 0);
			}
			
		}));
	}
}
