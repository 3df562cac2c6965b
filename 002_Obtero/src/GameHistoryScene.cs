/*
 * Shows the games played on one chosen day, with a row of calendar tabs for earlier days. On entry
 * the day is set to yesterday and its history is fetched. The calendar tabs are built next, then
 * the game list is filled, and only after that does base.InitAsync run. Picking a tab fetches that
 * day again and rebuilds only the list. _isTransition blocks further list-button presses until
 * Format runs or a request fails.
 */
using Beltelio;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio.Util;

public class GameHistoryScene : SceneRoot
{
	[SerializeField]
	private ListContainer _listContainer;

	[SerializeField]
	private ListContainer _calendarContainr;

	[SerializeField]
	private TabController _calenderTabController;

	[SerializeField]
	private UILabel _headerDay;

	/// <summary>
	/// Set while CoUpdateList rebuilds the list; CoCalendarList and CoBackToList wait until it is
	/// clear.
	/// </summary>
	private bool _isUpdateList;
	private bool _isWaitForChangeScene;

	/// <summary>
	/// The day being shown. InitAsync sets it to yesterday, and OnSelectDay replaces it with the
	/// tapped tab's date.
	/// </summary>
	private DateTime _selectDate = DateTime.Now;
	private bool _isTransition;

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		// The scene file's lists held a GameListItem and a GameCalenderItem prefab, and the calendar's tabs reported to OnSelectDay.
		_listContainer.SetListItemPrefab(Resources.Load<GameListItem>("GameListItem"));
		_calendarContainr.SetListItemPrefab(Resources.Load<GameCalenderItem>("GameCalenderItem"));
		_calenderTabController.SetReceiver(gameObject, "OnSelectDay");
		base.Awake();
	}

	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}

	override public string GetHeader()
	{
		return Localization.instance.Get ("header_game_history");
	}

	override public void Init()
	{
		base.Init ();
	}

	override public void Format()
	{
		_isTransition = false;
		base.Format();
	}

	/// <summary>
	/// The steps are chained through callbacks, so the calendar is built only after the history
	/// response and the list only after the calendar. On a failed request base.InitAsync still runs
	/// before the error is shown.
	/// </summary>
	override public void InitAsync(System.Action onComplete)
	{
		_selectDate = DateTimeUtil.Now;
		_selectDate = _selectDate.AddDays(-1);
		_headerDay.text = _selectDate.ToString("MM月dd日");

		GameServiceGenerated.New().History(
			_selectDate.ToString("yyyy-MM-dd"),
			() =>
			{
				StartCoroutine(CoCalendarList(
					() =>
					{
						StartCoroutine(CoUpdateList(
							() => 
							{
								base.InitAsync(onComplete);
							}
						));
					}
				));
			},
			(meta) =>
			{
				base.InitAsync(onComplete);
				SystemMessageManager.Instance.HandleError(meta);
			}
		);
	}

	/// <summary>
	/// Refetches the selected day and rebuilds the list but leaves the calendar tabs as they are.
	/// On failure the error is shown and the old list stays.
	/// </summary>
	public void GetHistory()
	{
		_headerDay.text = _selectDate.ToString("MM月dd日");
		GameServiceGenerated.New().History(
			_selectDate.ToString("yyyy-MM-dd"),
			() =>
			{
				StartCoroutine(CoUpdateList(null));
			},
			(meta) =>
			{
				SystemMessageManager.Instance.HandleError(meta);
			}
		);
	}

	public delegate void UpdateListCallback();

	/// <summary>
	/// Rebuilds the list from the history held in the service state; a null historys gives an empty
	/// list. It waits one frame after Set before Reposition, plays the slide-in, and only then
	/// clears the busy flag and calls back.
	/// </summary>
	private IEnumerator CoUpdateList(UpdateListCallback callback)
	{
		while(_isUpdateList) yield return 0;

		GameState state = GameServiceGenerated.New().GetState();
		
		_isUpdateList = true;

		List<ListItemParam> items = new List<ListItemParam>();

		if(state.historys != null)
		{
			foreach(GameData data in state.historys)
			{
				GameListItem.GameListItemParam param = new GameListItem.GameListItemParam(data, OnClickDataListButton, data);
				items.Add(param);
			}
		}

		_listContainer.Set<GameListItem>(items);
		yield return 0;
		_listContainer.table.Reposition();
		yield return _listContainer.StartSlide(SlideObject.SlideDirection.Left, 10);
		_isUpdateList = false;

		if(callback != null) callback();
	}

	private void OnSelectDay(int tabIndex)
	{
		var tab = _calenderTabController.GetTab(tabIndex);
		var calenderItem = tab.gameObject.GetComponent<GameCalenderItem>();
		_selectDate = calenderItem.date;
		GetHistory();
	}

	/// <summary>
	/// Adds one tab per day, going back from the selected day while historyStartDate is strictly
	/// earlier. For example, with the start three days before the selected day at the same time of
	/// day, it adds the selected day and the two days before it, but not the start day.
	/// </summary>
	private IEnumerator CoCalendarList(UpdateListCallback callback)
	{
		while (_isUpdateList) yield return 0;

		GameState state = GameServiceGenerated.New().GetState();

		DateTime date = new DateTime(_selectDate.Ticks);

		List<ListItemParam> items = new List<ListItemParam>();
		while (state.historyStartDate < date)
		{
			items.Add(new ListItemParam(new DateTime(date.Ticks), null, null));
			// The check runs after each add, so the calendar holds at most 61 days.
			if(items.Count > 60)
			{
				break;
			}
			date = date.AddDays(-1);
		}

		_calendarContainr.Set<GameCalenderItem>(items);

		foreach (GameCalenderItem calenderItem in _calendarContainr.items)
		{
			_calenderTabController.Add(calenderItem.tabItem);
		}

		_calenderTabController.ChangeTabView(0, true);

		_isUpdateList = false;

		if (callback != null) callback();
	}

	/// <summary>
	/// ShowMember opens the game scene with the extra true argument, and ShowGame and ShowResult
	/// open it without it. Each passes this scene's type to PlayGameScene.
	/// </summary>
	private void OnClickDataListButton(GameListItem.GameListItemButtonCode code, GameData data)
	{
		if(_isTransition) return;
		_isTransition = true;

		switch(code)
		{
			case GameListItem.GameListItemButtonCode.ShowMember:
				{
					CommonScene commonScene = SceneManager.Instance.GetScene<CommonScene>();
					if(commonScene != null)
					{
						commonScene.PlayGameScene(data, null, typeof(GameHistoryScene), true);
					}
				}
				break;
			case GameListItem.GameListItemButtonCode.ShowGame:
			case GameListItem.GameListItemButtonCode.ShowResult:
				{
					CommonScene commonScene = SceneManager.Instance.GetScene<CommonScene>();
					if(commonScene != null)
					{
						commonScene.PlayGameScene(data, null, typeof(GameHistoryScene));
					}
				}
				break;
			// Fetches the game detail first, then takes the result scene from it and records this
			// scene as where play started. A Koshien game of the current season loads tournament
			// data into koshienData before the scene changes. Otherwise a Koshien result scene
			// gets only its season and league ids.
			case GameListItem.GameListItemButtonCode.ShowResultDetail:
				{
					var state = GameServiceGenerated.New().GetState();
					var detail = GameServiceGenerated.New().GetState().SelectGame(data);
					GameServiceGenerated.New().Detail(
						data.id,
						0,
						() =>
						{
							var toSceneType = detail.GetResultScene();
							detail.playStartScene = typeof(GameHistoryScene);
							if (detail.data.koshienGame != null && detail.data.koshienGame.seasonId == MasterDataManager.currentSeason.id)
							{
								KoshienServiceGenerated.New().KoshienTournament(
									detail.data.seasonId,
									detail.data.leagueId,
									(Obtero.Models.Data.Response.KoshienTournamentResponse content) =>
									{
										state.koshienData.seasonId = detail.data.seasonId;
										state.koshienData.leagueId = detail.data.leagueId;
										state.koshienData.SetContent(content);
										SceneManager.Instance.ChangeScene(toSceneType);
									},
									(meta) =>
									{
										_isTransition = false;
										SystemMessageManager.Instance.HandleError(meta);
									}
								);
							}
							else
							{
								if (toSceneType == typeof(KoshienResultScene))
								{ 
									state.koshienData.seasonId = detail.data.seasonId;
									state.koshienData.leagueId = detail.data.leagueId;
								}
								SceneManager.Instance.ChangeScene(toSceneType);
							}
						},
						(meta) =>
						{
							// Clearing the flag lets buttons work again after the error.
							_isTransition = false;
							SystemMessageManager.Instance.HandleError(meta);
						}
					);
				}
				break;
		}
	}

	/// <summary>
	/// Waits for any list rebuild to finish, then one more frame, before going back.
	/// </summary>
	private IEnumerator CoBackToList()
	{
		while (_isUpdateList) yield return 0;
		yield return 0;

		SceneManager.Instance.BackScene();
		_isWaitForChangeScene = false;
	}

	override protected NaviType GetNaviType()
	{
		return NaviType.NaviWithBack;
	}

	override public NaviTab GetNaviTab()
	{
		return NaviTab.Town;
	}

	/// <summary>
	/// The flag stops a second press from starting another back coroutine.
	/// </summary>
	override public void OnGlobalNaviBack()
	{
		if(_isWaitForChangeScene) return;
		_isWaitForChangeScene = true;
		StartCoroutine(CoBackToList());
	}
}
