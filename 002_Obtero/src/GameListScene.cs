/*
 * Shows the team's season record and today's games, and keeps the game list current while the
 * scene is open. InitAsync fetches the list, fills in the win, loss and rank numbers, and starts
 * the list rebuild. It then runs base.InitAsync without waiting for the rebuild. After each
 * rebuild, LateUpdate checks once more than ten seconds have passed; if any item reports it needs
 * an update, it fetches and rebuilds the list again. _isTimer is off during a rebuild and from the
 * moment a scene change starts. The footer buttons change scene through CoChangeScene, which first
 * waits for any rebuild to finish.
 */
using Beltelio;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Obtero.Models.State;
using Obtero.Service;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio.Util;

public class GameListScene : SceneRoot
{
	[SerializeField]
	private NumberImage _seasonScoreWinCount;

	[SerializeField]
	private NumberImage _seasonScoreLoseCount;

	[SerializeField]
	private NumberImage _seasonRankingCount;

	[SerializeField]
	private GameObject _seasonRankingUnit;

	[SerializeField]
	private GameObject _seasonNoRanking;

	[SerializeField]
	private ListContainer _listContainer;

	[SerializeField]
	private UIAtlas _buttonAtlas;

	/// <summary>
	/// Time of the last rebuild or poll request; LateUpdate measures its ten-second interval from
	/// this.
	/// </summary>
	private DateTime _lastUpdate = DateTimeUtil.Now;

	private bool _isUpdateList;
	private bool _isWaitForChangeScene;
	/// <summary>
	/// Set after the first rebuild, so only that rebuild plays the slide-in.
	/// </summary>
	private bool _isListCreated;
	/// <summary>
	/// Lets LateUpdate poll. CoUpdateList clears it while it runs, and every scene-change path
	/// clears it too.
	/// </summary>
	private bool _isTimer;
	private bool _isTransition;

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		// The scene file's list held a TodayGameListItem prefab.
		_listContainer.SetListItemPrefab(Resources.Load<TodayGameListItem>("TodayGameListItem"));
		base.Awake();
	}

	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}

	override public string GetHeader()
	{
		return Localization.instance.Get ("header_game_list");
	}

	override public void Format()
	{
		_isTransition = false;
		base.Format();
	}

	override public void InitAsync(System.Action onComplete)
	{
		GameServiceGenerated.New().List(
			() =>
			{
				GameState state = GameServiceGenerated.New().GetState();
				if(state.seasonTeamRanking != null)
				{
					_seasonScoreWinCount.SetNumber(state.seasonTeamRanking.win);
					_seasonScoreLoseCount.SetNumber(state.seasonTeamRanking.lose);
				
					// A rank of zero or less hides the number and its unit and shows the
					// no-ranking object instead.
					if(state.seasonTeamRanking.rank > 0)
					{
						_seasonRankingCount.SetNumber(state.seasonTeamRanking.rank);
						_seasonRankingCount.gameObject.SetActive(true);
						_seasonRankingUnit.SetActive(true);
						_seasonNoRanking.SetActive(false);
					}
					else
					{
						_seasonRankingCount.gameObject.SetActive(false);
						_seasonRankingUnit.SetActive(false);
						_seasonNoRanking.SetActive(true);
					}
				}
				// The rebuild runs as a coroutine, so base.InitAsync is called before the list has
				// been rebuilt.
				StartCoroutine(CoUpdateList(state));
				base.InitAsync(onComplete);
			},
			(meta) =>
			{
				base.InitAsync(onComplete);
				SystemMessageManager.Instance.HandleError(meta);
			}
		);
	}

	/// <summary>
	/// Turns polling off while the list is replaced and back on at the end. _lastUpdate is taken at
	/// the start, so the next interval counts from when the rebuild began.
	/// </summary>
	private IEnumerator CoUpdateList(GameState state)
	{
		while (_isUpdateList) yield return 0;

		_isTimer = false;
		_lastUpdate = DateTimeUtil.Now;
		_isUpdateList = true;

		List<ListItemParam> items = new List<ListItemParam>();
		foreach (GameData data in state.games)
		{
			TodayGameListItem.GameListItemParam param = new TodayGameListItem.GameListItemParam(data, OnClickDataListButton, data);
			items.Add(param);
		}

		_listContainer.Set<TodayGameListItem>(items);
		if(!_isListCreated)
		{
			yield return _listContainer.StartSlide(SlideObject.SlideDirection.Left, 10);
			_isListCreated = true;
		}

		_isUpdateList = false;
		_isTimer = true;
	}

	/// <summary>
	/// For example, with _lastUpdate at second 0, the check begins once more than ten seconds have
	/// passed. _lastUpdate moves to now before the request, so later frames don't send it again. If
	/// no item needs an update, the check repeats every frame.
	/// </summary>
	void LateUpdate() 
	{
		if(_isTimer && !isDestroiedObject)
		{
			DateTime now = DateTimeUtil.Now;
			if((now - _lastUpdate).TotalSeconds > 10)
			{
				bool isRequireUpdate = false;
				foreach(var item in _listContainer.items)
				{
					var gameItem = (TodayGameListItem)item;
					if(gameItem != null)
					{
						isRequireUpdate |= gameItem.isRequireUpdate;
					}
				}

				if(isRequireUpdate)
				{
					_lastUpdate = now;
					GameServiceGenerated.New().List(
						() =>
						{
							// The response can arrive after this scene is gone, so the rebuild
							// starts only while it still exists.
							if(!isDestroiedObject)
							{
								StartCoroutine(CoUpdateList(GameServiceGenerated.New().GetState()));
							}
						},
						(meta) =>
						{
							SystemMessageManager.Instance.HandleError(meta);
						}
					);
				}
			}
		}
	}

	/// <summary>
	/// Stops polling so no rebuild starts during the scene change. ShowMember opens the game scene
	/// with the extra true argument, and ShowGame and ShowResult open it without it. Each passes
	/// this scene's type to PlayGameScene.
	/// </summary>
	private void OnClickDataListButton(TodayGameListItem.GameListItemButtonCode code, GameData data)
	{
		if(_isTransition) return;
		_isTransition = true;

		_isTimer = false;

		switch(code)
		{
			case TodayGameListItem.GameListItemButtonCode.ShowMember:
				{
					CommonScene commonScene = SceneManager.Instance.GetScene<CommonScene>();
					if(commonScene != null)
					{
						commonScene.PlayGameScene(data, null, typeof(GameListScene), true);
					}
				}
				break;
			case TodayGameListItem.GameListItemButtonCode.ShowGame:
			case TodayGameListItem.GameListItemButtonCode.ShowResult:
				{
					CommonScene commonScene = SceneManager.Instance.GetScene<CommonScene>();
					if(commonScene != null)
					{
						commonScene.PlayGameScene(data, null, typeof(GameListScene));
					}
				}
				break;
			// Fetches the game detail, then takes the result scene and records this scene as where
			// play started. A Koshien game of the current season first loads tournament data into
			// koshienData. Otherwise a Koshien result scene gets only its season and league ids.
			case TodayGameListItem.GameListItemButtonCode.ShowResultDetail:
				{
					var state = GameServiceGenerated.New().GetState();
					var detail = GameServiceGenerated.New().GetState().SelectGame(data);
					GameServiceGenerated.New().Detail(
						data.id,
						0,
						() =>
						{
							var toSceneType = detail.GetResultScene();
							detail.playStartScene = typeof(GameListScene);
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
										// On failure, both the button guard and polling are turned
										// back on.
										_isTransition = false;
										_isTimer = true;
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
							_isTransition = false;
							_isTimer = true;
							SystemMessageManager.Instance.HandleError(meta);
						}
					);
				}
				break;
			// Opens the opposing team's page through the profile state.
			case TodayGameListItem.GameListItemButtonCode.ShowTeam:
				{
					var profileState = ProfileServiceGenerated.New().GetState();
					profileState.ChangeSceneToTeamTop(data.otherTeam.id);
				}
				break;
		}
	}

	private void OnInterleagueGameListButtonClick()
	{
		if(_isWaitForChangeScene) return;
		_isTimer = false;
		_isWaitForChangeScene = true;

		// Passes false so the interleague list opens without adding this scene to the scene
		// history.
		StartCoroutine(CoChangeScene(typeof(InterleagueGameListScene), false));
	}

	private void OnHistoryButtonClick()
	{
		if(_isWaitForChangeScene) return;

		_isTimer = false;
		_isWaitForChangeScene = true;

		StartCoroutine(CoChangeScene(typeof(GameHistoryScene)));
	}

	/// <summary>
	/// Waits for any rebuild to finish, then one more frame, before changing scene. isAddHistory is
	/// true unless the caller passes false.
	/// </summary>
	private IEnumerator CoChangeScene(Type t, bool isAddHistory = true)
	{
		while (_isUpdateList) yield return 0;
		yield return 0;

		SceneManager.Instance.ChangeScene(t, null, isAddHistory);
		_isWaitForChangeScene = false;
	}

	private void OnBackButtonClick()
	{
		if(_isWaitForChangeScene) return;

		_isTimer = false;
		_isWaitForChangeScene = true;
		StartCoroutine(CoBackToList());
	}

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
	/// The back key takes the same guarded path as the back button.
	/// </summary>
	override public void OnGlobalNaviBack()
	{
		OnBackButtonClick();
	}

	override protected FooterParam GetFooterParam()
	{
		// The history button is always in the footer. The interleague button follows it only while
		// the current season is interleague.
		Button.ButtonParams historyButton = new Button.ButtonParams(
			"btn_sub_brown_txt_history",
			OnHistoryButtonClick,
			SeId.Button,
			false,
			_buttonAtlas,
			"btn_footer_brown",
			_buttonAtlas
		);
		
		object[] source = (MasterDataManager.currentSeason.IsInterleague())?
			new object[]
			{
				historyButton,
				new Button.ButtonParams(
					"btn_sub_txt_today_showcase_game_priority",
					OnInterleagueGameListButtonClick,
					SeId.Button,
					false,
					_buttonAtlas,
					"btn_footer_priority",
					_buttonAtlas
				),
			} :
			new object[]
			{
				historyButton,
			};

		return new FooterParam(CommonScene.FooterType.HighWithoutBackground, false, true, source);
	}
}
