/*
 * Shows one season's archived newspapers as a list of thumbnails and opens the full paper on tap.
 * InitWithParam takes the season id as an int, InitAsync fetches that season's archive, and SetUp
 * builds the list from it. Format clears both the list and the id. Going back to the list scene
 * hands the season id back, so that scene scrolls to it.
 */
using UnityEngine;
using Obtero.Models.Data;
using System.Collections.Generic;
using Obtero.Service;

public class GameArchiveScene : SceneRoot
{
	[SerializeField]
	ListContainer _listContainer;

	int _seasonId;

	#region override CommonScene

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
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

	#endregion

	#region override SceneRoot

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);

		if (sceneParam is int)
		{
			_seasonId = (int)sceneParam;
		}
	}

	public override void InitAsync(System.Action onComplete)
	{
		// 一覧描画
		GameService.New().ArchiveSingle(_seasonId, delegate(SeasonGameArchiveData gameArchive)
		{
			SetUp(gameArchive);
			base.InitAsync(onComplete);
			return;
		},
		delegate(Metadata metadata)
		{
			base.InitAsync(onComplete);
			Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
			return;
		});
	}

	void SetUp(SeasonGameArchiveData gameArchive)
	{
		// 表示データ作成
		List<ListItemParam> viewDataList = new List<ListItemParam>();

		// リスト設定
		if (gameArchive.koshienNewspapers != null)
		{
			viewDataList.AddRange(CreateListParams(gameArchive.koshienNewspapers, Localization.instance.Get("game_archive_news_paper_list_item_title_for_koshien")));
		}
		if (gameArchive.interleagueNewspapers != null)
		{
			viewDataList.AddRange(CreateListParams(gameArchive.interleagueNewspapers, Localization.instance.Get("game_archive_news_paper_list_item_title_for_interleague")));
		}
		// Koshien papers come before interleague ones. A null group is skipped, and if both are
		// null the list is set empty.
		_listContainer.Set<GameNewspaperListItem>(viewDataList, false);
	}

	List<ListItemParam> CreateListParams(List<NewspaperNormalData> newspapers, string titleFormat)
	{
        // Sorts the caller's list in place by league id, highest first; for example, ids 1, 3, 2
        // become 3, 2, 1.
        newspapers.Sort((NewspaperNormalData a, NewspaperNormalData b) => b.leagueId - a.leagueId);
		List<ListItemParam> viewDataList = new List<ListItemParam>();
		foreach (NewspaperNormalData newspaper in newspapers)
		{
			LeagueMinimumData league = Obtero.Common.MasterDataManager.GetLeagueData(newspaper.leagueId);
			// The thumbnail name drives the list image, while the whole newspaper is the value
			// OnTapNewspaper gets back.
			viewDataList.Add(new GameNewspaperListItem.Param(string.Format(titleFormat, league.GetShortName()), newspaper.thumbImageName, newspaper, OnTapNewspaper));
		}
		return viewDataList;
	}

	public override void StartScene()
	{
		base.StartScene();

		_listContainer.StartSlide(SlideObject.SlideDirection.Left, 10);
	}

	public override void Format()
	{
		_listContainer.Clear();

		_seasonId = 0;

		base.Format();
	}

	#endregion

	public override void OnGlobalNaviBack()
	{
		object param = null;
		//一覧画面に戻る時は、戻ってきた時に特定の場所にスクロールする必要があるので特殊な値を入れる
		if (Beltelio.Singleton<SceneManager>.Instance.previousMainScene == typeof(GameArchiveListScene))
		{
			// The slide is readied to the right and the season id is passed only when the previous
			// main scene was the list; otherwise param stays null.
			SlideObject.Ready(SlideObject.SlideDirection.Right);
			param = _seasonId;
		}
		if (!Beltelio.Singleton<SceneManager>.Instance.BackScene(param))
		{
			Beltelio.Singleton<SceneManager>.Instance.ChangeScene<TownScene>();
		}
	}

	void OnTapNewspaper(object val)
	{
		NewspaperNormalData path = (NewspaperNormalData)val;
		// Opens the full image by imageName, not the thumbnail shown in the list.
		Beltelio.Singleton<SceneManager>.Instance.ChangeScene<KoshienResultPaperScene>(path.imageName);
	}
}
