/*
 * Shows the outcome of the selected game and sends taps on the result screen to follow-up screens.
 * InitAsync reads the selected game from the game service state and turns away a missing game or
 * one the user may not view. Otherwise it builds the screen through InitView, either at once or,
 * in the first-game tutorial, after a server checkpoint and two scripted talks. InitView switches
 * panels by game type, by whether the game is the user's own, and by the showcase and
 * live-watching flags, then fills the scoreboard, rankings, weather and share button from the same
 * state. Each InitAsync path passes onComplete to base.InitAsync once, either directly or from a
 * service callback.
 */
using UnityEngine;
using System.Linq;
using System;
using Beltelio;
using Beltelio.Util;
using Obtero;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

public class GameResultScene : SceneRoot {
	private enum Views {
		Result = 1,
		Score,
		Progress,
	}
	/// <summary>
	/// Shown for games that are not interleague. InitView keeps exactly one of _headline and
	/// _interleagueHeadline active.
	/// </summary>
	[SerializeField]
	private GameResultHeadline _headline;
	
	/// <summary>リーグvsリーグ対決時の接戦度とスコア</summary>
	[SerializeField]
	private GameResultHeadline _interleagueHeadline;

	[SerializeField]
	private GameResultScoreboard _resultScoreboard;

	[SerializeField]
	private GameResultMyScore _myScore;

	[SerializeField]
	private GameResultLeagueRanking _leagueRanking;

	[SerializeField]
	private GameObject _tournament;

	[SerializeField]
	private GameObject _practiceGame;

	[SerializeField]
	private GameResultYellBattle _yellBattle;

	[SerializeField]
	private GameResultLiveWatching _liveWatching;

	/// <summary>リーグ対抗戦時の対戦時執り行われた応援合戦表示</summary>
	[SerializeField]
	private GameResultLiveWatching _waveLiveWatching;

	[SerializeField]
	private GameResultHeadlineDataView _headlineDataView;

	[SerializeField]
	private Button _timelineButton;

	[SerializeField]
	private GameObject _myGameRoot;

	/// <summary>
	/// 自分の試合の場合: 数字を表示するビュー
	/// 静馬戦の場合: プレイヤー達が応援に来てくれたメッセージを表示するビュー
	/// </summary>
	[SerializeField]
	private GameObject _myGameStatus;
	
	/// <summary>リーグ対抗リーグ戦結果出力</summary>
	[SerializeField]
	private GameObject _myGameShowcaseStatus;

	/// <summary>リーグ対抗リーグ戦対戦表示</summary>
	[SerializeField]
	private InterleagueAudiencePanel _showcaseAudiencePanel;

	[SerializeField]
	private GameObject _audienceRoot;

	[SerializeField]
	private InterleagueAudiencePanel _audiencePanel;

	/// <summary>リーグ対戦時のブロック順位表示</summary>
	[SerializeField]
	private GameResultBlockRanking _blockRanking;

	/// <summary>応援合戦の波数を表示</summary>
	[SerializeField]
	private NumberImage _waveCount;

	/// <summary>静馬戦静馬の波数を表示</summary>
	[SerializeField]
	private NumberImage _waveCountLiveWatching;

	/// <summary>YELL戦を表示する要素のGameObject</summary>
	[SerializeField]
	private GameObject _yellBattleRoot;

	/// <summary>静馬戦を表示する要素のGameObject</summary>
	[SerializeField]
	private GameObject _liveWatchingRoot;
	
	/// <summary>応援合戦を表示する要素のGameObject</summary>
	[SerializeField]
	private GameObject _waveBattleRoot;
	
	/// <summary>応援合戦時の静馬を表示する要素のGameObject</summary>
	[SerializeField]
	private GameObject _waveLiveWatchingRoot;

	/// <summary>新聞バナーコンポーネント</summary>
	[SerializeField]
	private GameResultNewsPaperBanner _newsBanner;
	
	/// <summary>フェイスブックシェアのボタン</summary>
	[SerializeField]
	private Button _fbbutton;

	/// <summary>試合天気表示コンポーネント</summary>
	[SerializeField]
	private GameWeather _gameWeather;

	/// <summary>試合天気のセット先</summary>
	[SerializeField]
	private Transform _defalutGameWeatherRoot;
	[SerializeField]
	private Transform _interleagueGameWeatherRoot;


	static System.Action enter_cb = null;
	static System.Action leave_cb = null;
	static SceneManager.OnFinishLoadingOnce loadComplete_cb = null;

	public override bool triggerGC { get { return true; } }

	protected override CommonScene.NaviType GetNaviType(){ return CommonScene.NaviType.NaviWithBack; } 
	public override CommonScene.NaviTab GetNaviTab(){ return CommonScene.NaviTab.Town; }
	/// <summary>
	/// Drops the latest history entry, then changes to the scene recorded as the place play
	/// started. If no scene was recorded, it goes to the game top scene.
	/// </summary>
	public override void OnGlobalNaviBack(){
		GameState.GameDetailData detailData = GameServiceGenerated.New().GetSelectedGameDetail();
		Beltelio.Singleton<SceneManager>.Instance.RemoveLastHistory();
		if (detailData.playStartScene != null) {
			Beltelio.Singleton<SceneManager>.Instance.ChangeScene(detailData.playStartScene.ToString(), null, false);
		}
		else {
			Beltelio.Singleton<SceneManager>.Instance.ChangeScene<GameTopScene> (null, false);
		}
	}

	public override BgmId bgmId { get { return BgmId.Common; } }

	public override void Awake ()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake ();
		// as the scene file wired
		WireTaps("OnTapGameProgressButton", "OnTapMemberListButton", "OnCommandHistory", "OnCommandWaveHistory", "OnListButtonClick", "OnTapLiveWatchingHelpButton");
		// Each GameObject is paired with the handler name at the same index, so the two arrays
		// must keep the same length and order.
		WireTaps(new GameObject[] { _tournament, _fbbutton.gameObject }, new string[] { "OnTapTournamentButton", "OnTapShareFb" });
		_timelineButton.onClicked = OnTapTimelineButton;
	}

	public override void InitAsync (Action onComplete)
	{
		GameState state = GameServiceGenerated.New().GetState();
		GameState.GameDetailData detail = state.selectedGame;
		// A missing selected game cannot be shown. The dialog's OK goes to my page, and
		// base.InitAsync is still called right away, behind the dialog.
		if (detail == null) {
			Beltelio.Singleton<SystemMessageManager>.Instance.OpenDialog(
				Localization.instance.Get("game_start_error_detail_not_found_title"),
				Localization.instance.Get("game_start_error_detail_not_found_message"),
				SystemMessageManager.DialogButtonType.Ok,
				() => {
					Beltelio.Singleton<SceneManager>.Instance.ChangeScene<MyPageScene>();
				},
				SeId.Button
			);
			base.InitAsync(onComplete);
			return;
		}
		else if( detail.IsMyGame() == false && detail.isInterleagueShowcase == false && detail.data.IsKoshienGame() == false )
		{
			// The alpha shield blocks input until the dialog's OK leads back a scene. If BackScene
			// reports false, the code changes to my page and hides the shield directly instead of
			// waiting for the callback.
			Beltelio.Singleton<ShieldManager>.Instance.DisplayAlphaShield( 1.0f, 0.0f, null );
			Beltelio.Singleton<SystemMessageManager>.Instance.OpenDialog(
				Localization.instance.Get("game_result_error_detail_not_my_game_title"),
				Localization.instance.Get("game_result_error_detail_not_my_game_message"),
				SystemMessageManager.DialogButtonType.Ok,
				() => 
			{
				if( Beltelio.Singleton<SceneManager>.Instance.BackScene(()=>{ Beltelio.Singleton<ShieldManager>.Instance.HideAlphaShield(); } ) == false )
				{
					Beltelio.Singleton<SceneManager>.Instance.ChangeScene<MyPageScene>();
					Beltelio.Singleton<ShieldManager>.Instance.HideAlphaShield();
				}
			},
			SeId.Button
			);
			base.InitAsync(onComplete);
			return;
		}

		BlockDetailData blockData = detail.block;

		//チュートリアルは特別対応
		if( MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FirstTimeGame) )
		{
			// The window shield stays up through both talks. It is hidden only when the AfterGame
			// checkpoint succeeds or when either checkpoint fails.
			Beltelio.Singleton<ShieldManager>.Instance.DisplayWindowShield();

			TutorialServiceGenerated.New().PassCheckPointUser (TutorialService.CheckPoint.GameResult ,
			(TutorialServiceGenerated.OnSuccessPassCheckPointUser)(() => {
				TutorialServiceGenerated.New().GameFooterInfo();
				this.InitView(detail, blockData);

				// Both talk steps share one story maker, and each step calls NewStoryData before
				// adding its lines.
				CharacterStoryMaker storyMaker = new CharacterStoryMaker(201, CharacterType.Cutie, CharacterStanding.Left);

				//対話開始
				Task<object> task = new Task<object>();
				// This talk closes manually, and its step reports success only when the button in
				// buttonParam is pressed.
				task.Add((callbacks, lastResult) => {

					storyMaker.NewStoryData();
					storyMaker.AddSerif(Localization.instance.Get("tut_serif_first_game_result_before_1"), CharacterExpression.Joy);
					StoryData storyData = storyMaker.GetStoryData();

					Button.ButtonParamsForLabelText buttonParam = new Button.ButtonParamsForLabelText(Localization.instance.Get("tut_button_first_game_result_before"), null, () => {
						callbacks.onFinish(Metadata.CreateSuccess());
					});
					TalkLargeScene.Open(storyData, closeType:TalkSceneBase.CloseType.Manual, shield:true, buttonParams:buttonParam);
				});

				// This talk closes automatically, and its step reports success from the talk's
				// completion callback rather than from the button.
				task.Add((callbacks, lastResult) => {

					storyMaker.NewStoryData();
					storyMaker.AddSerif(Localization.instance.Get("tut_serif_first_game_result_after_1"), CharacterExpression.Joy);
					storyMaker.AddSerif(Localization.instance.Get("tut_serif_first_game_result_after_2"), CharacterExpression.Normal);
					StoryData storyData = storyMaker.GetStoryData();

					Button.ButtonParamsForLabelText buttonParam = new Button.ButtonParamsForLabelText(Localization.instance.Get("tut_button_first_game_result_after"));
					TalkBase.TalkCompleteDelegate onCompleted = delegate () {
						callbacks.onFinish(Metadata.CreateSuccess());
					};
					TalkLargeScene.Open(storyData, onComplete:onCompleted, closeType:TalkSceneBase.CloseType.Auto, shield:true, buttonParams:buttonParam);
				});


				// タスク終了時に一連の処理を行う
				task.OnFinish(()=>{

					// passCheckPoint
					TutorialServiceGenerated.New().PassCheckPointUser (TutorialService.CheckPoint.AfterGame ,
					(TutorialServiceGenerated.OnSuccessPassCheckPointUser)(() => {
						Beltelio.Singleton<ShieldManager>.Instance.HideWindowShield();
						TutorialServiceGenerated.New().CompleteTutorialGame();
						Beltelio.Singleton<SceneManager>.Instance.ChangeScene<TownScene>();
					}),
					(AbstractService.OnFailure)((Metadata metadata) => {
						Beltelio.Singleton<ShieldManager>.Instance.HideWindowShield();
						Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
					}));
				});
				
				// The task starts inside the same success callback, just before base.InitAsync is
				// called.
				task.Start();

				base.InitAsync(onComplete);
			}), 
			(AbstractService.OnFailure)((Metadata metadata) => {
				Beltelio.Singleton<ShieldManager>.Instance.HideWindowShield();
				Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
				base.InitAsync(onComplete);
			}));

			
		}
		else if (detail.isTutorialGame) {
			InitView(detail, blockData);
			base.InitAsync(onComplete);
		}
		else {
			InitView(detail, blockData);
			base.InitAsync(onComplete);
		}
	}

	/// <summary>
	/// Later steps read state that earlier steps set. FbShareInit reads the timeline button's
	/// enabled flag and whether the showcase status and audience panels are active, so those must
	/// be settled before it runs.
	/// </summary>
	private void InitView(GameState.GameDetailData detail, BlockDetailData blockData) {
		
		GameState state = GameServiceGenerated.New().GetState();
		if (detail != null) {
			_headline.gameObject.SetActive(!detail.isInterleague);
			_interleagueHeadline.gameObject.SetActive(detail.isInterleague);
			// Both headlines get the user's side total first and the opposing side total second,
			// each counted up to the current inning.
			if (detail.isInterleague) {
				_interleagueHeadline.SetUp(
					detail,
					 detail.GetScoreTotal(detail.identityGameInningType, detail.data.currentInning), 
					 detail.GetScoreTotal(detail.identityGameInningType.Reverse(), detail.data.currentInning)
				);
			}
			else {
				_headline.SetUp(
					detail,
					 detail.GetScoreTotal(detail.identityGameInningType, detail.data.currentInning), 
					 detail.GetScoreTotal(detail.identityGameInningType.Reverse(), detail.data.currentInning)
				);
			}
		}

		GameScoreboardSetUp(detail);

		if (detail != null) {
			// Own games show the personal status block, or its showcase version, plus the user's
			// score. Other viewable games show the audience panel instead.
			if (detail.IsMyGame()) {
				_myGameRoot.SetActive(true);
				_audienceRoot.SetActive(false);
				_myGameStatus.SetActive(!detail.isInterleagueShowcase);
				_myGameShowcaseStatus.SetActive(detail.isInterleagueShowcase);

				if (detail.isInterleagueShowcase) {
					_showcaseAudiencePanel.Setup(detail);
				}

				MyScoreSetUp(detail);
			}
			else {
				_myGameRoot.SetActive(false);
				_audienceRoot.SetActive(true);
				_audiencePanel.Setup(detail);
			}

			// Chooses which of the practice marker, tournament button, league ranking and block
			// ranking is visible. Normal fills the league ranking from season rankings, and
			// Interleague fills the same view from interleague rankings with the interleague flag
			// set. A type not listed here leaves all four as the scene had them.
			switch(detail.data.type) {
				case GameData.GameType.Normal:
					_practiceGame.SetActive(false);
					_tournament.SetActive(false);
					_leagueRanking.gameObject.SetActive(true);
					_blockRanking.gameObject.SetActive(false);
					LeagueRankingSetUp(state, blockData);
					break;
				case GameData.GameType.Interleague:
					_practiceGame.SetActive(false);
					_tournament.SetActive(false);
					_leagueRanking.gameObject.SetActive(true);
					_blockRanking.gameObject.SetActive(false);
					InterleagueRankingSetUp( state, blockData );
					break;
				case GameData.GameType.Koshien:
					_practiceGame.SetActive(false);
					_tournament.SetActive(true);
					_leagueRanking.gameObject.SetActive(false);
					_blockRanking.gameObject.SetActive(false);
					break;
				case GameData.GameType.Practice:
					_practiceGame.SetActive(true);
					_tournament.SetActive(false);
					_leagueRanking.gameObject.SetActive(false);
					_blockRanking.gameObject.SetActive(false);
					break;
				case GameData.GameType.InterleagueShowcase:
					_practiceGame.SetActive(false);
					_tournament.SetActive(false);
					_leagueRanking.gameObject.SetActive(false);
					_blockRanking.gameObject.SetActive(true);
					
					BlockRankingSetUp( state, blockData );
					break;
			}
			// Showcase games show the wave battle. The live-watching wave view is used only when
			// live watching is enabled and the game is the user's own; otherwise only the wave
			// count is shown.
			if (detail.isInterleagueShowcase) {
				_yellBattleRoot.SetActive(false);
				_liveWatchingRoot.SetActive(false);
				if (detail.isEnabledLiveWatching && detail.IsMyGame()) {
					_waveBattleRoot.SetActive(false);
					_waveLiveWatchingRoot.SetActive(true);
					_waveCountLiveWatching.SetNumber(detail.identityWaveCount);
					_waveLiveWatching.SetUp(detail);
				}
				else {
					_waveBattleRoot.SetActive(true);
					_waveLiveWatchingRoot.SetActive(false);

					_waveCount.SetNumber(detail.identityWaveCount);
				}
			}
			else {
				// Other games hide both wave views and show either the live-watching panel or the
				// yell battle, never both.
				_waveBattleRoot.SetActive(false);
				_waveLiveWatchingRoot.SetActive(false);

				if (detail.isEnabledLiveWatching) {
					_yellBattleRoot.SetActive(false);
					_liveWatchingRoot.SetActive(true);
					_liveWatching.SetUp(detail);
				}
				else {
					_yellBattleRoot.SetActive(true);
					_liveWatchingRoot.SetActive(false);
					_yellBattle.SetUp(detail);
				}
			}
		}

		_headlineDataView.SetUp (detail);

		if (detail != null && detail.isTutorialGame) {
			_timelineButton.IsEnabled = false;
		}
		else if (detail != null && detail.IsMyGame()) {
			// The timeline stays open until 05:00 the day after the game. A game played at 19:30
			// keeps it open until 05:00 the next morning. A game played at 02:00 also closes at
			// 05:00 the next day, about 27 hours later.
			DateTime playAt = detail.data.playAt;
			DateTime nextDayEnd = new DateTime (playAt.Year, playAt.Month, playAt.Day, 5, 0, 0);
			nextDayEnd = nextDayEnd.AddDays (1.0);
			Debug.Log (nextDayEnd.ToString ());
			_timelineButton.IsEnabled = DateTimeUtil.Now < nextDayEnd;
		}
		else {
			_timelineButton.IsEnabled = false;
		}

		// 新聞バナー
		_newsBanner.SetUp(detail.data.type);

		// FBシェア
		FbShareInit(detail);

		// 試合天気の表示を行う
		if (detail == null || detail.isTutorialGame || ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Revive_Weather) == false) {
			_gameWeather.gameObject.SetActive(false);
		}
		else {
			ShowGameWeather(detail);
		}

	}

	/// <summary>
	/// Fills team short names, per-inning data from inning 1 through the current inning, and both
	/// sides' totals over the same range, so the totals match the innings shown.
	/// </summary>
	private void GameScoreboardSetUp(GameState.GameDetailData detail) {
		if (detail != null) {
			GameData gameData = detail.data;
			_resultScoreboard.SetTeamName(GameInningType.BattingFirst, detail.GetTeamShortName(GameInningType.BattingFirst));
			_resultScoreboard.SetTeamName(GameInningType.FieldFirst, detail.GetTeamShortName(GameInningType.FieldFirst));

			_resultScoreboard.SetupPlayedData(detail, 1, gameData.currentInning);
			_resultScoreboard.SetTotalScore(GameInningType.BattingFirst, detail.GetScoreTotal(GameInningType.BattingFirst, gameData.currentInning));
			_resultScoreboard.SetTotalScore(GameInningType.FieldFirst, detail.GetScoreTotal(GameInningType.FieldFirst, gameData.currentInning));
		}
	}

	private void MyScoreSetUp(GameState.GameDetailData detail) {
		if (detail != null) {
			PlayerLargeData mainPlayer = MyUserData.Instance.mainPlayer;
			// Finds the main player's data in this game by the main player's id.
			GamePlayerData playerData = detail.GetGamePlayerData( mainPlayer.id );

			_myScore.SetUp(mainPlayer.name, mainPlayer.avatarId, playerData);
		}
	}

	private void LeagueRankingSetUp(GameState state, BlockDetailData blockData) {
		TeamRankingWithTotalCountData teamRankings = state.seasonTeamRanking;
		_leagueRanking.SetUp( teamRankings, blockData, false );
	}

	/// <summary>
	/// Uses the same league ranking view as LeagueRankingSetUp, but with interleague team rankings
	/// and the flag set to true.
	/// </summary>
	private void InterleagueRankingSetUp( GameState state, BlockDetailData blockData)
	{
		TeamRankingWithTotalCountData teamRankings = state.interleagueTeamRanking;
		_leagueRanking.SetUp(teamRankings, blockData, true);
	}

	private void BlockRankingSetUp( GameState state, BlockDetailData blockData)
	{
		BlockRankingWithTotalCountData blockRankings = state.interleagueBlockRanking;
		_blockRanking.SetUp(blockRankings, blockData);
	}

	private void ShowGameWeather(GameState.GameDetailData detailData) {
		// SetParent keeps the world position by default, which changes the local values. Saving
		// and restoring the local position and scale keeps the weather at the same offset and size
		// inside whichever root it moves to.
		Vector3 lp = _gameWeather.transform.localPosition;
		Vector3 s = _gameWeather.transform.localScale;
		if (detailData.isInterleague) {
			_gameWeather.transform.SetParent(_interleagueGameWeatherRoot);
		}
		else {
			_gameWeather.transform.SetParent(_defalutGameWeatherRoot);
		}
		_gameWeather.transform.localPosition = lp;
		_gameWeather.transform.localScale = s;
		_gameWeather.Setup(detailData.data);
	}

	void OnListButtonClick() {
		Beltelio.Singleton<SceneManager>.Instance.ChangeScene<GameListScene>();
	}

	private void OnTapGameProgressButton() {
		Beltelio.Singleton<SceneManager>.Instance.ChangeScene<GameResultProgressScene>();
	}

	private void OnTapMemberListButton() {
		Beltelio.Singleton<SceneManager>.Instance.ChangeScene<GameResultMemberListScene>();
	}

	/// <summary>
	/// Reads the selected game fresh from the service state and passes it to the yell battle result
	/// scene as its argument.
	/// </summary>
	void OnCommandHistory () {
		GameState state = GameServiceGenerated.New().GetState();
		GameState.GameDetailData detail = state.selectedGame;

		Beltelio.Singleton<SceneManager>.Instance.ChangeScene<GameYellBattleResultScene>(detail);
	}

	void OnCommandWaveHistory ()
	{
		GameState state = GameServiceGenerated.New().GetState();
		GameState.GameDetailData detail = state.selectedGame;
		Beltelio.Singleton<SceneManager>.Instance.ChangeScene<GameWaveBattleResultScene> (detail);
	}

	void OnTapTimelineButton() {
		Beltelio.Singleton<SceneManager>.Instance.ChangeScene<GameTimelineScene>();
	}

	void OnTapTournamentButton() {
		GameState state = GameServiceGenerated.New().GetState();
		GameState.GameDetailData detail = GameServiceGenerated.New().GetSelectedGameDetail();
		// Writes the game's season and league ids into the shared Koshien state, where the next
		// scene can read them, before switching scenes. With no selected game the tap does
		// nothing.
		if (detail != null) {
			KoshienData koshienData = state.koshienData;
			koshienData.seasonId = detail.data.seasonId;
			koshienData.leagueId = detail.data.leagueId;
			Beltelio.Singleton<SceneManager>.Instance.ChangeScene<KoshienBlockScene>();
		}
	}

	void OnTapLiveWatchingHelpButton() {
		Beltelio.Singleton<SceneManager>.Instance.ChangeScene<HelpDetailScene>(HelpSectionLargeData.AnchorName.AboutPartcipateInGame);
	}

	/// <summary>
	/// FBからのシェア準備を行う
	/// </summary>
	private void FbShareInit(GameState.GameDetailData detail) {
		// Koshien, Interleague and InterleagueShowcase games never show the share button.
		if ((detail.data.type == GameData.GameType.Koshien) || (detail.data.type == GameData.GameType.Interleague) || (detail.data.type == GameData.GameType.InterleagueShowcase)) {
			_fbbutton.gameObject.SetActive(false);
		}
		else {	
			// 日付からエピソードごとのシェアタイプを決定する
			GalletecFb.EShareKind _kind = GalletecFb.EShareKind.none;

			// Only game indexes 1 to 4 have a share kind, counted from R1. Index 1 maps to R1, and
			// index 3 maps to the enum value two above R1. Any other index hides the button.
			if( detail.data.gameIndex >= 1 && detail.data.gameIndex <= 4 )
			{
				_kind = GalletecFb.EShareKind.R1 + (detail.data.gameIndex - 1);
			}
			else
			{
				_fbbutton.gameObject.SetActive(false);
				return;
			}

			bool enable = false;
			// With an open time set, sharing is allowed strictly between midnight of the play day
			// plus that offset and the following midnight. For example, an offset of 18 hours
			// allows it from just after 18:00 to just before 24:00 on the play day.
			if( Beltelio.Singleton<GalletecFb>.Instance.ShareReportOpenTime != TimeSpan.Zero )
			{
				// 共有機能で解禁時間が有効な場合は、解禁時間かどうかで判定
				DateTime openTime = new DateTime( detail.data.playAt.Year, detail.data.playAt.Month, detail.data.playAt.Day );
				DateTime closeTime = openTime.AddDays( 1.0 );
				openTime = openTime.Add( Beltelio.Singleton<GalletecFb>.Instance.ShareReportOpenTime );
				enable = DateTimeUtil.Now > openTime && DateTimeUtil.Now < closeTime;
			}
			else
			{
				// 解禁時間が無い場合は5:00(timelineと同じ)
				enable = _timelineButton.IsEnabled;
			}

			// 隠したくない場合は逆にふたをする
			if( enable )
			{
				if( _myGameShowcaseStatus.activeInHierarchy || _audienceRoot.activeInHierarchy )
				{
					enable = false;
				}
			}

			if( enable )
			{
				{
					_fbbutton.gameObject.SetActive(true);
					Beltelio.Singleton<GalletecFb>.Instance.SetShareButton( _kind, true, _fbbutton );// 解禁チェックは不要
					Beltelio.Singleton<GalletecFb>.Instance.ShareInit( _kind );// 画像とメッセージセット
					Beltelio.Singleton<GalletecFb>.Instance.SetGameData( detail );// パラメータ便宜
				}
			}
			else
			{
				_fbbutton.gameObject.SetActive(false);
			}
		}
	}

	private void OnTapShareFb()
	{
		// The share singleton carries out the share, using the kind and game data that FbShareInit
		// gave it.
		Beltelio.Singleton<GalletecFb>.Instance.OnShareReportButtonClick();
	}
}
