/*
 * Runs the main game screen. It holds the shared header, footer, sky, field background and avatar
 * pool, and switches between a summary view, a timeline view and a starting-member announcement
 * view, following the game state's mainSceneView. GetRelativeScenes picks which sub-scene loads
 * with this one. InitAsync loads avatars and, for the announcement, opens the decide-member scene,
 * whose callback then moves to the summary, the timeline or the top scene. StartScene hands UI
 * references to the loaded sub-scenes' roots, sets up the header and then the footer, and shows
 * the current view. ChangeView stores a new view and runs CoChangeView, which hides the chrome,
 * waits for tweens, loads a missing sub-scene, then initializes and starts the target root.
 */
using UnityEngine;
using Obtero.Models.State;
using Obtero.Logic;
using Obtero.Service;
using System.Collections;
using System;
using System.Collections.Generic;
using static Obtero.Const;
using Obtero.Assets;
using Obtero;
using Obtero.Models.Data;
using Beltelio;
using Beltelio.Util;
using Beltelio.Extension;


public class GameMainScene : SceneRoot
{
	/// <summary>
	/// Exclusive upper bound for the random slot where the player's own avatar goes in the
	/// announcement list. With 20 avatars, Random.Range(0, 12) gives a slot from 0 to 11. With 5
	/// avatars the bound drops to the count, so the slot is 0 to 4.
	/// </summary>
	private const int					_decideMemberMyMaxIndex		=	12		;
	/// <summary>
	/// Taken from the loaded GameMainSummaryScene by InitializeSummaryScene. It stays null while
	/// that sub-scene is not loaded, which is why the summary tap handlers check it before use.
	/// </summary>
	private GameSummaryRoot 			_summaryRoot				=	default	( GameSummaryRoot );
	[SerializeField]
	private GameSummaryUIController 	_gameSummaryUIController 				;

    /// <summary>
    /// SummaryInitialize switches these on when the summary view is entered and switches the next
    /// list off. Null entries are skipped.
    /// </summary>
    [SerializeField]
    private List<GameObject>            _summaryActiveItems                     ;
    [SerializeField]
    private List<GameObject>            _summaryDeactiveItems                   ;

    /// <summary>
    /// Taken from the loaded GameMainTimelineScene by InitializeDTScene. It is null until that
    /// sub-scene exists, so the timeline handlers check it first.
    /// </summary>
    private GameDTRoot 				    _dtRoot         			=	default	( GameDTRoot );
	[SerializeField]
	private GameDTUIController 			_gameDTUIController 					;
	
	/// <summary>
	/// TimelineInitialize switches these on and the next list off when the timeline view is
	/// entered. Null entries are skipped.
	/// </summary>
	[SerializeField]
	private List<GameObject>			_dtActiveItems								;
	[SerializeField]
	private List<GameObject>			_dtDeactiveItems							;

	[SerializeField]
	private GameObject					_stopButton									;
	[SerializeField]
	private GameObject					_speedUpButton								;
	[SerializeField]
	private GameObject					_speedDownButton	                    	;

	[SerializeField]
	private GameHeader					_gameHeader		    	            		;
	[SerializeField]
	private GameFooter					_gameFooter		    	            		;
	public		GameHeader				gameHeader			{get{return _gameHeader		; }}
	public		GameFooter				gameFooter			{get{return _gameFooter		; }}

    [SerializeField]
    private Animation                   _cloud1Animation                            ;
    [SerializeField]
    private Animation                   _cloud2Animation                            ;

    /// <summary>
    /// スコアアニメーション左
    /// </summary>
    [SerializeField]
    private GameStandPeople             _scoreAnimationL                            ;
    /// <summary>
    /// スコアアニメーション右
    /// </summary>
    [SerializeField]
    private GameStandPeople             _scoreAnimationR                            ;

	[SerializeField]
	private Button 						_dtBackButton								;
	public		Button					dtBackButton		{get{return _dtBackButton	; }}

	[SerializeField]
	private	ColorObject					_background			                    	;
	public		ColorObject				background			{get{return _background		; }}
	
    /// フルスキップボタン
    [SerializeField]
    private GameObject					_fullSkipButton								;

    [SerializeField]
    private CountDownGameStartInningAt  _countDwondGameStartInningAt                ;

    [SerializeField]
    private AssetBundleSprite           _fieldBackgroundSprite                      ;
    /// <summary>
    /// InitilaizeView fills {0} with the lower-cased weather attribute name; for example
    /// WeatherAttribute.None becomes "none".
    /// </summary>
    private const string                fieldBackgroundABNameBase   = "background_game_background_new_{0}"  ;
    private const string                fieldBackgroundAtlas        = "GameBackgroundAtlas"     ;
    private const string                fieldBackgroundSpriteName   = "bg_game"                 ;

    [SerializeField]
    private Transform                   _skyRoot;
    [SerializeField]
    private GameObject                  _defaultSky;

    /// <summary>
    /// Clone of the weather sky prefab, parented under _skyRoot. _defaultSky is shown instead when
    /// the asset load returns no prefab.
    /// </summary>
    private GameObject                  _sky;

    /// <summary>
    /// Holds every avatar by player id, for both sides. _teamAvatarDictionary holds the same
    /// instances split by side. CreateAvatar writes to both, and CoLoadAvatars removes pruned ids
    /// from both.
    /// </summary>
    private Dictionary<long, PlayerAvatarAnimation> 					_avatarDictionary										=	new Dictionary<long, PlayerAvatarAnimation>()	;
    private Dictionary<GameInningType, Dictionary<long, PlayerAvatarAnimation>>  _teamAvatarDictionary                        =   new Dictionary<GameInningType, Dictionary<long, PlayerAvatarAnimation>>();
    public Dictionary<GameInningType, Dictionary<long, PlayerAvatarAnimation>>   teamAvatarDictionary                        { get { return _teamAvatarDictionary; } }
    /// <summary>
    /// CoLoadAvatars sets this to null before rendering faces and to the rendered atlas when
    /// rendering completes. InitAsync passes it to the decide-member scene.
    /// </summary>
    public UIAtlas                                                  avatarFaceAtlas                                         { get; private set; }

	/// <summary>
	/// 倍速播放按鈕
	/// </summary>
	[Header("倍速播放按鈕")]
	[SerializeField]
	private Button 						    _gameTimeScaleButoton						;
    /// <summary>
    /// 倍速播放按鈕特效
    /// </summary>
    [SerializeField]
    private GameTimeScaleButtonEffect       _gameTimeScaleButtonEffect                  ;
    /// <summary>
    /// Created in Awake and disposed and nulled in Format. Once it is null, OnSummaryClickTimeScale
    /// does nothing.
    /// </summary>
    private GameTimeScaleManager            _gameTimeScaleManager                       ;

    public override bool triggerGC { get { return true; } }

    /// <summary>
    /// True while either the header or the footer reports an active tween.
    /// </summary>
    public bool isAnimete()
    {
        return _gameHeader.isTweening() || _gameFooter.isTweening();
    }

    /// <summary>
    /// StartScene sets this to true, and nothing in this class sets it back.
    /// </summary>
    public bool isStartScene;

	public override void Awake()
	{
		base.Awake();
        // Both sides must be present before any avatar work starts. CoLoadAvatars and CreateAvatar
        // index _teamAvatarDictionary directly, without a ContainsKey check.
        _teamAvatarDictionary.Add(GameInningType.BattingFirst, new Dictionary<long, PlayerAvatarAnimation>());
        _teamAvatarDictionary.Add(GameInningType.FieldFirst, new Dictionary<long, PlayerAvatarAnimation>());

        _gameTimeScaleManager = new GameTimeScaleManager(_gameTimeScaleButoton, _gameTimeScaleButtonEffect);
        // The scene file pointed the timeline's scoreboard at the header's, the one shown.
        _gameDTUIController.scoreboard = _gameHeader.scoreboard;
        // as the scene file wired
        WireTaps(new GameObject[] { _stopButton, _gameSummaryUIController.pauseButton.gameObject, _fullSkipButton, _gameTimeScaleButoton.gameObject, _dtBackButton.gameObject, _gameDTUIController.footerSwitchSkillButton.gameObject, _gameDTUIController.footerAboutWaveButton.gameObject },
            new string[] { "OnSummaryClickPause", "OnSummaryClickPause", "OnSummaryClickFullSkip", "OnSummaryClickTimeScale", "OnDTBackButtonClick", "OnDTClickSwitchSkill", "OnDTClickAboutWave" });
        // Registers the skip and wiki-link handlers by name only; no objects are passed here.
        WireTaps("OnSummaryClickSkip", "OnWikiLinkButtonClick");
	}

	public override void Init()
	{
		base.Init();
        // Keeps the device awake for the whole game screen. Format restores the system setting.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Hides the full-skip button while the first-game tutorial phase is active.
        _fullSkipButton.SetActive(!MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FirstTimeGame));
    }

	public override void Format()
	{
		base.Format();
        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        // After this, time-scale taps are ignored because of the null check in
        // OnSummaryClickTimeScale.
        _gameTimeScaleManager.Dispose();
        _gameTimeScaleManager = null;
    }

    /// <summary>
    /// Adds at most one sub-scene: summary or timeline. The announcement view adds none, so neither
    /// root exists after loading; CoChangeView loads the needed one on demand later.
    /// </summary>
    public override List<System.Type> GetRelativeScenes()
    {
        var scenes   = base.GetRelativeScenes();

        var gameState        = GameServiceGenerated.New().GetState();
        switch (gameState.mainSceneView)
        {
	        case SceneView.Summary		:
	        	scenes.Add(typeof(GameMainSummaryScene));
	        	break;
	        case SceneView.Timeline		:
	        	scenes.Add(typeof(GameMainTimelineScene));
	        	break;
            case SceneView.DecideMember:
                break;
        }
        return scenes;
    }

	public override void InitAsync (Action onComplete)
	{
        // This transition overlay stays up until the final callback of StartScene's setup chain
        // hides it.
        LoadingManager.Instance.DisplayTransitionLoading(LoadingManager.TransitionAnimationType.Dog, 0.4f);
        var gameState        = GameServiceGenerated.New().GetState();
        UnityEngine.Debug.Log("■[" + Time.time + "]" + "StartupCoLoadAvatars");
        // In the announcement view, CoLoadAvatars waits for each new avatar's atlas update before
        // rendering faces; other views skip that wait. base.InitAsync runs only once avatars and
        // the face atlas are ready.
        StartCoroutine(CoLoadAvatars(gameState.mainSceneView == SceneView.DecideMember, () => {
            UnityEngine.Debug.Log("■[" + Time.time + "]" + "CompleteCoLoadAvatars");
            base.InitAsync(onComplete);
            if (gameState.mainSceneView == SceneView.DecideMember)
            {
                SoundManager.Instance.PlayBGM(BgmId.GameCommon);


				// Takes the avatars of the player's own side.
				Dictionary<long, PlayerAvatarAnimation> avatarDic = GetAvatarDictinary(gameState.selectedGame.identityGameInningType);
				List<PlayerAvatarAnimation> animeList = null;
				if (avatarDic != null)
				{		
					animeList = new List<PlayerAvatarAnimation>(avatarDic.Values);
					// After the shuffle, the player's own avatar is moved to a random early slot.
					// For example, with 9 avatars addPos is 0 to 8; the removal leaves 8 entries,
					// and inserting at 8 appends at the end, which is still a valid index.
					animeList.Shuffle();
					if (avatarDic.ContainsKey(MyUserData.Instance.playerId))
					{
						int addPos = UnityEngine.Random.Range(0, avatarDic.Count < _decideMemberMyMaxIndex ? avatarDic.Count : _decideMemberMyMaxIndex);
						animeList.Remove(avatarDic[MyUserData.Instance.playerId]);
						animeList.Insert(addPos, avatarDic[MyUserData.Instance.playerId]);
					}
				}
				else
				{
					// Falls back to an empty list when the side has no dictionary.
					animeList = new List<PlayerAvatarAnimation>();
				}

				// This callback runs when the announcement finishes. It takes one of three routes:
				// the tutorial talk, a direct jump to the timeline or summary based on game
				// status, or otherwise the top scene.
				SceneManager.Instance.AddScene<GameDecideMemberScene>(null, new GameDecideMemberScene.Param(avatarFaceAtlas, animeList, () => {
                    var detail      = gameState.selectedGame;
                    if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FirstTimeGame))
                    {
						// Builds the three-line tutorial talk. When the talk completes, the
						// GameSummary checkpoint is passed on the service. Only on success does
						// the flow mark the batting order to play, switch to the summary and
						// destroy the announcement scene. An error goes to HandleError and leaves
						// the announcement scene in place.
						var tutMaker = new CharacterStoryMaker(201, CharacterType.Cutie, CharacterStanding.Left);
						tutMaker.NewStoryData();
						tutMaker.AddSerif(Localization.instance.Get("tut_serif_game_phase_game_decide_member_after_1"), CharacterExpression.Normal);
						tutMaker.AddSerif(Localization.instance.Get("tut_serif_game_phase_game_decide_member_after_2"), CharacterExpression.Normal);
						tutMaker.AddSerif(Localization.instance.Get("tut_serif_game_phase_game_decide_member_after_3"), CharacterExpression.Normal);
						var storyData = 	tutMaker.GetStoryData();

                        var talkCompleteDelegate    =   new TalkBase.TalkCompleteDelegate(() =>
                        {
                            TutorialServiceGenerated.New().PassCheckPointUser(TutorialService.CheckPoint.GameSummary, () =>
                            {
                                detail.isPlayBattingOrder   =   true;

                                gameState.mainSceneView = SceneView.Summary;
                                ChangeView(SceneView.Summary);

                                SceneManager.Instance.DestroyScene(typeof(GameDecideMemberScene));
                            }, msg =>
                            {
                                SystemMessageManager.Instance.HandleError(msg);
                            });
                        });
                                        
                        var buttonParams_isGoNextTimeline   = new Button.ButtonParamsForLabelText(Localization.instance.Get("tut_button_first_game_decide_member_after"), null, null, SeId.Button);

                        TalkLargeScene.Open(storyData, talkCompleteDelegate, onTalkComplete    :   null, closeType :   TalkSceneBase.CloseType.Auto, buttonParams    :  buttonParams_isGoNextTimeline);
                        // Returning here skips the status-based routing below during the tutorial.
                        return;
                    }

                    Debug.Log("GAMESTATUS:" + detail.data.gameStatus);
                    
                    // When playDecideMemberOnly is true, the status routing is skipped and the
                    // flow goes straight to the top scene.
                    if (detail.playDecideMemberOnly == false)
                    {
                        switch (detail.data.gameStatus)
                        {
                            case GameMinimumData.GameStatus.BeforeDecideStartingMember	:
                            case GameMinimumData.GameStatus.AfterDecideStartingMember	:
                                // Before or just after the starting members are decided, the flow
                                // moves to the timeline only once the scheduled play time has
                                // arrived. Otherwise it falls through to the top scene.
                                if (DateTimeUtil.Now >= detail.data.playAt)
                                {
                                    SceneManager.Instance.DestroyScene(typeof(GameDecideMemberScene));
                                    gameState.mainSceneView = SceneView.Timeline;
                                    ChangeView(SceneView.Timeline);
                                    return;
                                }
                                break;

                            case GameMinimumData.GameStatus.WaitingInning				:
                                // While waiting for an inning, the flow goes to the timeline only
                                // if some inning has already been played (playEndInning > 0).
                                if (detail.playEndInning > 0)
                                {
                                    SceneManager.Instance.DestroyScene(typeof(GameDecideMemberScene));
                                    gameState.mainSceneView = SceneView.Timeline;
                                    ChangeView(SceneView.Timeline);
                                    return;
                                }
                                break;

                            case GameMinimumData.GameStatus.PlayInning					:
                            case GameMinimumData.GameStatus.WaitingDeploy				:
                            case GameMinimumData.GameStatus.EndGame					:
                                // During or after play, if an inning has been played, the flow
                                // goes to the summary. It first sets playEndInning to the game's
                                // current inning.
                                if (detail.playEndInning > 0)
                                {
                                    SceneManager.Instance.DestroyScene(typeof(GameDecideMemberScene));
                                    gameState.mainSceneView = SceneView.Summary;
                                    detail.playEndInning = detail.data.currentInning;
                                    ChangeView(SceneView.Summary);
                                    return;
                                }
                                break;
                        }
                    }

                    // Registers DestroyDecideScene so the announcement scene is destroyed only
                    // after the change to the top scene finishes.
                    SceneManager.Instance.AddOnFinishChangeScene(DestroyDecideScene);
                    SceneManager.Instance.ChangeScene<GameTopScene>();
					
				}), false);
            }
        }));
    }

    /// <summary>
    /// Unregisters itself first, so it runs once for the scene change that registered it.
    /// </summary>
    private void DestroyDecideScene()
    {
        SceneManager.Instance.RemoveOnFinishChangeScene(DestroyDecideScene);
        SceneManager.Instance.DestroyScene(typeof(GameDecideMemberScene));
    }

    /// <summary>
    /// Does nothing when the summary sub-scene is not loaded. It is called from StartScene and
    /// again after CoChangeView has loaded that sub-scene.
    /// </summary>
    private void InitializeSummaryScene()
	{
        var scene = SceneManager.Instance.GetScene<GameMainSummaryScene>();
        if(scene != null)
		{
            _summaryRoot = scene.summaryRoot;
            _summaryRoot.uiController = _gameSummaryUIController;
            _summaryRoot.animeControler.cloud1Animation = _cloud1Animation;
            _summaryRoot.animeControler.cloud2Animation = _cloud2Animation;

            _summaryRoot.animeControler.scoreAnimationL = _scoreAnimationL;
            _summaryRoot.animeControler.scoreAnimationR = _scoreAnimationR;

            _summaryRoot.gameTimeScaleManager = _gameTimeScaleManager;
        }
    }

	/// <summary>
	/// Does nothing when the timeline sub-scene is not loaded. During the first-game tutorial it
	/// also attaches a hook that switches the inning countdown to the tutorial's last-inning time.
	/// </summary>
	private void InitializeDTScene()
	{
		var scene = SceneManager.Instance.GetScene<GameMainTimelineScene>();
        if (scene != null)
        {
            _dtRoot = scene.dtRoot;
			_dtRoot.dtFooter.uiController = _gameDTUIController;
			_dtRoot.backButton = _dtBackButton;

            if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FirstTimeGame))
            {
                _dtRoot.onStartTutorialPlay = () =>
                {
                    _countDwondGameStartInningAt.SetTutorialLastInningTime();
                    _countDwondGameStartInningAt.transform.LocalY(-100);
                };
            }
        }
    }

    public override void StartScene ()
	{
		base.StartScene();
        // The clear shield stays up during header, footer and view setup and is hidden with the
        // loading overlay in the innermost callback.
        ShieldManager.Instance.DisplayClearShield();
        isStartScene = true;
        InitializeSummaryScene();
        InitializeDTScene();

        // Setup runs strictly in order, header then footer then view. Each step starts from the
        // previous step's completion callback.
        _gameHeader.Setup(() => {
            _gameFooter.Setup(() => {
                InitilaizeView(() => {
                    ShieldManager.Instance.HideClearShield();
                    LoadingManager.Instance.HideTransitionLoading(0.4f);
                });
            });
        });
	}
	
	private void InitilaizeView(System.Action onComplete)
	{
        var gameState        = GameServiceGenerated.New().GetState();

		var summaryScene = SceneManager.Instance.GetScene<GameMainSummaryScene>();
        if (summaryScene != null)
        {
            // Only the UI of the view named in the game state is left visible.
            summaryScene.uiRoot.gameObject.SetActive(gameState.mainSceneView == SceneView.Summary);
			summaryScene.liningupRoot.gameObject.SetActive(gameState.mainSceneView == SceneView.Summary);
		}

		var timelineScene = SceneManager.Instance.GetScene<GameMainTimelineScene>();
		if (timelineScene != null)
		{
		    timelineScene.uiRoot.gameObject.SetActive(gameState.mainSceneView == SceneView.Timeline);
		}

        /* --------------------------------
            背景の反映
        -------------------------------- */
        
        WeatherAttribute weatherAttribute = WeatherAttribute.None;
        // Weather is read only when the weather feature is enabled; otherwise the None background
        // is used.
        if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Revive_Weather))
        {
            weatherAttribute = gameState.selectedGame.data.weatherAttribute;
        }
        var spriteName = string.Format(fieldBackgroundABNameBase, weatherAttribute.ToString().ToLower());
        _fieldBackgroundSprite.UpdateSpriteName(spriteName, fieldBackgroundAtlas, fieldBackgroundSpriteName);

        // Starts the async sky load. The sky appears whenever the load finishes, independently of
        // the view setup below.
        LoadAssetBundleView();
        
        switch (gameState.mainSceneView)
        {
            case SceneView.Summary:
                {
                    Debug.Log("概要模式");
                    _summaryRoot.gameObject.SetActive(true);

                    SummaryInitialize();
                    // Initialize runs before Startup. The timeline root is hidden only after the
                    // summary has started, and onComplete runs last.
                    _summaryRoot.Initialize(this, () => {        
                        _summaryRoot.Startup(() => {
                            if (_dtRoot != null)
                            {
                                _dtRoot.gameObject.SetActive(false);
                            }

                            if (onComplete != null)
                            {
                                onComplete();
                            }
                        });
                    });
                    break;
                }
            case SceneView.Timeline:
                {
                    Debug.Log("時間線模式");
                    // The timeline view uses _dtRoot without a null check, so InitializeDTScene
                    // must already have found the timeline sub-scene.
                    _dtRoot.gameObject.SetActive(true);

                    TimelineInitialize();                    
                    _dtRoot.Initialize(this, () => {  
                        _dtRoot.Startup(() => {
                            if (_summaryRoot != null)
                            {
                                _summaryRoot.gameObject.SetActive(false);
                            }

                            if (onComplete != null)
                            {
                                onComplete();
                            }
                        });
                    });
                    break;
                }
            // The announcement view initializes no root and completes at once; the decide-member
            // scene opened in InitAsync drives it.
            case SceneView.DecideMember:
                {
                    Debug.Log("先發出場選手發表模式");
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                    break;
                }
        }
    }

    private void LoadAssetBundleView()
    {
        WeatherAttribute weatherAttribute = WeatherAttribute.None;
        if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Revive_Weather))
        {
            // Weather here comes from GetSelectedGameDetail, while InitilaizeView reads it from
            // the state's selectedGame.
            weatherAttribute = GameServiceGenerated.New().GetSelectedGameDetail().data.weatherAttribute;
        }
        
        AssetInfo assetInfo = AssetInfo.GetGameMainBg(weatherAttribute);
        // If the loaded result is null, the default sky is shown instead of a clone.
        this.GetContext().BeginLoad<GameObject>(assetInfo.AssetBundleName, assetInfo.AssetName)
        .ContinueWith((Operation<GameObject> op) =>
        {
            GameObject prefab = op.Result;            
            if (prefab != null)
            {
                _defaultSky.SetActive(false);
                _sky = ObjectUtil.CloneGameObject(prefab, _skyRoot);
                _sky.transform.localPosition = Vector3.zero;
                _sky.transform.localScale = Vector3.one;
                
                // Scans the source prefab's particle renderers. sharedMaterials are the material
                // assets themselves, so a shader reassigned here also applies to the clone, which
                // uses the same materials.
                ParticleSystemRenderer[] renderers = prefab.GetComponentsInChildren<ParticleSystemRenderer>();
                foreach (ParticleSystemRenderer renderer in renderers)
                {
                    Material[] materials = renderer.sharedMaterials;
                    if (materials != null && 0 < materials.Length)
                    {
                        foreach (Material material in materials)
                        {
                            if (material != null)
                            {
                                Shader shader = material.shader;
                                // A material whose shader is missing, unnamed or the internal
                                // error shader is switched to Mobile/Particles/Additive.
                                if (shader == null ||
                                    string.IsNullOrEmpty(shader.name) ||
                                    shader.name.Equals("Hidden/InternalErrorShader"))
                                {
                                    UnityEngine.Debug.Log("Reassign Particle Renderer's Shader: " + renderer.name);
                                    material.shader = Shader.Find("Mobile/Particles/Additive");
                                }
                            }
                        }
                    }
                }
                
                // These three passes run on the clone, after it has been placed under _skyRoot.
                UIValueReplaceProcess.FindAndSetReplaceFunctionInChildren(_sky.gameObject);
                ComponentSetupper.FindAndAddComponentInChildren(_sky.gameObject);
                ActiveSwitcherConditionProcess.FindAndSetReplaceFunctionInChildren(_sky.gameObject);
            }
            else
            {
                _defaultSky.SetActive(true);
            }
        });
    }

    /// <summary>
    /// The state is written before the coroutine starts, so CoChangeView reads the new view.
    /// </summary>
    public void ChangeView(SceneView newView)
	{
		var gameState        = GameServiceGenerated.New().GetState();
		gameState.mainSceneView	=	newView;

		StartCoroutine(CoChangeView());
	}
	
	/// <summary>
	/// Runs the view switch as a sequence of frame-by-frame waits. It hides the footer (and the
	/// header and timeline when going to the summary), waits for tweens to finish, loads a missing
	/// sub-scene, initializes the target root, waits again, then starts the root and hides the
	/// loading display.
	/// </summary>
	private IEnumerator CoChangeView()
	{
        LoadingManager.Instance.DisplayLoading();

        var gameState        = GameServiceGenerated.New().GetState();
        // フッタをhideさせ、見えなくさせる
        gameFooter.footerPosition = GameFooterPosition.Hide;

        if (gameState.mainSceneView == SceneView.Summary)
		{
			// The header is hidden only when moving to the summary; the timeline keeps it.
			gameHeader.headerPosition = GameHeaderPosition.Hide;

			if(_dtRoot != null)
			{
				_dtRoot.Hide();
			}
		}
		
        gameHeader.SubContentHide();
		
		// Yields one frame, then keeps polling until neither the header nor the footer has a
		// tweener left.
		yield return 0;

		while (gameHeader.tweeners.Count > 0 || gameFooter.tweeners.Count > 0)
		{
			yield return 0;
		}
						
        // Going to the summary also waits, after an extra frame, for the timeline footer's tweens
        // to drain.
        if (gameState.mainSceneView == SceneView.Summary)
		{
            yield return 0;
            if (_dtRoot != null)
            {
                while (_dtRoot.dtFooter.tweeners.Count > 0)
				{
					yield return 0;
				}
			}
		}

		var summaryScene = SceneManager.Instance.GetScene<GameMainSummaryScene>();
        if (summaryScene != null)
        {
            summaryScene.uiRoot.gameObject.SetActive(gameState.mainSceneView == SceneView.Summary);
			summaryScene.liningupRoot.gameObject.SetActive(gameState.mainSceneView == SceneView.Summary);
        }
        else if (gameState.mainSceneView == SceneView.Summary)
        {
			// Set to false by AddScene's completion callback; the loop below polls it once per
			// frame.
			bool isLoadScene	=	true;

			SceneManager.Instance.AddScene<GameMainSummaryScene>(() => {
				isLoadScene	=	false;
			});

			while (isLoadScene) yield return 0;

			InitializeSummaryScene();
			summaryScene = SceneManager.Instance.GetScene<GameMainSummaryScene>();

            summaryScene.uiRoot.gameObject.SetActive(gameState.mainSceneView == SceneView.Summary);
			summaryScene.liningupRoot.gameObject.SetActive(gameState.mainSceneView == SceneView.Summary);
		}

		var timelineScene = SceneManager.Instance.GetScene<GameMainTimelineScene>();
		if (timelineScene != null)
		{
    		timelineScene.uiRoot.gameObject.SetActive(gameState.mainSceneView == SceneView.Timeline);
		}
        else if (gameState.mainSceneView == SceneView.Timeline || gameState.mainSceneView == SceneView.DecideMember)
		{
			bool isLoadScene	=	true;

			SceneManager.Instance.AddScene<GameMainTimelineScene>(() => {
				isLoadScene	=	false;
			});

			while (isLoadScene) yield return 0;

			InitializeDTScene();
			timelineScene = SceneManager.Instance.GetScene<GameMainTimelineScene>();

			timelineScene.uiRoot.gameObject.SetActive(gameState.mainSceneView == SceneView.Timeline);
        }

		// Cleared by the Initialize callback of the summary or timeline root. The wait loop
		// further down checks it along with the tweens.
		bool isInitializing		=	true;
		
		switch (gameState.mainSceneView)
		{
			case SceneView.Summary:
			{
                Debug.Log("概要模式:Initialize");
				
                if (_dtRoot != null)
				{
					_dtRoot.gameObject.SetActive(false);
				}

				_summaryRoot.gameObject.SetActive(true);
                SummaryInitialize();

                // Reloads avatars with the atlas wait before initializing the summary root, so the
                // summary starts with the current members.
                StartCoroutine(CoLoadAvatars(true, () =>
                {
                    _summaryRoot.Initialize(this, () => {
						isInitializing = false;
					});
				}));
				
				break;
			}

			case SceneView.Timeline:
			{
				Debug.Log("時間線模式:Initialize");
		
                if (_summaryRoot != null)
				{
					_summaryRoot.gameObject.SetActive(false);
				}

				_dtRoot.gameObject.SetActive(true);
                TimelineInitialize();
                _dtRoot.Initialize(this, () => {
					isInitializing = false;
					
				});

                // The timeline brings the footer back and waits for its show tween before going
                // on.
                gameFooter.footerPosition = GameFooterPosition.Show;
                yield return 0;
				
				while(gameFooter.tweeners.Count > 0)
				{
				    yield return 0;
				}
				
                break;
			}

            case SceneView.DecideMember:
                break;
        }

		yield return 0;
		
		// Waits until the header, footer and root initialization have all finished before starting
		// the view.
		while (gameHeader.tweeners.Count > 0 || gameFooter.tweeners.Count > 0 || isInitializing)
		{
			yield return 0;
		}
		
		//ロード画面が終了してから始める必要がある
		switch (gameState.mainSceneView)
		{
            case SceneView.Summary:
			{
				Debug.Log("概要模式:Startup");
				// Startup is given an empty completion callback; nothing waits on it here.
				_summaryRoot.Startup(() => {
					
				});
				break;
			}

			case SceneView.Timeline:
			{
				Debug.Log("時間線模式:Startup");
				_dtRoot.Startup(() => {
					
				});
				break;
			}

            case SceneView.DecideMember:
                break;
        }

        // Resources are cleaned after the new view has started, and only then is the loading
        // display hidden.
        SceneManager.Instance.CleanResources();
        LoadingManager.Instance.HideLoading();
    }

    /// <summary>
    /// Applies the summary's visibility lists; it is called before the summary root is initialized.
    /// </summary>
    public void SummaryInitialize()
    {
        foreach(var t in _summaryActiveItems)
        {
            if (t != null)
                t.SetActive(true);
        }

        foreach(var t in _summaryDeactiveItems)
        {
            if (t != null)
                t.SetActive(false);
        }
    }

    public void TimelineInitialize()
	{
        foreach (var t in _dtActiveItems)
        {
            if(t != null)
                t.SetActive(true);
        }

        foreach(var t in _dtDeactiveItems)
        {
            if (t != null)
                t.SetActive(false);
        }
    }

    /// <summary>
    /// Returns null when no avatar exists for the id.
    /// </summary>
    public PlayerAvatarAnimation GetAvatar(long id)
    {
		if(_avatarDictionary.ContainsKey(id))
		{
			return _avatarDictionary[id];
		}

		return null;
    }

    /// <summary>
    /// Returns the live dictionary field, so changes made through it affect this scene's avatar
    /// set.
    /// </summary>
    public Dictionary<long, PlayerAvatarAnimation> GetAvatarDictinary()
    {
        return _avatarDictionary;
    }
    
    /// <summary>
    /// Returns null when either the side or the id is absent.
    /// </summary>
    public PlayerAvatarAnimation GetAvatar(GameInningType type, long id)
    {
		if (_teamAvatarDictionary.ContainsKey(type) && _teamAvatarDictionary[type].ContainsKey(id))
		{
            return _teamAvatarDictionary[type][id];
		}

		return null;
    }

    /// <summary>
    /// Returns null only for a side missing from _teamAvatarDictionary; Awake adds both sides.
    /// </summary>
    public Dictionary<long, PlayerAvatarAnimation> GetAvatarDictinary(GameInningType type)
    {
		if (_teamAvatarDictionary.ContainsKey(type))
		{
			return _teamAvatarDictionary[type];
		}

		return null;
    }

	/// <summary>
	/// Covers avatars from both sides, since _avatarDictionary holds all of them.
	/// </summary>
	public void AvatarSetActive(bool value)
	{
		foreach(var animation in _avatarDictionary.Values)
		{
			animation.gameObject.SetActive(value);
		}
	}

    /// <summary>
    /// Makes sure avatars exist for the selected game's members, drops avatars of players no longer
    /// on either team, and renders the face atlas for all members. When waitLoadComplete is true,
    /// it also waits for each new or changed avatar's atlas update before rendering. onComplete
    /// runs from the render callback after avatarFaceAtlas is set.
    /// </summary>
    private IEnumerator CoLoadAvatars(bool waitLoadComplete, System.Action onComplete)
    {
        var detail          = GameServiceGenerated.New().GetSelectedGameDetail();

        yield return 0;
        // The members below and the innings the summary plays come from game/teams and game/innings, which nothing fetched before the announcement read them.
        bool teamsLoaded = detail.gameTeams.Count > 0;
        // On success the service callback sets teamsLoaded. On error HandleError is called and the
        // loop below keeps waiting.
        if (!teamsLoaded) GameService.New().Detail(detail.data.id, detail.data.currentInning, () => teamsLoaded = true, (meta) => SystemMessageManager.Instance.HandleError(meta));
        while (!teamsLoaded) yield return null;
        
        var allPlayer	=	new List<PlayerAvatarAnimationData>();
        List<GamePlayerData> myTeam = detail.GetMember(detail.identityGameInningType);
        List<GamePlayerData> enemyTeam = detail.GetMember(detail.identityGameInningType.Reverse());

        // 削除されてるかチェック
        var removedPlayerIds = new List<long>();
        var myTeamDict = _teamAvatarDictionary[detail.identityGameInningType];
        var enemyTeamDict = _teamAvatarDictionary[detail.identityGameInningType.Reverse()];
        // Collects every id that appears in neither team's member list, then removes it from all
        // three dictionaries.
        foreach(long id in _avatarDictionary.Keys)
        {
            if(myTeam.Find(m => m.playerId == id) == null && enemyTeam.Find(m => m.playerId == id) == null)
            {
                // 消えてるはず
                removedPlayerIds.Add(id);
            }
        }
        if(removedPlayerIds.Count>0)
        {
            foreach(long id in removedPlayerIds)
            {
                _avatarDictionary.Remove(id);
                myTeamDict.Remove(id);
                enemyTeamDict.Remove(id);
            }
        }

        var updateAnimations = new List<PlayerAvatarAnimation>();

        if (myTeam != null)
        {
            foreach (var member in myTeam)
            {
                allPlayer.Add(member.playerAvatarAnimationData);

                // Own side gets a red helmet and the other side a blue one. CreateAvatar returns
                // null for a reused, unchanged avatar, so updateAnimations holds only new or
                // rebuilt avatars.
                PlayerAvatarAnimation pa = CreateAvatar(detail.identityGameInningType, member, PlayerAvatarAnimation.HelmetColor.Red);
                if(pa != null)
                {
                    updateAnimations.Add(pa);
                }

            }
        }

        if (enemyTeam != null)
        {
            foreach (var member in enemyTeam)
            {
                allPlayer.Add(member.playerAvatarAnimationData);

                PlayerAvatarAnimation pa = CreateAvatar(detail.identityGameInningType.Reverse(), member, PlayerAvatarAnimation.HelmetColor.Blue);
                if (pa != null)
                {
                    updateAnimations.Add(pa);
                }
            }
        }

        // Atlas updates run one at a time: each avatar's update must call back before the next
        // starts. A final end-of-frame wait follows.
        if (waitLoadComplete)
        {
            foreach(var pa in updateAnimations)
            {
                bool isUpdate = true;
                pa.UpdateAtlas(() => {
                    isUpdate = false;
                });
                while (isUpdate)
                {
                    yield return 0;
                }
            }
            yield return new WaitForEndOfFrame();
        }

        avatarFaceAtlas = null;
        UnityEngine.Debug.Log("■[" + Time.time + "]" + "StartupRenderAvatarFaces");

        // allPlayer includes every member, including avatars that were reused unchanged.
        RenderManager.Instance.RenderAvatarFaces((atlas) =>
        {
			UnityEngine.Debug.Log("■[" + Time.time + "]" + "CompleteRenderAvatarFaces");
            avatarFaceAtlas = atlas;
            if (onComplete != null)
            {
                onComplete();
            }
        }, allPlayer);
    }

    /// <summary>
    /// Reuses or rebuilds the avatar for one player. If an avatar exists with equal data, only its
    /// scale, direction and helmet colour are reset and null is returned. If the data differs, the
    /// old avatar is released back to the pool and a fresh pooled one is set up and returned. A
    /// player with no avatar gets a fresh one the same way.
    /// </summary>
    public PlayerAvatarAnimation CreateAvatar(GameInningType inningType, GamePlayerData data, PlayerAvatarAnimation.HelmetColor helmetColor)
    {
        PlayerAvatarAnimation animation = null;
        if (_avatarDictionary.ContainsKey(data.playerId))
        {
            animation = _avatarDictionary[data.playerId];
            if (animation != null)
            {
                if (animation.data.Equals(data.playerAvatarAnimationData) == true)
                {
                    animation.transform.localScale = Vector3.one;
                    animation.direction = PlayerAvatarAnimation.Direction.FrontRight;
                    animation.helmetColor = helmetColor;
                    return null;
                }
                animation.Release();
                PoolingManager.Instance.ReleasePoolingObject<PlayerAvatarAnimation>(animation);
            }
        }

        animation = PoolingManager.Instance.GetPoolingObject<PlayerAvatarAnimation>();

        animation.transform.localScale = Vector3.one;
        animation.direction = PlayerAvatarAnimation.Direction.FrontRight;

        // The new instance replaces any earlier one under this id, both in the global dictionary
        // and in the given side's dictionary.
        _avatarDictionary[data.playerId] = animation;
        _teamAvatarDictionary[inningType][data.playerId] = animation;

        animation.SetUp(data.playerAvatarAnimationData);
        // Wink and bone animation are stopped right after setup, so a fresh avatar starts still.
        animation.StopAutoWink();
        animation.ReleaseBoneAnimation();
        animation.helmetColor = helmetColor;
        return animation;
    }
    
	public void UpdateHighlight(System.Action OnComplete)
	{
	}

    // 試合の停止コールバック
    private void OnSummaryClickPause()
    {
        // Summary tap handlers do nothing while no summary root is attached.
        if (_summaryRoot != null)
        {
            _summaryRoot.OnClickPause();
        }
    }

    // 試合のスキップコールバック
    private void OnSummaryClickSkip()
    {
        if (_summaryRoot != null)
        {
            _summaryRoot.OnClickSkip();
        }
    }

    // 試合のフルスキップコールバック
    private void OnSummaryClickFullSkip()
    {
        if (_summaryRoot != null)
        {
            _summaryRoot.OnClickFullSkip();
        }
    }

    // 試合の倍速コールバック
    private void OnSummaryClickTimeScale()
    {
        // Ignored once Format has disposed the manager.
        if (_gameTimeScaleManager == null) return;

        _gameTimeScaleManager.ToggleTimeScaleType();
    }
	
    //--------------------------------------------------------------------------
    // 時間線モードのヘッダーコールバック
    //--------------------------------------------------------------------------
	
	public void OnDTBackButtonClick()
	{
		var gameState        = GameServiceGenerated.New().GetState();

		// The back action reaches the timeline root only while the timeline view is current.
		if (_dtRoot != null && gameState.mainSceneView == SceneView.Timeline)
		{
			_dtRoot.OnBackButtonClick();
		}
    }

    //--------------------------------------------------------------------------
    // DTヘッダボタンを処理がここから始まる
    //--------------------------------------------------------------------------
    // 「スキル」ボタンがタップされた場合のコールバック
    public void OnDTClickSwitchSkill()
    {
        // Forwards to the timeline footer only when both the root and its footer exist.
        if(_dtRoot != null && _dtRoot.dtFooter != null)
        {
            _dtRoot.dtFooter.OnDTClickSwitchSkill();
        }
    }
    
    private void OnWikiLinkButtonClick()
    {
        // Asks for confirmation before opening an external link. The No button only plays the
        // cancel sound, and Yes calls OpenLink.
        DialogWindow.Open
        (Localization.instance.Get("confirm")
        , Localization.instance.Get("transition_to_out_of_app_confirm_message")
        , new Button.ButtonParams(Button.CommonButtonSpriteName.No, null                  , SeId.Cancel)
        , new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, () => { OpenLink(string.Empty); })
        , null, true);
    }

    public void OnDTClickAboutWave()
    {
        // Checks the footer but forwards the call to the timeline root itself.
        if (_dtRoot != null && _dtRoot.dtFooter !=null)
        {
            _dtRoot.OnDTClickAboutWave();
        }
    }
    
    //--------------------------------------------------------------------------
    // DTヘッダボタンを処理はここまで
    //--------------------------------------------------------------------------
    
    public override void OnAndroidBackButton()
    {
        // Android back uses the timeline back handler, so it does nothing outside the timeline
        // view.
        OnDTBackButtonClick();
    }

    /// <summary>
    /// The value stored in the game state's mainSceneView; it decides which sub-scene loads and
    /// which root is shown.
    /// </summary>
    public enum SceneView : int
	{
		Summary			=	0,
        Timeline        =   1,
        DecideMember    =   2,
    }
}
