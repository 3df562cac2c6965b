/*
 * Scene showing a finished game's progress: a scoreboard, phase tabs that slide a row of inning
 * pages, a play list and the weather. Each step fetches the selected game detail from the game
 * service again instead of keeping it. Init picks the starting tab, InitAsync subscribes the list
 * events, fills the scoreboard and selects the tab, and Format unsubscribes those same events. A
 * Koshien game that is not the final locks its first phase: tab 0 redirects, the pages start one
 * step left and both top buttons are disabled.
 */
using UnityEngine;
using System;
using Beltelio;
using Obtero;
using Obtero.Assets;
using Obtero.Service;
using Obtero.Logic;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Holoville.HOTween;

public class GameResultProgressScene : SceneRoot {
	[SerializeField]
	private Scoreboard _scoreboard;
	[SerializeField]
	private Button[] _scoreboardTabButton = new Button[4];
	[SerializeField]
	private TabController _scoreboardTab;
	[SerializeField]
	private TabController _inningTab;
	[SerializeField]
	private GameObject _inningTabItemRoot;
	[SerializeField]
	private GameObject[] _inningTabItems = new GameObject[4];
	[SerializeField]
	private ProgressList _progressList;
	[SerializeField]
	private Button _topButton;
	[SerializeField]
	private Button _scoreboardTopButton;
	[SerializeField]
	private GameWeather _gameWeather;
	/// <summary>
	/// Count of phase tabs. The tab button and inning page arrays are indexed from 0 to _phaseMax -
	/// 1.
	/// </summary>
	private readonly int _phaseMax = 4;
	/// <summary>
	/// Distance the page root moves per tab, so its x position is -_inningTabMoveX times the
	/// current tab index.
	/// </summary>
	private readonly float _inningTabMoveX = 320.0f;
	private int _currentInningTabIndex = 0;
	private Tweener _tweener = null;

	public override CommonScene.HeaderType GetHeaderType() {
		return CommonScene.HeaderType.Title;
	}

	public override string GetHeader() {
		return Localization.instance.Get("header_game_result_progress");
	}

	protected override CommonScene.NaviType GetNaviType() {
		return CommonScene.NaviType.OnlyBack;
	}

	public override void OnGlobalNaviBack() {
		Singleton<SceneManager>.Instance.BackScene();

	}

	public override void Awake() {
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
		// The phase tabs' buttons and inning pages, as the scene file filled them.
		for (int i = 0; i < _phaseMax; i++) { _scoreboardTabButton[i] = NGUITools.AddChild<Button>(gameObject); _inningTabItems[i] = NGUITools.AddChild<Transform>(_inningTabItemRoot).gameObject; }
		// as the scene file wired
		WireTaps("OnTapReplayButton");
	}

	/// <summary>
	/// True only for a Koshien game that is not the final. A null detail or null game data gives
	/// false.
	/// </summary>
	private bool IsKoshienGameWithNotFinal(GameState.GameDetailData detail) {
		return detail != null && detail.data != null && detail.data.IsKoshienGame() && !detail.data.IsKoshienFinalGame();
	}

	public override void Init() {
		base.Init();
		var detail = GameServiceGenerated.New().GetSelectedGameDetail();

		if(IsKoshienGameWithNotFinal(detail)) {
			_scoreboardTab.ChangeTabView(1);
			_currentInningTabIndex = 1;
			// Shifting the root one page left here matches _currentInningTabIndex = 1 before any
			// tween runs, because later moves are relative to this position.
			_inningTabItemRoot.transform.localPosition = new Vector3(_inningTabMoveX * -1, 0.0f, 0.0f);
			_scoreboardTopButton.IsEnabled = _topButton.IsEnabled = false;
		} else {
			_scoreboardTab.ChangeTabView(0);
			_currentInningTabIndex = 0;
			_scoreboardTopButton.IsEnabled = _topButton.IsEnabled = true;
		}
	}

	/// <summary>
	/// The error path for a missing detail still calls base.InitAsync, so loading completes while
	/// the dialog stays up. Pressing OK on that dialog goes to the my-page scene.
	/// </summary>
	public override void InitAsync(Action onComplete) {
		_progressList.onSelectPitcher += OnSelectPitcher;
		_progressList.onSelectBatter += OnSelectBatter;

		ScoreboardSetUp();

		var detail = GameServiceGenerated.New().GetSelectedGameDetail();

		if(detail == null) {
			Singleton<SystemMessageManager>.Instance.OpenDialog(
				Localization.instance.Get("game_start_error_detail_not_found_title"),
				Localization.instance.Get("game_start_error_detail_not_found_message"),
				SystemMessageManager.DialogButtonType.Ok, () => {
					Singleton<SceneManager>.Instance.ChangeScene<MyPageScene>();
				});

			base.InitAsync(onComplete);
			return;
		}

		if(IsKoshienGameWithNotFinal(detail)) {
			OnSelectScoreboardTab(1);
			_scoreboardTopButton.IsEnabled = _topButton.IsEnabled = false;
		} else {
			OnSelectScoreboardTab(0);
			_scoreboardTopButton.IsEnabled = _topButton.IsEnabled = true;
		}

		if(ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Revive_Weather)) {
			_gameWeather.Setup(detail.data);
		} else {
			_gameWeather.gameObject.SetActive(false);
		}

		base.InitAsync(onComplete);
	}

	public override void StartScene() {
		base.StartScene();
	}

	public override void Format() {
		_progressList.onSelectPitcher -= OnSelectPitcher;
		_progressList.onSelectBatter -= OnSelectBatter;

		base.Format();
	}

	private void ScoreboardSetUp() {
		var detail = GameServiceGenerated.New().GetSelectedGameDetail();

		// A duration of zero makes the scoreboard text appear at once. The default is restored at
		// the end of this method.
		ScoreboardTextPart.updateDuration = 0.0f;

		if(detail != null) {
			_scoreboard.SetName(GameInningType.BattingFirst, detail.GetTeamShortName(GameInningType.BattingFirst));
			_scoreboard.SetName(GameInningType.FieldFirst, detail.GetTeamShortName(GameInningType.FieldFirst));

			var gameData = detail.data;

			if(gameData != null) {
				_scoreboard.SetupPlayedData(detail, gameData.currentInning);
				_scoreboard.SetupPlayedDataHitAndErrorCount(detail, gameData.currentInning);

				// Phases after the one holding the current inning are disabled. For example, if
				// GetPhase returns 2, the loop runs for i = 3 and 4 and disables the buttons and
				// pages at indexes 2 and 3.
				var phase = GameState.GetPhase(gameData.currentInning);

				if(phase < _phaseMax) {
					for(var i = phase + 1; i <= _phaseMax; i ++) {
						_scoreboardTabButton[i - 1].IsEnabled = false;
						_inningTabItems[i - 1].SetActive(false);
					}
				}
			}
		}

		ScoreboardTextPart.updateDuration = ScoreboardTextPart.defaultUpdateDuration;
	}

    private void OnSelectScoreboardTab(int index) 
    {
		// On a non-final Koshien game, tab 0 is never shown. The call re-selects the current tab
		// if it is above 0 and otherwise does nothing.
		if(index == 0) {
			var detail = GameServiceGenerated.New().GetSelectedGameDetail();

			if(IsKoshienGameWithNotFinal(detail)) {
				if(_currentInningTabIndex > 0) {
					OnSelectScoreboardTab(_currentInningTabIndex);
				}

				return;
			}
		}

		_inningTab.ChangeTabView(index);
		OnSelectInningTab(index);
	}

	private void OnSelectInningTab(int index) {
		if(index == 0) {
			var detail = GameServiceGenerated.New().GetSelectedGameDetail();

			if(IsKoshienGameWithNotFinal(detail)) {
				return;
			}
		}

		if(_scoreboardTab.CurrentTab != index) {
			_scoreboardTab.ChangeTabView(index);
		}

		// The move is relative to the current position. Going from tab 0 to tab 2 gives moveCount
		// = -2, so the root slides 640 left over 0.3 seconds. An unfinished slide is completed
		// first so the relative offset starts from its end point.
		var moveCount = _currentInningTabIndex - index;

		if(_tweener != null && !_tweener.isComplete) {
			_tweener.Complete();
		}

		_tweener = HOTween.To(_inningTabItemRoot.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(_inningTabMoveX * moveCount, 0.0f, 0.0f), true).Ease(EaseType.EaseInOutSine));

		_currentInningTabIndex = index;
		// The list gets the one-based phase number, the same one the replay button passes to
		// GameState, so tab 0 shows phase 1.
		_progressList.RefreshList(index + 1);
	}

	private void OnTapReplayButton() {
		var detail = GameServiceGenerated.New().GetSelectedGameDetail();

		// Replay is ignored on the locked first phase. Otherwise it runs from the phase's first
		// inning to the lower of the phase's last inning and the game's current inning, with the
		// batting order shown.
		if(_currentInningTabIndex == 0 && IsKoshienGameWithNotFinal(detail)) {
			return;
		}

		var commonScene = Singleton<SceneManager>.Instance.GetScene<CommonScene>();
		detail.playStartInning = GameState.GetPhaseStartInning(_currentInningTabIndex + 1);
		var endInning = GameState.GetPhaseEndInning(_currentInningTabIndex + 1);

		if(endInning > detail.data.currentInning) {
			endInning = detail.data.currentInning;
		}

		detail.isPlayBattingOrder = true;
		commonScene.PlayGameScene(detail.data, endInning);
	}

	private delegate void LoadAvatarComplete();


	//選手選択
	private void ProfileDialogOpen(long playerId, GameData gameData) 
	{
        Singleton<SceneManager>.Instance.AddScene<ProfileDialogWindow>(null, new ProfileDialogWindow.ProfileDialogSetting(targetPlayerId: playerId, gameData: gameData));
	}

	private void OnSelectPitcher(object obj)
	{
		var item = (ProgressPitcherListItem.PitcherListItemParam)obj;
		if(item.gameData.isTutorialGame) return;//チュートリアルはスルー
		ProfileDialogOpen(item.pitcherData.playerId, item.gameData);
	}

	private void OnSelectBatter(object obj)
	{
		var item = (ProgressScoreBookListItem.ScorebookListItemParam)obj;
		if(item.gameData.isTutorialGame) return;//チュートリアルはスルー
		ProfileDialogOpen(item.gamePlayeData.playerId, item.gameData);
	}

}
