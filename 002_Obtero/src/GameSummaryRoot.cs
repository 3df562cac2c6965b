/*
 * Plays back a recorded baseball game as an animated summary, inning by inning, and then leaves
 * for a result scene or the timeline view. Initialize reads the selected game from the game state,
 * seeds Unity's random generator from the game id, and resets the avatars, scoreboard and flags.
 * Startup then runs a coroutine chain. The chain fast-forwards innings already seen and may show
 * the batting order and the lining-up and play-ball animations. It then fades the UI in and loops
 * over the innings to play through the round controller, ending on an end-of-game animation. The
 * pause, skip and full-skip handlers change shared flags that speed up or cut short that loop, and
 * the touch handlers choose what follows the batting order or the end screen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

using Holoville.HOTween;

using Beltelio;

using Obtero;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Obtero.Models.State;
using Obtero.Service;

public class GameSummaryRoot : GameMainViewBase
{
	[SerializeField] private GameSummaryRoundController _roundController;
	[SerializeField] private GameSummaryTimeScaleController _timeScaleController;
	[SerializeField] private GameSummaryAvatarController _avatarController;
	private GameSummaryUIController _uiController;
	[SerializeField] private GameAnimeController _animeController;
	[SerializeField] private BattingOrder _battingOrder;
	private GameState.GameDetailData _current;

	[SerializeField] private UIPanel _mainPanel;

	[SerializeField] private Shield _summaryShield;

	public GameSummaryAvatarController avatarController {
		get { return _avatarController; }
	}
	public GameSummaryUIController uiController { 
		get { return _uiController; } 
		// Assigning a controller immediately makes its scoreboard unclickable, so a newly attached
		// UI cannot be tapped while the summary plays.
		set { _uiController = value; _uiController.ScoreboardClickable(false); }
	}
	public GameAnimeController animeControler {
		get { return _animeController; } 
	}

	private bool _isStopPlaying = false;
	private bool _isPause = false;
	private bool _isSkip = false;
	private bool _isFullSkip = false;
	public bool isStopPlaying { set { _isStopPlaying = value; } get{return _isStopPlaying;} }
	public bool isPause { set { _isPause = value; }  get{return _isPause;} }
	/// <summary>
	/// Setting this also pushes the value to the time-scale controller. Assigning the backing field
	/// directly, as Initialize does, skips that update.
	/// </summary>
	public bool isSkip { set { _isSkip = value; _timeScaleController.UpdateTimeScale(_isSkip); } get{return _isSkip;} }
	public bool isFullSkip { set { _isFullSkip = value; }  get{return _isFullSkip;} }
	/// <summary>
	/// True from the moment a summary-shield show or hide starts until its completion callback
	/// runs.
	/// </summary>
	private bool _isPlayingShieldAnimation = false;
	public bool isPlayingShieldAnimation { get { return _isPlayingShieldAnimation; } }

	/// <summary>
	/// Gates the pause and skip handlers, which ignore clicks unless the inning loop in
	/// CoPlayGameSummary is running.
	/// </summary>
	private bool _isPlayingSummary = false;
	/// <summary>
	/// Saved window-shield alpha, written back whenever this view leaves so the global shield is
	/// restored.
	/// </summary>
	private float _shieldMaxAlpha;
	private GameTimeScaleManager _gameTimeScaleManager;
	public GameTimeScaleManager gameTimeScaleManager
	{
		set { this._gameTimeScaleManager = value; }
	}

	public override void Init()
	{
		base.Init();
		if (this.uiController != null)
		{
			_uiController.ScoreboardClickable(false);
		}
	}

	public override void Initialize(GameMainScene mainScene, System.Action onComplete)
	{
		base.Initialize(mainScene, onComplete);
		mainScene.gameHeader.enabledSubContent = true;

		_shieldMaxAlpha = ShieldManager.Instance.windowShield.maxAlpha;
		
		GameState gameService = GameServiceGenerated.New().GetState();
		_current = gameService.selectedGame;

		// Builds a seed from the game id's digits: the last digit is dropped and at most 8 digits
		// before it are kept. For id 12345, trimDigit is 4 and endDigit is min(8, 4) = 4, giving
		// "1234". A one-digit id such as 7 keeps "7", because trimDigit is held at 1.
		string gameIdStr = (_current.gameId >= 0) ? _current.gameId.ToString() : Mathf.Abs(_current.gameId).ToString();
		int trimDigit = Mathf.Max(gameIdStr.Length - 1, 1);
		int endDigit = Mathf.Min(int.MaxValue.ToString().Length - 2, trimDigit);
		int seed = int.Parse(gameIdStr.Substring(trimDigit - endDigit, endDigit));

		// A fixed seed per game makes every random choice in the playback repeat the same way each
		// time that game is viewed. Format reseeds from the clock on leaving.
		UnityEngine.Random.seed = seed;

		_avatarController.ResetDefender();
		_avatarController.ResetRunner();

		_timeScaleController.UpdateTimeScale(_isSkip);
		
		// The batting order is shown only when the game state asks for it and the data allows it
		// at the start inning. The flag is then cleared, so a later Initialize of the same game
		// skips it.
		_battingOrder.gameObject.SetActive(_current.isPlayBattingOrder && _current.data.IsPlayBattingOrder( _current.playStartInning));
		_current.isPlayBattingOrder = false;

		_uiController.Reset();

		// When playback starts after inning 1, the scoreboard is prefilled with the innings before
		// playStartInning.
		if(_current.playStartInning - 1 > 0)
		{
			_uiController.SetupPlayedData(_current, _current.playStartInning - 1);
		}

		_uiController.ScoreboardClickable(false);
		_uiController.SetName(GameInningType.BattingFirst, _current.GetTeamShortName(GameInningType.BattingFirst));
		_uiController.SetName(GameInningType.FieldFirst, _current.GetTeamShortName(GameInningType.FieldFirst));

		_animeController.SetCloudTime(14f, 10f);

		_isPlayingSummary = false;
		_isSkip = false;
		_isFullSkip = false;
		_isPause = false;
		_isStopPlaying = false;
		// Tracks the inning being played so that the tutorial check in OnClickSkip and
		// SkipCurrentPhase can read it.
		playingInning = 1;
		
		_animeController.Reset();

		// Header and footer start hidden; CoShowUI slides them in once the game UI is revealed.
		this._mainScene.gameHeader.headerPosition = GameHeaderPosition.Hide;
		this._mainScene.gameFooter.footerPosition = GameFooterPosition.Hide;

		this._avatarContainer.gameObject.SetActive(true);

		if(onComplete != null)
		{
			onComplete();
		}

	}

	public override void Startup(System.Action onComplete)
	{
		base.Startup(onComplete);

		_avatarController.Init();
		Singleton<SoundManager>.Instance.PlayBGM(BgmId.GameCommon);
		_avatarController.ResetAllPlayer();
		_roundController.ResetBGM();

		StartCoroutine(CoPlayStartGame(onComplete));
	}
	
	/// <summary>
	/// Innings before playStartInning are replayed with skip on, so the field and scoreboard match
	/// the start point. For playStartInning 4, rounds 1, 2 and 3 are played fast. After onComplete,
	/// the routine waits for the scene to report started, then continues to the batting order,
	/// play-ball or plain UI.
	/// </summary>
	private System.Collections.IEnumerator CoPlayStartGame(System.Action onComplete)
	{
		Debug.Log("state.playStartInning:" + _current.playStartInning);

		if (_current.playStartInning > 1)
		{
			isSkip = true;
			for(int i = 1; i < _current.playStartInning; i++)
			{
				Debug.Log(i+"次快轉");
				playingInning = i;
				yield return StartCoroutine( _roundController.CoPlayGameRound(_current, i) );
			}
			_uiController.SetupPlayedData(_current, _current.playStartInning - 1);
			_uiController.SetupPlayedDataHitAndErrorCount(_current, _current.playStartInning -1);
			isSkip = false;
		}
		
		// onComplete runs after the fast-forward but before waiting on isStartScene, so the caller
		// is told this view is ready once the replayed innings are in place.
		if( onComplete != null ) onComplete();
		while(!this._mainScene.isStartScene)
		{
			yield return 0;
		}
		yield return new WaitForSeconds(0.5f);
		
		if (_battingOrder.gameObject.activeSelf == false)
		{
			if (_current.data.IsPlayPlayball(_current.playStartInning))
			{
				StartCoroutine(CoPlayBall());
			}
			else
			{
				StartCoroutine(CoShowUI());
			}
		}
		else
		{
			StartCoroutine(CoShowBattingOrder());
		}
	}

	public override void Format()
	{
		base.Format();
		UnityEngine.Random.seed = (int)Time.time;

		avatarController.Exit();
	}

	private System.Collections.IEnumerator CoShowBattingOrder()
	{
		Debug.Log("CoShowBattingOrder");
		_mainPanel.alpha = 1f;
		yield return new WaitForSeconds(0.2f * _timeScaleController.timeScale);

		// Games with koshienGame data pass -1 as the game number instead of the game index.
		_battingOrder.SetGameNumber(_current.data.koshienGame != null ? -1 : _current.data.gameIndex);
		_battingOrder.SetGameTitle(_current.GetTitle());

		foreach(GameInningType type in Enum.GetValues(typeof(GameInningType)))
		{
			// None is skipped; each remaining inning side is drawn on the player's own half or the
			// opponent's half, according to whether it matches identityGameInningType.
			if(type == GameInningType.None) continue;

			bool isIdentity = (type == _current.identityGameInningType);

			_battingOrder.SetName(isIdentity, _current.GetTeamShortName(type));

			string blockName = _current.GetTeamBlockName(type);
			if(blockName != null) _battingOrder.SetBlock(isIdentity, blockName.Replace("賽區", string.Empty));

			_battingOrder.SetBattingOrder(
				_mainScene.avatarFaceAtlas,
				isIdentity,
				_current.GetPhaseMember(type, 0)
			);

			_battingOrder.SetRuiName(isIdentity, type);
		}
		
		_battingOrder.gameObject.SetActive(true);
		// TouchStart is offered when at least one inning remains to play. Otherwise only
		// TouchNext is offered.
		yield return StartCoroutine(_battingOrder.CoShowBattingOrder((_current.playStartInning <= _current.playEndInning ? TouchButton.ButtonType.TouchStart : TouchButton.ButtonType.TouchNext)));
		MyUserData.Instance.gameReadData.ShownGame(_current.gameId, 0);
	}

	private void OnClickTouchStart()
	{
		StartCoroutine(CoHideBattingOrder());
	}
	
	private System.Collections.IEnumerator CoHideBattingOrder()
	{
		yield return StartCoroutine(_battingOrder.CoHideBattingOrder());
		_battingOrder.gameObject.SetActive(false);
		// Restores unit scale after the hide animation, so a later show starts from normal size.
		this._battingOrder.transform.localScale = Vector3.one;
		
		if(_current.data.IsPlayPlayball(_current.playStartInning)) yield return StartCoroutine(CoPlayBall());
		else yield return StartCoroutine(CoShowUI());
	}

	private System.Collections.IEnumerator CoPlayBall()
	{
		yield return PlayLiningup();
		
		_animeController.playball.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.3f * _timeScaleController.timeScale);
		
		bool isShowPlayball = false;
		// The play-ball animation and the march onto the field run at the same time. The
		// completion callback sets a flag so the routine waits for whichever finishes last.
		_animeController.playball.animation.Play(delegate{ _animeController.playball.gameObject.SetActive(false); isShowPlayball = true; });
		
		yield return StartCoroutine(this._avatarController.CoMoveAllInGamePlayer(_current, GameInningType.BattingFirst, 1, 0f, 4f * _timeScaleController.timeScale));
		
		while(!isShowPlayball) yield return 0;
		
		// Started without yield, so CoPlayBall ends while CoShowUI keeps running on its own.
		StartCoroutine(CoShowUI());
	}
	
	public Coroutine PlayLiningup()
	{
		return StartCoroutine(CoPlayLiningup());
	}
	
	private System.Collections.IEnumerator CoPlayLiningup()
	{
		List<PlayerAvatarAnimation> players = new List<PlayerAvatarAnimation>();
		
		Dictionary<long, PlayerAvatarAnimation> dict = this.GetAvatarDictinary();
		List<GamePlayerData> myTeam = _current.GetGameMember(_current.identityGameInningType, 1);
		List<GamePlayerData> enemyTeam = _current.GetGameMember(_current.identityGameInningType.Reverse(), 1);
		// Every inning-1 member of both teams must have an entry in the avatar dictionary, or the
		// indexer throws. A null dictionary gives an empty list to animate.
		if(dict != null)
		{
			foreach(GamePlayerData p in myTeam)
			{
				players.Add(dict[p.playerId]);
			}
			foreach(GamePlayerData p in enemyTeam)
			{
				players.Add(dict[p.playerId]);
			}
		}
		
		yield return StartCoroutine(_animeController.CoPlayLiningAnimation(players));
		
		// After the lining-up animation the avatars go back under their normal parent and to their
		// default state before play begins.
		this.InitializeAvatarParent();
		_avatarController.ResetAllPlayer();
	}

	/// <summary>
	/// Cap on avatars per side that take part in the end-of-game effect when the score is tied.
	/// </summary>
	private readonly int _drawEffectPlayerPerTeam = 6;

	private System.Collections.IEnumerator CoShowUI()
	{
		this._mainPanel.alpha = 0f;
		
		this._mainScene.gameHeader.headerPosition = GameHeaderPosition.Full;
		this._mainScene.gameFooter.footerPosition = GameFooterPosition.Show;

		_gameTimeScaleManager.SetEnabled(true);
		_gameTimeScaleManager.SetTimeScaleType(GameTimeScaleManager.TimeScaleType.x1_0);

		// Waits until the header and footer tweens finish, so the panel fade starts only after
		// they have slid in.
		while(this._mainScene.gameHeader.tweeners.Count > 0 || this._mainScene.gameFooter.tweeners.Count > 0)
		{
			yield return 0;
		}
		// This first delay is unscaled, while the delay after the fade is multiplied by the skip
		// time scale.
		yield return new WaitForSeconds(0.25f);
		
		bool isPlaying = true;
		HOTween.To(this._mainPanel, 0.25f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.EaseInOutSine).OnComplete(delegate{ isPlaying = false; }));
		
		while(isPlaying) yield return 0;
		
		yield return new WaitForSeconds(0.25f * _timeScaleController.timeScale);
		
		yield return StartCoroutine(CoPlayGameSummary());

		// Time-scale control is enabled only while the summary plays and is reset to x1.0 and
		// disabled afterwards.
		_gameTimeScaleManager.SetTimeScaleType(GameTimeScaleManager.TimeScaleType.x1_0);
		_gameTimeScaleManager.SetEnabled(false);
	}
	
	private int playingInning = 1;

	private System.Collections.IEnumerator CoPlayGameSummary()
	{
		_isPlayingSummary = true;
		// Innings run from playStartInning up to the smaller of 9 and playEndInning. For start 3
		// and end 5, rounds 3, 4 and 5 are played.
		for(int inning = _current.playStartInning; inning <= 9; inning++)
		{
			if(inning > _current.playEndInning)
			{
				Debug.Log("超過inning局數:"+inning+" >"+ _current.playEndInning);
				break;
			}
			playingInning = inning;
			// Cleared before each round, so a stop request during a round ends the loop right
			// after that round finishes.
			_isStopPlaying = false;
			yield return StartCoroutine(_roundController.CoPlayGameRound(_current, inning));
			
			if(_isFullSkip)
			{
				break;
			}else
			{
				if( _isStopPlaying )
				{
					break;
				}
				yield return 0;
			}
		}
		
		if(_isFullSkip)
		{
			// A full skip breaks out before the last innings are played, so the scoreboard and hit
			// and error counts are filled directly up to playEndInning.
			_uiController.SetupPlayedData(_current, _current.playEndInning);
			_uiController.SetupPlayedDataHitAndErrorCount(_current, _current.playEndInning);
		}
		
		_avatarController.ResetRunner();

		_isPlayingSummary = false;
		// Uses the property so the time-scale controller returns to normal speed as the shield
		// fades out over 0.2 seconds.
		if (isSkip == true)
		{
			HideShield(0.2f);
			isSkip = false;
		}
		yield return StartCoroutine(CoEndShowGame());
	}

	private System.Collections.IEnumerator CoEndShowGame()
	{
		var isFirstShownComplete = false;
		// Checked before ShownGame updates the read record below. Checking afterwards would make
		// an ended game always look already seen.
		if(_current.data.gameStatus >= GameMinimumData.GameStatus.EndGame && !MyUserData.Instance.gameReadData.IsShownCompleteGame(_current.data))
		{
			isFirstShownComplete = true;
		}
		MyUserData.Instance.gameReadData.ShownGame(_current.gameId, _current.playEndInning);
		
		// The next viewing of this game resumes after the last inning just shown.
		_current.playStartInning = _current.playEndInning + 1;
		
		TouchButton.ButtonType buttonType = TouchButton.ButtonType.TouchNext;

		if(_current.data.gameStatus >= GameMinimumData.GameStatus.EndGame)
		{
			buttonType = TouchButton.ButtonType.TouchEnd;
		}

		int battingFirstScore = _current.GetScoreTotal(GameInningType.BattingFirst, _current.playEndInning);
		int fieldFirstScore = _current.GetScoreTotal(GameInningType.FieldFirst, _current.playEndInning);
		
		Dictionary<long, PlayerAvatarAnimation> dict = this.GetAvatarDictinary();
		if(dict != null)
		{
			foreach(PlayerAvatarAnimation p in dict.Values)
			{
				p.wearHelmet = false;
			}
		}
		uiController.SetupPlayedData(_current);
		this._mainScene.gameFooter.footerPosition = GameFooterPosition.Hide;
		
		if(dict != null)
		{
			foreach(PlayerAvatarAnimation player in dict.Values)
			{
				player.ReleaseBoneAnimation();
			}
		}
		
		List<PlayerAvatarAnimation> players = new List<PlayerAvatarAnimation>();
		// On a tie, the user's own player comes first, then own-team avatars until the list
		// reaches 6, then opponents until it reaches 12. If only 4 own avatars exist, opponents
		// can fill the list to 12, taking up to 8 slots.
		if(battingFirstScore == fieldFirstScore)
		{
			//私の選手
			GamePlayerData p = _current.GetGamePlayerData(MyUserData.Instance.playerId);
			if(p != null)
			{
				PlayerAvatarAnimation me = GetAvatar(p.playerId);
				if(me != null && players.Contains(me) == false) players.Add(me);
			}
			
			//自チーム
			foreach(GamePlayerData d in _current.GetParticipantMember(_current.identityGameInningType))
			{
				PlayerAvatarAnimation a = GetAvatar(d.playerId);
				if(a != null && players.Contains(a) == false)
				{
					players.Add(a);
					if(players.Count >= _drawEffectPlayerPerTeam) break;
				}
			}
			
			//相手チーム
			foreach(GamePlayerData d in _current.GetParticipantMember(_current.identityGameInningType.Reverse()))
			{
				PlayerAvatarAnimation a = GetAvatar(d.playerId);
				if(a != null && players.Contains(a) == false)
				{
					players.Add(a);
					// Ends the opponent pass once the total reaches twice the per-side cap.
					if(players.Count - _drawEffectPlayerPerTeam >= _drawEffectPlayerPerTeam) break;
				}
			}
		}else
		{
			GamePlayerData player = _current.GetGamePlayerData(MyUserData.Instance.playerId);
			if(player != null)
			{
				PlayerAvatarAnimation avatar = GetAvatar(player.playerId);
				if(avatar != null && players.Contains(avatar) == false) players.Add(avatar);
			}
			
			foreach(GamePlayerData d in _current.GetParticipantMember(_current.identityGameInningType))
			{
				PlayerAvatarAnimation a = GetAvatar(d.playerId);
				if(a != null && players.Contains(a) == false)
				{
					players.Add(a);
				}
			}
		}
		
		// The result is shown only when the last inning played is the game's current inning.
		bool isShowResult = _current.data.currentInning == _current.playEndInning;
		if(isShowResult && buttonType == TouchButton.ButtonType.TouchEnd)
		{
			//いったんアバターを非表示
			this._avatarContainer.gameObject.SetActive(false);
			//自チームが勝った場合、メンバーを追加
			if( (battingFirstScore > fieldFirstScore && _current.identityGameInningType == GameInningType.BattingFirst)
			|| (battingFirstScore < fieldFirstScore && _current.identityGameInningType == GameInningType.FieldFirst) )
			{
				foreach(GamePlayerData player in _current.GetMember(_current.identityGameInningType))
				{
					PlayerAvatarAnimation avatar = GetAvatar(player.playerId);
					if(avatar != null && players.Contains(avatar) == false) players.Add(avatar);
				}
			}
		}
		yield return StartCoroutine(_animeController.CoEndGame(
				isShowResult, 
				_timeScaleController.timeScale,
				battingFirstScore,
				fieldFirstScore,
				buttonType,
				players,
				mainScene.gameHeader,
				isFirstShownComplete
			));
	}
	private void OnClickTouchEnd()
	{
		_animeController.HideEndGame();

		Type resultScene = _current.GetResultScene();

		if(resultScene == typeof(KoshienResultScene))
		{
			GameState gameService = GameServiceGenerated.New().GetState();
			gameService.koshienData.seasonId = _current.data.seasonId;
			gameService.koshienData.leagueId = _current.data.leagueId;
		}

		// The history comparison is made while GameMainScene is temporarily the last entry. If the
		// result scene equals the previous main scene, no new history entry is added for the
		// change.
		bool isAddHistory = true;
		SceneManager.Instance.AddLastHistory(typeof(GameMainScene));

		if(resultScene == SceneManager.Instance.previousMainScene)
		{
			isAddHistory = false;
		}
		SceneManager.Instance.RemoveLastHistory();

		if(_current.data.gameStatus >= GameMinimumData.GameStatus.EndGame)
		{
			if(_current.data.currentInning > _current.playEndInning)
			{
				// When the game has gone past the innings shown, the window shield is hidden only
				// after the scene change finishes.
				SceneManager.Instance.AddOnFinishChangeScene(this.HideShield);
			}
			// For a game in the current Koshien season, tournament data is fetched first and the
			// scene changes in the success callback. On error, the error handler runs and no scene
			// change happens.
			if(_current.data.koshienGame != null && _current.data.koshienGame.seasonId == MasterDataManager.currentSeason.id)
			{
				GameState gameService = GameServiceGenerated.New().GetState();
				KoshienServiceGenerated.New().KoshienTournament(_current.data.seasonId, _current.data.leagueId,
					delegate(KoshienTournamentResponse content) {
						gameService.koshienData.seasonId = _current.data.seasonId;
						gameService.koshienData.leagueId = _current.data.leagueId ;
						gameService.koshienData.SetContent(content);

						SceneManager.Instance.ChangeScene(resultScene, null, isAddHistory);
					},
					delegate(Metadata meta) {
						SystemMessageManager.Instance.HandleError(meta);
					}
				);
			}
			else
			{
				SceneManager.Instance.ChangeScene(resultScene, null, isAddHistory);
			}
		}else
		{
			if(_current.data.koshienGame != null && _current.data.koshienGame.seasonId == MasterDataManager.currentSeason.id)
			{
				GameState gameService = GameServiceGenerated.New().GetState();
				KoshienServiceGenerated.New().KoshienTournament(_current.data.seasonId, _current.data.leagueId,
					delegate(KoshienTournamentResponse content) {
						gameService.koshienData.seasonId = _current.data.seasonId;
						gameService.koshienData.leagueId = _current.data.leagueId ;
						gameService.koshienData.SetContent(content);

						this._mainScene.StartTransition(resultScene, isAddHistory);
					},
					delegate(Metadata meta) {
						SystemMessageManager.Instance.HandleError(meta);
					}
				);
			}
			else
			{
				this._mainScene.StartTransition(resultScene, isAddHistory);
			}
			if(ShieldManager.Instance.windowShield != null)
			{
				ShieldManager.Instance.windowShield.maxAlpha = _shieldMaxAlpha;
				ShieldManager.Instance.windowShield.RestoreColors();
			}
		}
	}

	private void HideShield()
	{
		// Unregisters itself first, so a shield hide registered for after a scene change runs
		// once.
		SceneManager.Instance.RemoveOnFinishChangeScene(this.HideShield);
		ShieldManager.Instance.HideWindowShield();
		if(ShieldManager.Instance.windowShield != null)
		{
			ShieldManager.Instance.windowShield.maxAlpha = _shieldMaxAlpha;
			ShieldManager.Instance.windowShield.RestoreColors();
		}
	}

	private void OnClickTouchNext()
	{
		if(_battingOrder.gameObject.activeSelf == true)
		{
			_battingOrder.gameObject.SetActive(false);
			this._battingOrder.transform.localScale = Vector3.one;
		}

		_animeController.HideEndGame();
		_mainScene.ChangeView(GameMainScene.SceneView.Timeline);

		// The window shield is hidden only if a shown record above zero exists for this game.
		if(MyUserData.Instance.gameReadData.GetShowen(_current.gameId) > 0)
		{
			ShieldManager.Instance.HideWindowShield();
		}

		ShieldManager.Instance.windowShield.maxAlpha = _shieldMaxAlpha;
		ShieldManager.Instance.windowShield.RestoreColors();

		SceneManager.Instance.CleanResources();
	}
	
	public void OnClickPause()
	{
		if(_isPlayingSummary == false) return;
		
		// Each click toggles the pause. The button then shows the play label while paused and the
		// stop label while running.
		this._isPause = !this._isPause;

		if(_isPause)
		{
			_uiController.SetPauseButtonLabel("btn_txt_play");
		}
		else
		{
			_uiController.SetPauseButtonLabel("btn_txt_stop");
		}
	}

	public void OnClickSkip()
	{
		if(_isPlayingSummary == false || isSkip == true) return;

		// During the first-time-game tutorial, skipping is refused in innings 1 and 2.
		if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FirstTimeGame) && playingInning < 3)
		{
			return;
		}

		SkipCurrentPhase(0.2f);
	}
	
	public void SkipCurrentPhase(float duration)
	{
		isSkip = true;
		isFullSkip = false;
		// Records the inning being played as playStartInning before the shield covers the field.
		this._current.playStartInning = playingInning;
		
		DisplayShield(duration);
		SkipCurrentCutin();
	}
	
	public void OnClickFullSkip()
	{
		if(_isPlayingSummary == false || isSkip == true) return;
		
		isSkip = true;
		isFullSkip = true;
		
		// Full skip also sets isFullSkip, so the inning loop breaks after the current round and
		// the scoreboard jumps to playEndInning.
		this._current.playStartInning = this._current.playEndInning;
		
		DisplayShield(0.2f);
		SkipCurrentCutin();
		
	}

	public void SkipCurrentCutin()
	{
		GameCutinScene cutIScene = SceneManager.Instance.GetActiveScene<GameCutinScene>();
		if (cutIScene != null)
		{
			cutIScene.Skip();
		}
	}

	/// <summary>
	/// Does nothing if the shield is already up. The given duration replaces the shield's own
	/// duration only for this show and is restored in the completion callback.
	/// </summary>
	public void DisplayShield(float duration)
	{
		if(_summaryShield.isDisplaying == false)
		{
			_summaryShield.maxAlpha = 1f;
			float defaultDuration = _summaryShield.duration;
			_summaryShield.duration = duration;
			_isPlayingShieldAnimation = true;
			_summaryShield.Display(delegate(){ _isPlayingShieldAnimation = false; _summaryShield.duration = defaultDuration; });
		}
	}
	
	/// <summary>
	/// The mirror of DisplayShield: it acts only while the shield is displayed and puts the
	/// original duration back when the hide completes.
	/// </summary>
	public void HideShield(float duration)
	{
		if(_summaryShield.isDisplaying == true)
		{
			_summaryShield.maxAlpha = 1f;
			float defaultDuration = _summaryShield.duration;
			_summaryShield.duration = duration;
			_isPlayingShieldAnimation = true;
			_summaryShield.Hide(delegate(){ _isPlayingShieldAnimation = false; _summaryShield.duration = defaultDuration; });
		}
	}
}
