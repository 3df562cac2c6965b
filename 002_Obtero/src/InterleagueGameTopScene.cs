/*
 * Builds the interleague top screen: a character speech scene themed by the season and today's
 * weather, the block ranking button, the showcase game now in session if there is one, and a
 * button for the regular game top. InitAsync fetches the game list, then InitUI fills every widget
 * from GameState and reports completion. StartScene then either lets the character speak or, when
 * no showcase game is in session, shows an error dialog that leads to MyPageScene. The footer
 * buttons depend on the Enable_Revive_Weather function. Taps on the showcase item open the game,
 * member selection, a result or a team page, and most scene changes go through
 * ChangeSceneFromInterleagueTop, which always adds history.
 */
using Obtero;
using System;
using Beltelio;
using Obtero.Common;
using Obtero.Service;
using Obtero.Models.Data;
using Obtero.Logic;
using Obtero.Assets;
using Obtero.Models.Data.Response;
using Obtero.Models.State;
using UnityEngine;
using static Obtero.Const;

public class InterleagueGameTopScene : TransitionSceneRoot
{
	[SerializeField]
	private GameTopInterleagueBlockRankingButton _interleagueBlockRankingButton;
	
	[SerializeField]
	private GameObject _interleagueInfoButton;
	
	[SerializeField]
	private ShowcaseGameListItem _gameListItem;
	
	[SerializeField]
	private GameTopTicketButton _gameTopButton;
	
	[SerializeField]
	private ShirinkWidthLabel _myBlockGameName;
	
	/// <summary>
	/// Filled in InitUI with the character, background bundle, atlas and sprite before it is passed
	/// to Setup.
	/// </summary>
	[SerializeField]
	private CharacterSerifScene.Param _characterSerifParam;

	[SerializeField]
	private BarWithTitle.Param _barWithTitleParam;

	/// <summary>
	/// Found in InitUI and used by StartGameScene, so StartScene relies on InitUI having run first.
	/// </summary>
	private CharacterSerifScene _characterSerif;

	[SerializeField]
	private UIAtlas _buttonAtlas;

	[SerializeField]
	private GameObject _gameRoot;

	[SerializeField]
	private GameObject _nogameRoot;

	public override BgmId bgmId
	{
		get
		{
			return BgmId.Common;
		}
	}

	public override void Awake()
	{
		// The header, navigation and the character's speech bar come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene", "CharacterSerifScene" };
		base.Awake();
		// as the scene file wired
		WireTaps("OnRankingButtonClick", "OnGameTopButtonClick", "OnTapLobiButton");
		// The game top button is wired through its own object; OnTapGameTopButton and
		// OnGameTopButtonClick behave the same.
		WireTaps(new GameObject[] { _gameTopButton.gameObject }, new string[] { "OnTapGameTopButton" });
	}

	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}
	
	public override string GetHeader()
	{
		return string.Empty;
	}

	protected override SceneRoot.FooterParam GetFooterParam()
	{
		// With the weather function on, the footer has three icon buttons: today's games,
		// interleague details and the weather report. Otherwise it has two text buttons: today's
		// games and the schedule.
		if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Revive_Weather))
		{
			CommonScene.FooterType footerType = CommonScene.FooterType.Center2;
			bool weatherIsScroll = false;
			bool weatherUseLine = true;
			object[] buttonParams = new object[3];
			buttonParams[0] = new Button.ButtonParams(null, OnGameListButtonClick, SeId.Button, false, null, "btn_game_today", _buttonAtlas);
			buttonParams[1] = new Button.ButtonParams(null, OnTapInterleagueInfo, SeId.Button, false, null, "btn_details", _buttonAtlas);
			buttonParams[2] = new Button.ButtonParams(null, OnWeatherReportButtonClick, SeId.Button, false, null, "btn_news_02", _buttonAtlas);
			return new SceneRoot.FooterParam(footerType, weatherIsScroll, weatherUseLine, buttonParams);
		}
		else
		{
			CommonScene.FooterType scheduleFooterType = CommonScene.FooterType.Center2;
			bool scheduleIsScroll = false;
			bool scheduleUseLine = true;
			object[] buttonParams2 = new object[2];
			buttonParams2[0] = new Button.ButtonParams("btn_sub_txt_todaygame", OnGameListButtonClick, SeId.Button, false, _buttonAtlas);
			buttonParams2[1] = new Button.ButtonParams("btn_txt_compe-schedule", OnGameScheduleClick, SeId.Button, false, _buttonAtlas);
			return new SceneRoot.FooterParam(scheduleFooterType, scheduleIsScroll, scheduleUseLine, buttonParams2);
		}
	}
	
	public override bool triggerGC
	{
		get
		{
			return true;
		}
	}

	public override void InitAsync(Action onComplete)
	{
		GameServiceGenerated instance = GameServiceGenerated.New();
		instance.List(delegate
		{
			// If the scene was destroyed while waiting, InitUI is skipped and onComplete is never
			// called.
			if (!isDestroiedObject)
			{
				InitUI(delegate
				{
					base.InitAsync(onComplete);
				});
			}
		}, delegate(Metadata meta)
		{
			// On failure completion is reported before the error is shown, so the scene opens with
			// its widgets unfilled.
			base.InitAsync(onComplete);
			Singleton<SystemMessageManager>.Instance.HandleError(meta);
		});
	}
	
	/// <summary>
	/// Format templates for the background: {0} takes the season's Koshien design number or today's
	/// weather name.
	/// </summary>
	const string _interleagueGameBGName = "bg_showcase_{0}";
	
	const string _interleagueBGAssetBundleName = "season_design_background_game_top_inter_league_{0}";

	const string _interleagueBGAtlasName = "GameTopInterleagueBg{0}CompressedAtlas";
	
	public void InitUI(Action onComplete)
	{
		GameState state = GameServiceGenerated.New().GetState();
		var playGame = state.GetInSessionShowcaseGameCheckTime();
		_characterSerif = Singleton<SceneManager>.Instance.GetScene<CharacterSerifScene>();
		NpcData npc = MasterDataManager.GetNpc(112);
		_characterSerifParam.characterId = npc.id;
		_characterSerifParam.backgroundAssetBundleName = string.Format(_interleagueBGAssetBundleName, MasterDataManager.currentSeason.GetKoshienDesignNumber());
		WeatherAttribute todayWeather = MyUserData.Instance.todayWeather;
		// The atlas name keeps the weather name's case, while the sprite name below lowercases it.
		_characterSerifParam.backgroundAtlasName = string.Format(_interleagueBGAtlasName, todayWeather.ToString());
		_characterSerifParam.backgroundSpriteName = string.Format(_interleagueGameBGName, todayWeather.ToString().ToLower());
		_characterSerif.Setup(_characterSerifParam, npc.name, _barWithTitleParam);
		string blockName = string.Empty;
		// blockName stays empty when there is no game or the game has no team, so the title reads
		// with a blank block name.
		if (playGame != null && playGame.team != null)
		{
			blockName = playGame.team.blockName;
		}
		_myBlockGameName.text = string.Format(Localization.instance.Get("interleague_game_top_game_name"), blockName);
		// Exactly one of the two roots is shown, depending on whether a showcase game is in
		// session.
		_gameRoot.gameObject.SetActive(playGame != null);
		_nogameRoot.gameObject.SetActive(playGame == null);
		if (playGame != null)
		{
			_gameListItem.gameObject.SetActive(true);
			_gameListItem.SetUp(new ShowcaseGameListItem.Param(playGame, OnClickDataListButton, playGame));
		}
		_interleagueBlockRankingButton.SetUp(state.block, state.interleagueBlockRanking);
		// The info button is hidden when the weather function is on, because the footer then
		// carries a details button for OnTapInterleagueInfo.
		_interleagueInfoButton.SetActive(!ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Revive_Weather));
		// The game top button gets the regular in-session game, which is separate from the
		// showcase game above.
		var gameData = state.GetInSessionGameCheckTime();
		_gameTopButton.SetUp(gameData);
		ChangeHeader(false, string.Empty);
		if (onComplete != null)
		{
			onComplete();
		}
	}
	
	private void OnClickDataListButton(ShowcaseGameListItem.GameListItemButtonCode code, GameData data)
	{
		// Unlike the list scene, there is no guard against repeat taps here.
		switch (code)
		{
		case ShowcaseGameListItem.GameListItemButtonCode.ShowMember:
		{
			// Goes through PlayGameSceneFromInterleagueTop, which selects the game in GameState
			// before starting it.
			PlayGameSceneFromInterleagueTop(data, default(int?), typeof(InterleagueGameTopScene), true);
			break;
		}
		case ShowcaseGameListItem.GameListItemButtonCode.ShowGame:
		case ShowcaseGameListItem.GameListItemButtonCode.ShowResult:
		{
			PlayGameSceneFromInterleagueTop(data, default(int?), typeof(InterleagueGameTopScene), false);
			break;
		}
		case ShowcaseGameListItem.GameListItemButtonCode.ShowResultDetail:
		{
			GameState state = GameServiceGenerated.New().GetState();
			GameState.GameDetailData detail = state.SelectGame(data);
			GameService gameService = GameServiceGenerated.New();
			gameService.Detail(data.id, 0, delegate
			{
				Type resultScene = detail.GetResultScene();
				// Same Koshien handling as in the list scene: tournament data is fetched only for
				// a current-season Koshien game, and the scene changes after it is stored.
				if (detail.data.koshienGame != null && detail.data.koshienGame.seasonId == MasterDataManager.currentSeason.id)
				{
					KoshienServiceGenerated koshienService = KoshienServiceGenerated.New();
					koshienService.KoshienTournament(detail.data.seasonId, detail.data.leagueId, delegate(KoshienTournamentResponse content)
					{
						state.koshienData.seasonId = detail.data.seasonId;
						state.koshienData.leagueId = detail.data.leagueId;
						state.koshienData.SetContent(content);
						ChangeSceneFromInterleagueTop(resultScene);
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
					ChangeSceneFromInterleagueTop(resultScene);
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
	
	public override void StartScene()
	{
		base.StartScene();
		StartGameScene();
	}
	
	private void StartGameScene()
	{
		GameState state = GameServiceGenerated.New().GetState();
		// Checks the session again at scene start, since the game may have ended after InitUI ran.
		GameData playGame = state.GetInSessionShowcaseGameCheckTime();
		if (playGame == null)
		{
			Singleton<SystemMessageManager>.Instance.OpenDialog(Localization.instance.Get("interleague_game_error_not_found_title"), Localization.instance.Get("interleague_game_error_not_found_message"), SystemMessageManager.DialogButtonType.Ok, delegate
			{
				// The dialog does not reload MyPageScene when it is already the main scene.
				if (Singleton<SceneManager>.Instance.currentMainScene != typeof(MyPageScene))
				{
					Singleton<SceneManager>.Instance.ChangeScene(typeof(MyPageScene), null, true);
				}
			});
		}
		else
		{
			string blockName = string.Empty;
			if (playGame != null && playGame.team != null)
			{
				blockName = playGame.team.blockName;
			}
			_characterSerif.Appear(string.Format(Localization.instance.Get("interleague_game_top_serif"), blockName), null);
		}
	}
	
	private void OnGameListButtonClick()
	{
		ChangeSceneFromInterleagueTop(typeof(InterleagueGameListScene));
	}

	private void OnRankingButtonClick()
	{
		// During an interleague season the ranking opens on the interleague block view; otherwise
		// it opens with no ranking parameter.
		if (MasterDataManager.currentSeason.IsInterleague())
		{
			ChangeSceneFromInterleagueTop(typeof(TeamRankingScene), TeamRankingScene.RankingType.InterleagueBlock);
		}
		else
		{
			ChangeSceneFromInterleagueTop(typeof(TeamRankingScene));
		}
	}
	
	private void OnGameScheduleClick()
	{
		if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Revive_Weather))
		{
			ChangeSceneFromInterleagueTop(typeof(GameScheduleScene));
		}
		else
		{
			ChangeSceneFromInterleagueTop(typeof(LegacyGameScheduleScene));
		}
	}

	private void OnTapGameTopButton()
	{
		// Going back instead of opening GameTopScene again keeps that scene from being stacked
		// twice in history.
		if (Singleton<SceneManager>.Instance.previousMainScene == typeof(GameTopScene))
		{
			Singleton<SceneManager>.Instance.BackScene();
		}
		else
		{
			ChangeSceneFromInterleagueTop(typeof(GameTopScene));
		}
	}

	private void OnTapLobiButton()
	{
		// The block's lobiGroupUid is handed to Application.OpenURL as it is.
		Application.OpenURL(MyUserData.Instance.GetBlockData().lobiGroupUid);
	}

	private void OnTapInterleagueInfo()
	{
		// With no current interleague event, a dialog says the event page is out of date instead
		// of changing scene.
		var eventData = MasterDataManager.GetCurrentInterleagueEvent();
		if(eventData != null)
		{
			Singleton<SceneManager>.Instance.ChangeScene<EventAssetBundleViewScene>(eventData.id);
		}
		else
		{
			Singleton<SystemMessageManager>.Instance.OpenDialog(Localization.instance.Get("interleague_event_page_out_of_date_title"), Localization.instance.Get("interleague_event_page_out_of_date_message"));
		}
	}

	private void OnWeatherReportButtonClick()
	{
		ChangeSceneFromInterleagueTop(typeof(WeeklyWeatherReportScene));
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
		// BackScene returns false when there is nothing to go back to, and the scene then falls
		// back to TownScene.
		if (!Singleton<SceneManager>.Instance.BackScene())
		{
			ChangeSceneFromInterleagueTop(typeof(TownScene));
		}
	}
	
	/// <summary>
	/// The game is selected in GameState even when CommonScene is missing, in which case nothing
	/// else happens.
	/// </summary>
	public void PlayGameSceneFromInterleagueTop(GameData item, int? playEndInning = default(int?), Type playStartScene = null, bool isDecideMemberOnly = false, bool isReplay = false)
	{
		GameState state = GameServiceGenerated.New().GetState();
		state.SelectGame(item);
		CommonScene scene = Singleton<SceneManager>.Instance.GetScene<CommonScene>();
		if (scene != null)
		{
			scene.PlayGameScene(item, playEndInning, playStartScene, isDecideMemberOnly, isReplay);
		}
	}
	
	/// <summary>
	/// ゲームトップから別シーンにいくための関数
	/// </summary>
	private void ChangeSceneFromInterleagueTop(Type t, object param = null)
	{
		// param goes to the target scene unchanged; TeamRankingScene, for example, receives a
		// RankingType.
		Singleton<SceneManager>.Instance.ChangeScene(t, param, true);
	}
	
	private void OnGameTopButtonClick()
	{
		if (Singleton<SceneManager>.Instance.previousMainScene == typeof(GameTopScene))
		{
			Singleton<SceneManager>.Instance.BackScene();
		}else
		{
			ChangeSceneFromInterleagueTop(typeof(GameTopScene), null);
		}
	}
}
