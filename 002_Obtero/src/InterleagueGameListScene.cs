/*
 * Shows the player's interleague block record (wins, losses and rank) and a list of showcase games
 * that slides in, and keeps the list fresh while the scene stays open. InitAsync fetches the game
 * list, fills the score widgets, starts CoUpdateList and reports completion. LateUpdate then asks
 * for a new list, no more than once per ten seconds, whenever an item says it needs an update.
 * _isUpdateList keeps list rebuilds and scene changes from overlapping, and _isTimer turns polling
 * on and off. _isTransition and _isWaitForChangeScene let only the first tap leave the scene.
 */
using Obtero;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Obtero.Common;
using Obtero.Service;
using Obtero.Models.Data;
using Obtero.Models.State;
using static Obtero.Const;
using Obtero.Logic;
using Beltelio;
using Beltelio.Util;

public class InterleagueGameListScene : SceneRoot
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
	/// Time of the last rebuild or refresh request; LateUpdate measures the ten-second gap from
	/// here.
	/// </summary>
	private DateTime _lastUpdate = DateTimeUtil.Now;
	
	/// <summary>
	/// True while CoUpdateList rebuilds the list; CoUpdateList, CoChangeScene and CoBackToList all
	/// wait for it to clear.
	/// </summary>
	private bool _isUpdateList;
	
	/// <summary>
	/// Set by footer and back taps until the scene change call has gone out, so repeat taps are
	/// dropped.
	/// </summary>
	private bool _isWaitForChangeScene;
	
	/// <summary>
	/// The slide-in animation plays only on the first build; later refreshes replace items in
	/// place.
	/// </summary>
	private bool _isListCreated;
	
	/// <summary>
	/// Enables polling in LateUpdate; cleared during a rebuild and on every navigation, so no
	/// refresh starts while leaving.
	/// </summary>
	private bool _isTimer;
	
	private bool _isTransition;
	
	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
		// as the scene file filled
		_listContainer.SetListItemPrefab(Resources.Load<ShowcaseGameListItem>("ShowcaseGameListItem"));
	}

	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}
	
	public override string GetHeader()
	{
		return Localization.instance.Get("header_interleague_game_list");
	}
	
	public override void Format()
	{
		// Clearing the flag here lets item taps work again when the scene is formatted for reuse.
		_isTransition = false;
		base.Format();
	}
	
	public override void InitAsync(Action onComplete)
	{
		GameServiceGenerated instance = GameServiceGenerated.New();
		instance.List(delegate
		{
			GameState gameState = GameServiceGenerated.New().GetState();
			// With no ranking data the score widgets keep whatever they showed before.
			if (gameState.interleagueBlockRanking != null)
			{
				BlockRankingWithTotalCountData interleagueBlockRanking = gameState.interleagueBlockRanking;
				_seasonScoreWinCount.SetNumber(interleagueBlockRanking.win);
				_seasonScoreLoseCount.SetNumber(interleagueBlockRanking.lose);
				// A rank of 0 or less counts as unranked: rank 3 shows the number and its unit,
				// while rank 0 hides both and shows the no-ranking object.
				if (interleagueBlockRanking.rank > 0L)
				{
					_seasonRankingCount.SetNumber(interleagueBlockRanking.rank);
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
			StartCoroutine(CoUpdateList(gameState));
			// Completion is reported once the coroutine has started, not when it ends, so the list
			// may still be sliding in.
			base.InitAsync(onComplete);
		}, delegate(Metadata meta)
		{
			// Completion is still reported on failure so the scene can open, but no list is built
			// and _isTimer stays false, so no polling happens.
			base.InitAsync(onComplete);
			Singleton<SystemMessageManager>.Instance.HandleError(meta);
		});
	}

	private IEnumerator CoUpdateList(GameState state)
	{
		// Waits frame by frame while another rebuild is running, so two rebuilds never write to
		// the container at once.
		while (_isUpdateList)
		{
			yield return 0;
		}
		// Polling is paused so LateUpdate cannot request another list during this rebuild.
		_isTimer = false;
		_lastUpdate = DateTimeUtil.Now;
		_isUpdateList = true;
		List<ListItemParam> items = new List<ListItemParam>();
		foreach (GameData item in state.interleagueShowcaseGames)
		{
			ShowcaseGameListItem.Param param = new ShowcaseGameListItem.Param(item, OnClickDataListButton, item);
			items.Add(param);
		}
		_listContainer.Set<ShowcaseGameListItem>(items, true);
		if (!_isListCreated)
		{
			// On the first build only, the coroutine waits for the slide before marking the list
			// created and turning polling on.
			yield return _listContainer.StartSlide(SlideObject.SlideDirection.Left, 10);
			_isListCreated = true;
		}
		_isUpdateList = false;
		_isTimer = true;
	}

	private void LateUpdate()
	{
		if (_isTimer && !isDestroiedObject)
		{
			DateTime now = DateTimeUtil.Now;
			// The comparison is strict, so a gap of exactly 10.0 seconds waits another frame.
			if ((now - _lastUpdate).TotalSeconds > 10.0)
			{
				bool needsUpdate = false;
				foreach (ListItemBase item in _listContainer.items)
				{
					ShowcaseGameListItem showcaseGameListItem = (ShowcaseGameListItem)item;
					if (showcaseGameListItem != null)
					{
						// The flags are ORed over all items, so a single item that needs an update
						// triggers a refresh.
						needsUpdate |= showcaseGameListItem.isRequireUpdate;
					}
				}
				if (needsUpdate)
				{
					// The timestamp is moved before the request goes out, so the following frames
					// don't send more requests while the response is pending.
					_lastUpdate = now;
					GameServiceGenerated instance = GameServiceGenerated.New();
					instance.List(delegate
					{
						// The response can arrive after the scene is gone, so the rebuild is
						// skipped then.
						if (!isDestroiedObject)
						{
							StartCoroutine(CoUpdateList(GameServiceGenerated.New().GetState()));
						}
					}, delegate(Metadata meta)
					{
						Singleton<SystemMessageManager>.Instance.HandleError(meta);
					});
				}
			}
		}
	}
	
	private void OnClickDataListButton(ShowcaseGameListItem.GameListItemButtonCode code, GameData data)
	{
		if (!_isTransition)
		{
			_isTransition = true;
			// Polling stops at the first tap so no rebuild runs during the transition.
			_isTimer = false;
			switch (code)
			{
			case ShowcaseGameListItem.GameListItemButtonCode.ShowMember:
			{
				CommonScene scene = Singleton<SceneManager>.Instance.GetScene<CommonScene>();
				if (scene != null)
				{
					// ShowMember passes true here where ShowGame and ShowResult pass false;
					// everything else matches.
					scene.PlayGameScene(data, default(int?), typeof(InterleagueGameListScene), true, false);
				}
				break;
			}
			case ShowcaseGameListItem.GameListItemButtonCode.ShowGame:
			case ShowcaseGameListItem.GameListItemButtonCode.ShowResult:
			{
				CommonScene commonScene = Singleton<SceneManager>.Instance.GetScene<CommonScene>();
				if (commonScene != null)
				{
					commonScene.PlayGameScene(data, default(int?), typeof(InterleagueGameListScene), false, false);
				}
				break;
			}
			case ShowcaseGameListItem.GameListItemButtonCode.ShowResultDetail:
			{
				// state is captured for the callbacks, which write the Koshien season and league
				// into it.
				GameState state = GameServiceGenerated.New().GetState();
				GameState.GameDetailData detail = GameServiceGenerated.New().GetState().SelectGame(data);
				GameService gameService = GameServiceGenerated.New();
				gameService.Detail(data.id, 0, delegate
				{
					Type resultScene = detail.GetResultScene();
					detail.playStartScene = typeof(InterleagueGameListScene);
					// A Koshien game from the current season needs its tournament data loaded into
					// state.koshienData before the result scene opens. Other games only get their
					// season and league ids stored, and only when the result scene is
					// KoshienResultScene.
					if (detail.data.koshienGame != null && detail.data.koshienGame.seasonId == MasterDataManager.currentSeason.id)
					{
						KoshienServiceGenerated koshienService = KoshienServiceGenerated.New();
						koshienService.KoshienTournament(detail.data.seasonId, detail.data.leagueId, delegate(Obtero.Models.Data.Response.KoshienTournamentResponse content)
						{
							state.koshienData.seasonId = detail.data.seasonId;
							state.koshienData.leagueId = detail.data.leagueId;
							state.koshienData.SetContent(content);
							Singleton<SceneManager>.Instance.ChangeScene(resultScene, null, true);
						}, delegate(Metadata meta)
						{
							Singleton<SystemMessageManager>.Instance.HandleError(meta);
						});
					}
					else
					{
						if (resultScene == typeof(KoshienResultScene))
						{
							state.koshienData.seasonId = detail.data.seasonId;
							state.koshienData.leagueId = detail.data.leagueId;
						}
						Singleton<SceneManager>.Instance.ChangeScene(resultScene, null, true);
					}
				}, delegate(Metadata meta)
				{
					Singleton<SystemMessageManager>.Instance.HandleError(meta);
				});
				break;
			}
			case ShowcaseGameListItem.GameListItemButtonCode.ShowOtherTeam:
				ProfileServiceGenerated.New().GetState().ChangeSceneToTeamTop(data.otherTeam.id);
				break;
			case ShowcaseGameListItem.GameListItemButtonCode.ShowTeam:
				ProfileServiceGenerated.New().GetState().ChangeSceneToTeamTop(data.team.id);
				break;
			}
		}
	}
	
	private void OnGameListButtonClick()
	{
		if (!_isWaitForChangeScene)
		{
			_isTimer = false;
			_isWaitForChangeScene = true;
			// The game list replaces this scene without a history entry, while the history screen
			// below is added to history.
			StartCoroutine(CoChangeScene(typeof(GameListScene), false));
		}
	}
	
	private void OnHistoryButtonClick()
	{
		if (!_isWaitForChangeScene)
		{
			_isTimer = false;
			_isWaitForChangeScene = true;
			StartCoroutine(CoChangeScene(typeof(InterleagueGameHistoryScene), true));
		}
	}
	
	/// <summary>
	/// Waits for any running rebuild to finish, then one more frame, before changing scene; the
	/// guard flag is cleared only after the call.
	/// </summary>
	private IEnumerator CoChangeScene(Type t, bool isAddHistory = true)
	{
		while (_isUpdateList)
		{
			yield return 0;
		}
		yield return 0;
		Singleton<SceneManager>.Instance.ChangeScene(t, null, isAddHistory);
		_isWaitForChangeScene = false;
	}
	
	private void OnBackButtonClick()
	{
		if (!_isWaitForChangeScene)
		{
			_isTimer = false;
			_isWaitForChangeScene = true;
			StartCoroutine(CoBackToList());
		}
	}
	
	/// <summary>
	/// Same waiting as CoChangeScene, but goes back to the previous scene instead of opening a
	/// named one.
	/// </summary>
	private IEnumerator CoBackToList()
	{
		while (_isUpdateList)
		{
			yield return 0;
		}
		yield return 0;
		Singleton<SceneManager>.Instance.BackScene();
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
		// The global back button goes through the same guarded path as the on-screen back button.
		OnBackButtonClick();
	}

	protected override SceneRoot.FooterParam GetFooterParam()
	{
		CommonScene.FooterType footerType = CommonScene.FooterType.Center2;
		bool none = false;
		bool center = true;
		// Two footer buttons, history and today's games, both taken from _buttonAtlas.
		object[] buttonParams = new object[2];
		buttonParams[0] = new Button.ButtonParams("btn_sub_brown_txt_history", OnHistoryButtonClick, SeId.Button, false, _buttonAtlas, "btn_footer_brown", _buttonAtlas);
		buttonParams[1] = new Button.ButtonParams("btn_sub_txt_today_team_game_priority", OnGameListButtonClick, SeId.Button, false, _buttonAtlas, "btn_footer_priority", _buttonAtlas);
		return new SceneRoot.FooterParam(footerType, none, center, buttonParams);
	}
}
