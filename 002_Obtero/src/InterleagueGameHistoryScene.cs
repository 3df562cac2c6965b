/*
 * Lists interleague showcase games for one day, with a calendar of days to choose from. InitAsync
 * selects the day before today, requests that day's history, builds the calendar and then the game
 * list, and completes loading after both are built or at once on an error. Picking a calendar tab
 * sets the date and reloads only the game list. A list button either opens a game scene through
 * CommonScene or fetches the game detail and changes to its result scene. The _isUpdateList flag
 * makes the list coroutines and the back action wait for each other.
 */
using UnityEngine;
using System.Collections;
using Beltelio;
using System.Collections.Generic;
using Obtero.Service;
using Obtero.Models.Data;
using Obtero.Models.State;
using System;
using Obtero.Common;
using static Obtero.Const;

public class InterleagueGameHistoryScene : SceneRoot
{
	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
		// The scene file gave the lists their item prefabs and sent the calendar's tabs to OnSelectDay.
		_listContainer.SetListItemPrefab(Resources.Load<ShowcaseGameListItem>("ShowcaseGameListItem"));
		_calendarContainr.SetListItemPrefab(Resources.Load<GameCalenderItem>("GameCalenderItem"));
		_calenderTabController.SetReceiver(gameObject, "OnSelectDay");
	}

	public delegate void UpdateListCallback();

	[SerializeField]
	private ListContainer _listContainer;
	[SerializeField]
	private ListContainer _calendarContainr;
	[SerializeField]
	private TabController _calenderTabController;
	[SerializeField]
	private UILabel _headerDay;

	/// <summary>
	/// True while CoUpdateList is building and sliding in the list. The other coroutines wait until
	/// it is false.
	/// </summary>
	private bool _isUpdateList;
	/// <summary>
	/// Set by the first back press and cleared after BackScene, so that further presses do nothing
	/// in between.
	/// </summary>
	private bool _isWaitForChangeScene;

	/// <summary>
	/// Set by the first list button tap, so later taps are ignored until Format clears the flag.
	/// </summary>
	private bool _isTransition;

	private DateTime _selectDate = DateTime.Now;

	public InterleagueGameHistoryScene():base(){}
	

	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}
	public override string GetHeader()
	{
		return Localization.instance.Get("header_interleague_game_history");
	}

	public override void Init()
	{
		base.Init();
	}

	public override void Format()
	{
		_isTransition = false;

		base.Format();
	}

	public override void InitAsync(Action onComplete)
	{
		_selectDate = Beltelio.Util.DateTimeUtil.Now;
		_selectDate = _selectDate.AddDays(-1);
		// The header shows month and day, and the request below uses the full year-month-day form
		// of the same date.
		_headerDay.text = _selectDate.ToString("MM月dd日");

		InterleagueService interleagueService = InterleagueServiceGenerated.New();
		// On success the calendar is built before the list, and loading completes only after both.
		// On an error loading completes first and the error is then handled.
		interleagueService.ShowcaseHistory(_selectDate.ToString("yyyy-MM-dd"), () =>
		{
			StartCoroutine(CoCalendarList(() =>
			{
				StartCoroutine(CoUpdateList(() =>
				{
					base.InitAsync(onComplete);
				}));
			}));
		},delegate(Metadata meta)
		{
			base.InitAsync(onComplete);
			Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(meta);
		});
	}
	public void GetHistory()
	{
		_headerDay.text = _selectDate.ToString("MM月dd日");
		InterleagueService interleagueService = InterleagueServiceGenerated.New();
		interleagueService.ShowcaseHistory(_selectDate.ToString("yyyy-MM-dd"), () =>
			{
				// Only the game list is rebuilt here. The calendar keeps its days.
				StartCoroutine(CoUpdateList(null));
			},delegate(Metadata meta)
			{
				Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(meta);
			});
	}

	// ゲーム履歴一覧を取得する
	private IEnumerator CoUpdateList(UpdateListCallback callback)
	{
		// Waits for any running list update to finish before reading the state.
		while (_isUpdateList)
		{
			yield return 0;
		}

		GameState state = GameServiceGenerated.New().GetState();

		_isUpdateList = true;

		// 一覧要素の生成
		List<ListItemParam> items = new List<ListItemParam>();
		// Adds one list item per history game. If there is no history, the list is empty.
		if (state.historys != null) {
			foreach (GameData data in state.historys) {

				ShowcaseGameListItem.Param listItem = new ShowcaseGameListItem.Param (data, OnClickDataListButton, data);
				items.Add (listItem);
			}
		}

		// 一覧の更新
		_listContainer.Set<ShowcaseGameListItem>(items);

		// 表示させる
		yield return _listContainer.StartSlide(global::SlideObject.SlideDirection.Left);

		_isUpdateList = false;
		if (callback != null)
		{
			callback();
		}
	}
	private void OnSelectDay(int tabIndex)
	{
		TabItemBase tabItem = _calenderTabController.GetTab (tabIndex);
		// The date comes from the GameCalenderItem on the chosen tab.
		GameCalenderItem gameCalender = tabItem.gameObject.GetComponent<GameCalenderItem>();
		_selectDate = gameCalender.date;
		GetHistory();
	}
	private IEnumerator CoCalendarList(UpdateListCallback callback)
	{
		while (_isUpdateList)
		{
			yield return 0;
		}
		
		GameState state = GameServiceGenerated.New().GetState();
		DateTime date = new DateTime(_selectDate.Ticks);

		List<ListItemParam> items = new List<ListItemParam>();
		// Adds one day per entry, starting at the selected date and going back while later than
		// the history start. With a start three days earlier this gives three entries. The cap
		// stops the list at 61 entries.
		while (state.historyStartDate < date) 
		{
			items.Add(new ListItemParam(new DateTime(date.Ticks), null as Action<object>, null as Action<object>));
			// バグった時に延々とループするのを防ぐセーフティーネット
			if (items.Count > 60) {
				break;
			}
			date = date.AddDays (-1);
		}


		// 一覧の更新
		_calendarContainr.Set<GameCalenderItem>(items);
		// Registers each calendar item's tab, then selects tab 0, which is the selected date.
		foreach(GameCalenderItem item in _calendarContainr.items)
		{
			_calenderTabController.Add(item.tabItem);
		}
		_calenderTabController.ChangeTabView(0, true);

		_isUpdateList = false;
		if (callback != null)
		{
			callback();
		}
	}

	private void OnClickDataListButton(ShowcaseGameListItem.GameListItemButtonCode code, GameData data)
	{
		// 遷移中
		if (_isTransition == true) {
			return;
		}
		_isTransition = true;
		
		// ShowMember passes an extra true to PlayGameScene, while ShowGame and ShowResult make the
		// same call without it.
		switch (code)
		{
		case ShowcaseGameListItem.GameListItemButtonCode.ShowMember:
		{
			CommonScene commonScene = global::Beltelio.Singleton<SceneManager>.Instance.GetScene<CommonScene>();
			if (commonScene != null)
			{
				commonScene.PlayGameScene(data, null, typeof(GameHistoryScene), true);
			}
		}
		break;
		case ShowcaseGameListItem.GameListItemButtonCode.ShowGame:
		{
			CommonScene commonScene = global::Beltelio.Singleton<SceneManager>.Instance.GetScene<CommonScene>();
			if (commonScene != null)
			{
				commonScene.PlayGameScene(data, null, typeof(GameHistoryScene));
			}
		}
		break;
		case ShowcaseGameListItem.GameListItemButtonCode.ShowResult:
		{
			CommonScene commonScene = global::Beltelio.Singleton<SceneManager>.Instance.GetScene<CommonScene>();
			if (commonScene != null)
			{
				commonScene.PlayGameScene(data, null, typeof(GameHistoryScene));
			}
		}
		break;
		case ShowcaseGameListItem.GameListItemButtonCode.ShowResultDetail:
		{
			GameState state = GameServiceGenerated.New().GetState();
			// Selects the game in the state first, so its detail object is filled by the Detail
			// request before the callback reads it.
			GameState.GameDetailData detail = GameServiceGenerated.New().GetState().SelectGame(data);
			GameServiceGenerated.New().Detail(data.id, 0, () =>
			{
				Type resultScene = detail.GetResultScene();
				detail.playStartScene = typeof(GameHistoryScene);
				// A Koshien game of the current season first loads its tournament into the state
				// and then changes scene. Any other game changes scene at once and stores the
				// season and league ids only for KoshienResultScene.
				if (detail.data.koshienGame != null && detail.data.koshienGame.seasonId == MasterDataManager.currentSeason.id)
				{
					KoshienServiceGenerated.New().KoshienTournament(detail.data.seasonId, detail.data.leagueId, (Obtero.Models.Data.Response.KoshienTournamentResponse content) => {
						state.koshienData.seasonId = detail.data.seasonId;
						state.koshienData.leagueId = detail.data.leagueId;
						state.koshienData.SetContent(content);
						
						Singleton<SceneManager>.Instance.ChangeScene(resultScene);
						
					}, delegate(Metadata meta) {
						Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(meta);
					});
				}
				else
				{
					if (resultScene == typeof(KoshienResultScene))
					{
						state.koshienData.seasonId = detail.data.seasonId;
						state.koshienData.leagueId = detail.data.leagueId;
					}
					Singleton<SceneManager>.Instance.ChangeScene(resultScene);
				}
			}, delegate(Metadata meta)
			{
				Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(meta);
			});
		}
		break;
		}
	}
	private IEnumerator CoBackToList()
	{
		// 更新中
		while (_isUpdateList)
		{
			yield return 0;
		}
		
		// 更新完了したので変化フレームに戻る
		yield return 0;
		Beltelio.Singleton<SceneManager>.Instance.BackScene();
		_isWaitForChangeScene = false;
	}
	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}
	public override CommonScene.NaviTab GetNaviTab()
	{
		return CommonScene.NaviTab.Town;
	}
	
	public override void OnGlobalNaviBack()
	{
		// 更新中
		if (_isWaitForChangeScene == true)
		{
			return;
		}
		
		// 変化後の処理をコルーチンに追加
		_isWaitForChangeScene = true;
		StartCoroutine(CoBackToList());
	}
}
