/*
 * Shows the season game archive as a text list that loads more seasons when dragged to the bottom,
 * and opens a season's detail scene on tap. Init subscribes the drag handler; Format unsubscribes
 * it and clears the target season. An int scene parameter names a season to return to. In that
 * case InitAsync scrolls to that season in the list already built instead of fetching, and
 * StartScene skips the slide-in. Otherwise InitAsync fetches the first page with a null cursor,
 * and each later page uses the last listed season id as its cursor.
 */
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Service;
using System.Collections.Generic;

public class GameArchiveListScene : SceneRoot
{
	/// <summary>
	/// Count handed to StartSlide for the list's slide-in, which runs only when no target season is
	/// set.
	/// </summary>
	const int _listSlideCount = 9;

	[SerializeField]
	ListContainer _listContainer;

	int? _initTargetSeasonId = null;

	#region override CommonScene

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		// The scene file's list held a TextListItem prefab.
		_listContainer.SetListItemPrefab(Resources.Load<TextListItem>("TextListItem"));
		base.Awake();
	}

	public override string GetHeader()
	{
		return Localization.instance.Get("header_game_archive");
	}

	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.TitleWithBackground;
	}

	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	public override CommonScene.NaviTab GetNaviTab()
	{
		return CommonScene.NaviTab.Town;
	}

	/// <summary>
	/// BackScene returning false means there is nothing to go back to, so the town scene opens
	/// instead.
	/// </summary>
	public override void OnGlobalNaviBack()
	{
		if (!Beltelio.Singleton<SceneManager>.Instance.BackScene())
		{
			Beltelio.Singleton<SceneManager>.Instance.ChangeScene<TownScene>();
		}
	}

	#endregion

	#region override SceneRoot

	public override void Init()
	{
		_listContainer.onDragFinished += OnDragFinished;

		base.Init();
	}

	public override void Format()
	{
		_listContainer.onDragFinished -= OnDragFinished;

		_initTargetSeasonId = null;

		base.Format();
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);

		if (sceneParam is int)
		{
			_initTargetSeasonId = (int)sceneParam;
		}
	}

	public override void InitAsync(System.Action onComplete)
	{
		if (_initTargetSeasonId.HasValue)
		{
			// 目的地の試合が存在するなら
			ListItemBase listItem = GetListItem(_initTargetSeasonId.Value);
			if (listItem != null)
			{
				// スクロールしてInitAsyncの続きへ
				ScrollTo(_initTargetSeasonId.Value);
				base.InitAsync(onComplete);
				return;
			}

			// The target is not in the current list, so it is dropped: the list is fetched again,
			// and StartScene will slide it in.
			_initTargetSeasonId = null;
		}

		// 一覧描画
		GameService.New().ArchiveList(null, delegate(List<SeasonGameArchiveData> gameArchives)
		{
			// 表示データ作成
			List<ListItemParam> viewDataList = new List<ListItemParam>();
			foreach (SeasonGameArchiveData gameArchive in gameArchives)
			{
				viewDataList.Add(CreateListItemParam(gameArchive));
			}

			// リスト設定
			_listContainer.Set<TextListItem>(viewDataList, false);

			base.InitAsync(onComplete);
			return;
		},
		delegate(Metadata metadata)
		{
			// Scene start-up still finishes on failure, before the error is reported, and the list
			// is left unchanged.
			base.InitAsync(onComplete);
			Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
			return;
		});
	}

	public override void StartScene()
	{
		base.StartScene();

		if (!_initTargetSeasonId.HasValue)
		{
			_listContainer.StartSlide(SlideObject.SlideDirection.Left, _listSlideCount);
		}
	}

	#endregion

	ListItemParam CreateListItemParam(SeasonGameArchiveData gameArchive)
	{
		// 甲子園or交流戦
		string titleKey = gameArchive.interleagueNewspapers != null ? "game_archive_list_item_title_with_interleague" : "game_archive_list_item_title";

		// The title key depends on whether interleague newspapers exist, and the season number
		// that master data gives for the id fills the format. The archive goes in as the item's
		// value, which GetSeasonId and OnMoveToDetail cast back.
		return new TextListItem.TextListItemParam(string.Format(Localization.instance.Get(titleKey), Obtero.Common.MasterDataManager.GetSeasonNumber(gameArchive.seasonId)), OnMoveToDetail, gameArchive);
	}

	#region ドラッグ後のイベント

	void OnDragFinished(float verticalScrollValue, float horizontalScrollValue)
	{
		// AddToTail indexes the last item, so an empty list must not get past this check; drags
		// during a scene change are ignored too.
		if (Beltelio.Singleton<SceneManager>.Instance.isChanging || _listContainer.Count <= 0)
		{
			return;
		}

		// 一番下までスクロールしたら
		if (verticalScrollValue >= 1)
		{
			// 一番上に表示されている試合を取得
			ListItemBase headListItem = _listContainer.GetCurrentScrollHeadItem();
			int currentHeadIndex = _listContainer.items.IndexOf(headListItem);

			// 下に新しいアイテムがあったらそのアイテムに、なければ今表示している先頭アイテムに遷移
			ListItemBase nextListItem = _listContainer.GetItemAt(currentHeadIndex + 1, true);
			// Example: if the head item is at index 3, the item at index 4 becomes the scroll
			// target once the new page is added. At the list's end the head item is used, and
			// GetSeasonId turns a null item into -1.
			AddToTail(GetSeasonId(nextListItem != null ? nextListItem : headListItem));
		}
	}

	// 最後に記事を追加して再描画
	void AddToTail(int scrollTargetSeasonId)
	{
		// リストの最後の季節IDを取得
		int lastSeasonId = GetSeasonId(_listContainer.items[_listContainer.items.Count - 1]);

		// The last season id is the paging cursor; an empty reply changes nothing, and errors go
		// straight to the message manager.
		GameService.New().ArchiveList(lastSeasonId, delegate(List<SeasonGameArchiveData> gameArchives)
		{
			if (gameArchives.Count > 0)
			{
				for (int i = 0; i < gameArchives.Count; i++)
				{
					SeasonGameArchiveData gameArchive = gameArchives[i];
					// リストに追加
					_listContainer.Add<TextListItem>(CreateListItemParam(gameArchive), false);
				}
				_listContainer.Reposition(false);

				// 一番上に表示しているリストの高さ分下げる(＝リストが新規追加される前に見ていた表示と同じになる)
				ScrollTo(scrollTargetSeasonId);
			}
			return;
		},
		Beltelio.Singleton<SystemMessageManager>.Instance.HandleError);
	}

	#endregion

	void ScrollTo(int seasonId)
	{
		ListItemBase listItem = GetListItem(seasonId);
		_listContainer.ScrollToItem(listItem);
	}

	ListItemBase GetListItem(int seasonId)
	{
		// -1 is what GetSeasonId returns for a null item, so a negative id finds nothing.
		if (seasonId < 0)
		{
			return null;
		}

		foreach (var item in _listContainer.items)
		{
			if (GetSeasonId(item) == seasonId)
			{
				return item;
			}
		}

		return null;
	}

	int GetSeasonId(ListItemBase listItem)
	{
		if (listItem != null)
		{
			SeasonGameArchiveData gameArchive = (SeasonGameArchiveData)listItem.currentListItemParam.val;
			return gameArchive.seasonId;
		}
		return -1;
	}

	void OnMoveToDetail(object val)
	{
		SeasonGameArchiveData gameArchive = (SeasonGameArchiveData)val;

		SlideToScene<GameArchiveScene>(SlideObject.SlideDirection.Left, gameArchive.seasonId, true);
	}
}
