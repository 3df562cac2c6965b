/*
 * Runs the practice board scene: an avatar walks a looping track of squares by die rolls while the
 * camera follows, with talk windows, ability gauges, coin and dice counters, and event headers
 * around it. SetUp reads the practice state from the service, replaces each template square with a
 * runtime square of its type, and restores the avatar, camera and meters; StartPractice then
 * resumes from the saved phase. Each roll flows from the dice callbacks to OnPassFinished, which
 * moves the avatar, and OnAvatarMoveFinished, which passes on or stops; OnStopFinished then
 * readies the next die or completes the practice. The state object, the square list and the
 * current index are shared by all these steps, and Format removes the handlers that Init and SetUp
 * attach.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Holoville.HOTween;
using static Obtero.Const;
using Obtero.Common;
using Obtero.Service;
using Obtero.Models.State;
using Obtero.Models.Data;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;

/// <summary>
/// Scene-wide controller that squares and cards receive through their SetUp calls; Awake also
/// publishes it through the static instance, and OnDestroy clears that reference.
/// </summary>
public class PracticeController : BaseScript
{
    /// <summary>
    /// Callback shapes: OnComplete ends camera tweens and camera sweeps, OnError carries metadata
    /// to ReportError listeners, the pause pair is raised by Pause and Resume, and
    /// OnMoveCameraOnSquare runs for each square a camera sweep visits.
    /// </summary>
    public delegate void OnComplete();
    public delegate void OnError(Metadata metadata);
    public delegate void OnGamePause();
    public delegate void OnGameResume();
    public delegate void OnMoveCameraOnSquare( RuntimeSquareBase square );

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it points at the last controller to wake.
    /// </summary>
    public static PracticeController instance { get; private set; }

    public event OnGamePause onGamePause;
    public event OnGameResume onGameResume;
    public event OnError onError;

    [SerializeField] public Camera practiceCamera;
    [SerializeField] Shield _stageShield;
    [SerializeField] public Dice dice;
    [SerializeField] public PracticeAvatar avatar;
    [SerializeField] public CoinDisplay coinDisplay;
    /// <summary>
    /// One meter per practice ability; SetUp pairs meter i with the position's i-th practice
    /// ability type.
    /// </summary>
    public AbilityMeter[] abilityMeters;
    [SerializeField] public UIPanel talkPanel;
    [SerializeField] Talk talk;
    [SerializeField] private SlideInOutObject _talkContainer;
    [SerializeField] public PracticeOneRoulette oneRoulette;
    [SerializeField] public PracticeThreeRoulette threeRoulette;
    [SerializeField] RemainDiceCountDisplay _remainDiceCountDisplay;
    [SerializeField] PracticeResetMapButton _resetMapButton;
    [SerializeField] public SlideInOutObject footerButtons;
    /// <summary>
    /// Sliders that HideUI and ShowUI move together; the footer and sub-header methods move single
    /// entries picked by the constants below.
    /// </summary>
    [SerializeField] SlideInOutObject[] _scrollOutObjects;
    /// <summary>
    /// Board colliders switched off while the map is dragged, and back on only when the reset tween
    /// ends.
    /// </summary>
    [SerializeField] Collider[] _touchableObjects;
    [SerializeField] UISprite[] _collectionItemIcons;
    [SerializeField] SparkEffect _collectionItemSpark;
    [SerializeField] UIAtlas _commonAtlas;
    [SerializeField] GameObject normalSquarePrefab;
    [SerializeField] GameObject facilitySquarePrefab;
    [SerializeField] GameObject coinGetSquarePrefab;
    [SerializeField] GameObject diceCountSquarePrefab;
    [SerializeField] GameObject multiCoinGetSquarePrefab;
    [SerializeField] GameObject abilityGaugeSquarePrefab;
    [SerializeField] GameObject collectionItemSquarePrefab;
    [SerializeField] GameObject characterCollectionItemSquarePrefab;
    [SerializeField] GameObject loveGaugeSquarePrefab;
    [SerializeField] GameObject cardGetSquarePrefab;
    [SerializeField] GameObject gameItemExperiencePointPrefab;
    [SerializeField] GameObject raidSquarePrefab;
    [SerializeField] GameObject teamBattleSquarePrefab;
    [SerializeField] GameObject eventDerbySquarePrefab;
    /// <summary>
    /// Mean wait in seconds between team battle speech bubbles; DelayTimeTeamBattleSerif spreads
    /// each wait 20 percent either side of it.
    /// </summary>
    [SerializeField] float _teamBattleSerifRate;
    [SerializeField] SmokeEffectRun _smokeRunPrefab;
    [SerializeField] SmokeEffectJump _smokeJumpPrefab;
    [SerializeField] Vector3 _runSmokeOffsetY;
    /// <summary>
    /// How far back toward the previous square the run smoke appears: 0 is on the current square, 1
    /// on the one before.
    /// </summary>
    [SerializeField, Range( 0, 1 )] float _runSmokeOffsetFollow;
    /// <summary>
    /// One marker per die face; marker i is placed on the square i + 1 ahead.
    /// </summary>
    [SerializeField] GameObject[] _previewDices;
    [SerializeField] GameObject _squareArrow;
    [SerializeField] private AnimationPrefab _normalStartAP;
    [SerializeField] private AnimationPrefab _pairStartAP;
    public AnimationPrefab collectionCompleteAP;
    public AnimationPrefab goodsGetAnimationPrefab;
    public AnimationPrefab loveGaugeAnimation;
    public AnimationPrefab facilityExpUpAnimation;
    public AnimationPrefab gameItemExperiencePointAP;
    public CardGetAnimation cardGetAnimation;
    public AirBurstEffect airBurstEffect;
    public PracticeRouletteButton rouletteButton;
    [SerializeField] public SparkEffect cardGetSpark;
    [SerializeField] public MotionObject cardButton;
    [SerializeField] PracticeEventCardInfo _eventCardInfo;
    [SerializeField] DiceGetAnimation _diceGetAnimation;
    [SerializeField] Transform _customPanelDepth22;
    [SerializeField] private Collider _globalCollider;

    public List<RuntimeSquareBase> Squares { get { return _squares; } }

    /// <summary>
    /// Index of the square the avatar stands on. The setter wraps by the square count so a move
    /// past the last square comes round again, e.g. with 30 squares, 28 + 4 stores 2.
    /// </summary>
    public int currentSquareIndex
    {
        get
        {
            return _currentSquareIndex;
        }
        private set
        {
            _currentSquareIndex = value % _squares.Count;
        }
    }
    public RuntimeSquareBase currentSquare
    {
        get
        {
            return _squares[currentSquareIndex];
        }
    }
    /// <summary>
    /// The square one ahead, wrapping after the last one.
    /// </summary>
    public RuntimeSquareBase nextSquare
    {
        get
        {
            return GetForwardSquareAt( 1 );
        }
    }
    public int playerAvatarId
    {
        get
        {
            return _state.player.avatarId;
        }
    }
    /// <summary>
    /// Steps left from the current roll; set in OnDiceRolled, lowered after each move and forced to
    /// 0 on a stop.
    /// </summary>
    public int remainMove
    {
        get
        {
            return _remainMove;
        }
    }

    /// <summary>
    /// The card in use between PrepareUseCard and OnUseCardComplete; null otherwise.
    /// </summary>
    [HideInInspector] public CardBase card;

    [SerializeField] public Transform cardRoot;
    [SerializeField] public GameObject cardImagePrefab;
    [SerializeField] public AnimationPrefab cardSmokeAnimation;
    [SerializeField] public TeamBandViewer teamBandViewer;
    [SerializeField] public EventCheerViewer eventCheerViewer;
    [SerializeField] public PracticeChanceBallViewer chanceBallViewer;
    [SerializeField] private AmuletSwitcher _amuletSwitcher;
    [SerializeField] private SlideInOutObject _amuletSwitcherSlider;

    /// <summary>
    /// Parent for smoke effects, taken from the avatar's parent in Init so the smoke sits in the
    /// avatar's space.
    /// </summary>
    private Transform _smokeRoot;
    private UIPanel _stageShieldPanel;
    OnComplete _onRoulleteButtonClick;

    /// <summary>
    /// Runtime squares in track order; SetUp fills it by replacing each template square, and
    /// SetUpSquare can swap a single entry later.
    /// </summary>
    List<RuntimeSquareBase> _squares = new List<RuntimeSquareBase>();
    /// <summary>
    /// Practice state from the service, read and changed throughout: dice count, queued die values,
    /// stop index and resume phase.
    /// </summary>
    Obtero.Models.State.PracticeState _state;
    PracticeStage _practiceStage;
    private GameObject _mobsRoot;
    private readonly string _mobRootPath = "Scroller/Mobs";
    /// <summary>
    /// Sprite animations under the mobs root, found in SetUp; they stay null when the stage has no
    /// such root, and PlayStageAnimation allows for that.
    /// </summary>
    private UISpriteAnimation[] _mobs;

    /// <summary>
    /// Indices into _scrollOutObjects used by the footer and sub-header show and hide methods.
    /// </summary>
    const int _footerScrollOutIndex = 1;
    const int _subHeaderScrollOutIndex = 3;

    /// <summary>
    /// Linear search by ability type; returns null when no meter has that type, and
    /// UpdateAbilityMeter logs that case.
    /// </summary>
    public AbilityMeter GetAbilityMeter( AbilityType abilityType )
    {
        foreach( AbilityMeter meter in abilityMeters ) {
            if( meter.abilityType == abilityType ) {
                return meter;
            }
        }

        return null;
    }

    /// <summary>
    /// Square number steps from the current one, wrapping both ways. Adding the count first keeps
    /// small negative offsets in range, e.g. with 30 squares at index 0, -1 gives (0 - 1 + 30) % 30
    /// = 29.
    /// </summary>
    public RuntimeSquareBase GetForwardSquareAt( int number )
    {
        return _squares[( currentSquareIndex + number + _squares.Count ) % _squares.Count];
    }

    /// <summary>
    /// Loads the square and effect prefabs from Resources, builds the preview dice, scroll-out
    /// sliders and ability meters, and wires the board taps. SetUp relies on all of these objects
    /// being in place.
    /// </summary>
    public override void Awake()
    {
        instance = this;
        // as the scene file filled: the normal square's prefab carried its runtime square
        normalSquarePrefab = Resources.Load<GameObject>( "NormalSquare" );
        // as the scene file filled: the coin square's prefab carried its runtime square
        coinGetSquarePrefab = Resources.Load<GameObject>( "CoinGetSquare" );
        // as the scene file filled: the facility square's prefab carried its runtime square
        facilitySquarePrefab = Resources.Load<GameObject>( "FacilitySquare" );
        // as the scene file filled: the card square's prefab carried its runtime square
        cardGetSquarePrefab = Resources.Load<GameObject>( "CardGetSquare" );
        // as the scene file filled: the used card's image prefab carried its sprite
        cardImagePrefab = Resources.Load<UISprite>( "CardImage" ).gameObject;
        // as the scene file filled: the mini-game squares' prefabs carried theirs
        raidSquarePrefab       = Resources.Load<GameObject>( "RaidSquare" );
        teamBattleSquarePrefab = Resources.Load<GameObject>( "TeamBattleSquare" );
        eventDerbySquarePrefab = Resources.Load<GameObject>( "EventDerbySquare" );
        // as the scene file filled: the run smoke's prefab, which the pool keeps for later boards
        _smokeRunPrefab = Resources.Load<SmokeEffectRun>( "SmokeEffectRun" );
        // as the scene file filled: the practice camera carried its UICamera
        practiceCamera.gameObject.AddComponent<UICamera>();
        // as the scene file filled: a preview die for each face
        _previewDices = new GameObject[6];
        for( int i = 0; i < 6; i++ ) _previewDices[i] = new GameObject( "_previewDice" + i );
        // as the scene file filled: the UI that slides out, the footer second and the sub header fourth
        _scrollOutObjects = new SlideInOutObject[4];
        for( int i = 0; i < 4; i++ ) _scrollOutObjects[i] = NGUITools.AddChild<SlideInOutObject>( gameObject );
        // as the scene file filled: the start animations' prefabs, alone and with a pair partner
        _normalStartAP.SetAnimationPrefab( Resources.Load<PracticeStartAnimation>( "PracticeStartAnimation" ) );
        _pairStartAP.SetAnimationPrefab( Resources.Load<PairTrainingStart>( "PairTrainingStart" ) );
        // as the scene file filled: the collection item pager's page prefab
        _collectionItemPageManager.pagePrefab = Resources.Load<GameObject>( "CollectionItemPageContent" );
        // as the scene file filled: a meter for each of the position's four practice abilities
        abilityMeters = new AbilityMeter[4];
        for( int i = 0; i < 4; i++ ) abilityMeters[i] = Instantiate( Resources.Load<AbilityMeter>( "AbilityMeter" ), transform );

        // Kept so RevertTalkPanelDepth can undo the depth 10 that TalkPlay sets for stories with
        // more than one line.
        _talkPanelOriginDepth = talkPanel.depth;
        // as the scene file wired: the board's global collider (the run speeds up) and the reset map button
        WireTaps( new GameObject[] { _globalCollider.gameObject, _resetMapButton.GetComponentInChildren<ColorObject>( true ).gameObject }, new string[] { "OnGlobalClick", "OnResetMapClick" } );
    }

    /// <summary>
    /// Caches the smoke parent and shield panel, hides the roulette button and subscribes
    /// OnAvatarMoveFinished, the handler that advances the board after each avatar move; Format
    /// removes that subscription.
    /// </summary>
    public override void Init()
    {
        base.Init();

        _smokeRoot = avatar.transform.parent;
        _stageShieldPanel = _stageShield.GetComponent<UIPanel>();
        rouletteButton.Hide( true );

        avatar.onMoveFinished += OnAvatarMoveFinished;
    }

    /// <summary>
    /// Resets the die each time the controller is disabled, as CoCompletePractice also does before
    /// leaving.
    /// </summary>
    public override void OnDisable()
    {
        base.OnDisable();
        dice.Reset();
    }

    /// <summary>
    /// Pause between camera hops in CoMoveCameraOnSquares.
    /// </summary>
    const float _moveCameraOnSquareDelay = 0.15f;
    /// <summary>
    /// Squares covered by the move in progress: 1 in normal mode, possibly more in fast mode.
    /// SquareNextMoveTo writes it and OnAvatarMoveFinished applies it.
    /// </summary>
    int _runStep  = 1;
    int _currentSquareIndex;
    int _remainMove;
    /// <summary>
    /// True from the first scroll event until the reset button is tapped; it makes OnScrollMap act
    /// once per drag session.
    /// </summary>
    bool _isMapScrolling;
    /// <summary>
    /// Camera position saved at the first scroll, so OnResetMapClick can tween the map back to it.
    /// </summary>
    Vector3 _cameraPositionBeforeScroll;
    /// <summary>
    /// Run mode for the next move; a tap on the global collider sets Fast, and OnStopFinished sets
    /// it back to Normal.
    /// </summary>
    PracticeAvatar.RunMode _avatarRunMode;

    /// <summary>
    /// Builds the board for a stage from the stored practice state and must run before
    /// StartPractice. The state's square list sets the square count, so the stage needs at least
    /// that many template squares.
    /// </summary>
    public void SetUp( PracticeStage practiceStage )
    {
        _practiceStage = practiceStage;
        _state = PracticeServiceGenerated.New().GetState();
        Singleton<TutorialManager>.Instance.AddCamera( practiceCamera.GetComponent<UICamera>() );
        var squareTemplateList = practiceStage.squares;
        _squares = new List<RuntimeSquareBase>( squareTemplateList.Count );

        // A null slot is added first because SetUpSquare writes into the list by index.
        for( int i = 0; i < _state.squareDataList.Count; i++ )
        {
            _squares.Add( null );
            SetUpSquare(   squareTemplateList[i], _state.squareDataList[i], i );
        }

        // アバター初期設定
        currentSquareIndex = _state.lastStoppedSquareIndex;

        // The avatar starts at a fixed point high on the y axis until CoPlayStartAnimation places
        // it with its entry animation or SetPosition.
        Vector3 defaultPosition = new Vector3( 0, 1000, 0 );
        avatar.SetUp( this, defaultPosition, currentSquare.nextDirection );
        // Invoke with zero delay runs StayAvatar on a later frame rather than now.
        Invoke( "StayAvatar", 0 );

        // カメラ位置を最後にいたマスに更新
        Vector3 cameraPosition = currentSquare.GetCameraPosition( true );
        // Only x and y come from the square; the camera keeps its own z, and with it its distance
        // to the board.
        cameraPosition.z = practiceCamera.transform.localPosition.z;
        practiceCamera.transform.localPosition = cameraPosition;

        // パラメータゲージ表示
        List<AbilityType> abilityTypes = _state.player.positionData.abilityTypesForPractice;
        // Meter i shows the position's i-th practice ability, so the ability list needs at least
        // as many entries as there are meters, which Awake sets to four.
        for( int i = 0; i < abilityMeters.Length; i++ )
        {
            AbilityType abilityType = abilityTypes[i];
            abilityMeters[i].Setup(
                _state.GetAbilityGauge( abilityType ),
                _state.GetMaxAbilityGauge( abilityType ),
                abilityType,
                _state.GetAbility( abilityType ),
                _state.GetPracticeUpperAbility( abilityType )
            );
        }

        _remainDiceCountDisplay.SetDiceCount( _state.remainDiceCount );
        coinDisplay.Setup( _state.gotCoin );
        SetupCollectionItemPageManager();

        _collectionItemSpark.gameObject.SetActive( false );

        talk.SetUp( _state.player.name );
        ShowDefaultTalker();
        HidePreviewDices();

        // Registers the three callbacks that drive a roll: start, end of the jump, and final
        // value.
        dice.SetUp( OnDiceRollStart, OnDiceJumpFinish, OnDiceRolled );

        _practiceStage.mapScroller.Setup( practiceCamera );
        _practiceStage.mapScroller.onScroller += OnScrollMap;

        // Dragging stays off until ReadyDice enables it.
        EnableDragMap( false );

        _resetMapButton.Hide();
        // The speed-up tap is live only from the end of the die's jump until a move finishes.
        _globalCollider.enabled = false;

        _avatarRunMode = PracticeAvatar.RunMode.Normal;
        oneRoulette.gameObject.SetActive( false );
        threeRoulette.gameObject.SetActive( false );
        cardGetAnimation.gameObject.SetActive( false );
        cardGetSpark    .gameObject.SetActive( false );

        _squareArrow.SetActive( false );
        // ヘッダー用に保持
        teamBandViewer.onExpire += OnExpireTeamBand;
        teamBandViewer.Setup( _state.teamBand );
        _amuletSwitcher.gameObject.SetActive( false );

        // The mobs child is optional; without it _mobsRoot and _mobs stay null and the mob methods
        // do nothing.
        Transform mobsRoot = _practiceStage.transform.Find( _mobRootPath );
        if( mobsRoot != null ) 
        {
            _mobsRoot   = mobsRoot.gameObject;
            _mobs       = _mobsRoot.GetComponentsInChildren<UISpriteAnimation>( true );
        }

        // The event UI starts empty and is filled only for event areas below.
        HideEventItems();
        eventCheerViewer.onExpire += OnExpireEventCheer;

        if( _state.area != null && _state.area.isEvent ) 
        {
            SetActiveMobs( true );

            ShowEventItems();
        }
        else 
        {
            SetActiveMobs( false );
        }
    }

    /// <summary>
    /// Looks up the master data for each collected item id, in state order, and hands the list to
    /// the pager.
    /// </summary>
    private void SetupCollectionItemPageManager()
    {
        List<ItemData> itemDataList = new List<ItemData>();
        for( int i = 0; i < _state.collectionItemIds.Count; i++ )
        {
            ItemData itemData = MasterDataManager.GetItem( _state.collectionItemIds[i] );
            itemDataList.Add( itemData );
        }

        _collectionItemPageManager.SetUp( itemDataList );
    }

    [SerializeField] CollectionItemPageManager _collectionItemPageManager;

    /// <summary>
    /// Starts the opening sequence and the team battle speech loop; the loop's first call waits a
    /// random delay from DelayTimeTeamBattleSerif.
    /// </summary>
    public void StartPractice()
    {
        StartCoroutine( CoPlayStartAnimation() );

        float delay = DelayTimeTeamBattleSerif();
        Invoke( "LoopPlayTeamBattleSerif", delay );

        // 学習中なら残り周回が見えないように背景色を戻す
        if( MyUserData.Instance.IsInFirstTutorial() ) 
        {
            Singleton<TutorialManager>.Instance.ChangeCameraLayer();
        }
    }

    /// <summary>
    /// Chooses the opening by the saved resume phase, so a session cut off mid-turn continues where
    /// it stopped. Each branch ends either by readying the next die through OnStopFinished or by
    /// replaying the step that was in progress.
    /// </summary>
    IEnumerator CoPlayStartAnimation()
    {
        currentSquare.PrepareStop();

        switch( _state.resumePhase )
        {
            case PracticeState.ResumePhase.Start:
                {
                    // Fresh start: wait, play the avatar's entry onto its square, then after 0.95
                    // s play the pair or normal start animation, whose end calls
                    // PlayStartAnimationCompleted.
                    yield return new WaitForSeconds( 1.0f );
                    avatar.PlayEntryAnimation( currentSquare );

                    yield return new WaitForSeconds( 0.95f );
                    BaseGameAnimation startAnimation = null;
                    if( _state.isPairTraining )
                    {
                        startAnimation = _pairStartAP.animation;
                    }
                    else
                    {
                        startAnimation = _normalStartAP.animation;
                    }
                    startAnimation.Play( PlayStartAnimationCompleted );

                    Singleton<SoundManager>.Instance.PlaySE( SeId.PracticeStart, 0 );
                    break;
                }
            // The die had already started rolling, so the front value of nextDotsList is readied
            // and rolled again; the saved result is replayed, not redrawn.
            case PracticeState.ResumePhase.DiceRolled:
                {
                    avatar.SetPosition( currentSquare );
                    StayAvatar();
                    yield return new WaitForSeconds( 1.3f );

                    dice.Ready( _state.nextDotsList[0] );
                    dice.Roll( _state.nextDotsList[0] );
                    break;
                }
            // A card request was in flight: the stored request is sent again while paused, and
            // then the card's effect is replayed.
            case PracticeState.ResumePhase.UseCard:
                {
                    avatar.SetPosition( currentSquare );
                    StayAvatar();
                    OnStopFinished();

                    // The card's item id comes from the item_id parameter of the stored request.
                    int cardItemId = int.Parse( _state.processingPracticeConsumeCardRequest.parameters["item_id"].ToString() );

                    // 警告ウィンドウと区別つかないとあやしいのでポーズ状態で通信
                    Pause();
                    PracticeServiceGenerated.New().ConsumeCard( _state.processingPracticeConsumeCardRequest,
                        cardResult =>
                        {
                            // For this one item id the result is read as a team event cheer
                            // result. The card is used only when the cheer's user id matches the
                            // local user; otherwise play just resumes.
                            if( cardItemId == 170001 ) 
                            {
                                CardTeamEventCheerResultData eventCheerResult = JsonConvert.DeserializeObject<CardTeamEventCheerResultData>( cardResult.ToString() );
                                if( eventCheerResult.teamEventCheer.userId == MyUserData.Instance.id ) 
                                {
                                    PrepareUseCard( cardItemId, cardResult );
                                    Resume();
                                    UseCard();
                                } 
                                else 
                                {
                                    Resume();
                                }
                            }
                            else
                            {
                                PrepareUseCard( cardItemId, cardResult );
                                Resume();
                                UseCard();
                            }
                        },
                        Singleton<SystemMessageManager>.Instance.HandleError
                    );
                    break;
                }
            // Mini-game phases: the avatar is placed on its square and, after 0.5 s,
            // ResumeMiniGame runs that square's stop again.
            case PracticeState.ResumePhase.RaidPlay:
            case PracticeState.ResumePhase.RaidAttack:
            case PracticeState.ResumePhase.TeamBattlePlay:
            case PracticeState.ResumePhase.TeamBattleAttack:
            case PracticeState.ResumePhase.DerbyPlay:
            case PracticeState.ResumePhase.DerbyComplete:
                {
                    avatar.SetPosition( currentSquare );
                    StayAvatar();
                    Invoke( "ResumeMiniGame", 0.5f );
                    break;
                }
            // Any other phase, such as Idle after a finished turn, waits 1.3 s and then readies
            // the next die or completes the practice.
            default:
                {
                    avatar.SetPosition( currentSquare );
                    StayAvatar();
                    yield return new WaitForSeconds( 1.3f );

                    OnStopFinished();
                    break;
                }
        }
    }

    /// <summary>
    /// Runs the stop of a mini-game square again; if the saved square is of another type, the error
    /// is logged and play continues as if the stop had finished.
    /// </summary>
    void ResumeMiniGame()
    {
        if( currentSquare.squareType == SquareData.SquareType.Raid
         || currentSquare.squareType == SquareData.SquareType.TeamBattle 
         || currentSquare.squareType == SquareData.SquareType.EventDerby ) 
        {
            currentSquare.OnStop();
        }
        else
        {
            Debug.LogError( "Current square is not raidSquare" );
            OnStopFinished();
        }
    }

    /// <summary>
    /// Frees both start animations, whichever one played. In the first tutorial a dice explanation
    /// comes first, and closing it leads to StartPracticeTutorial.
    /// </summary>
    void PlayStartAnimationCompleted()
    {
        _pairStartAP   .DestroyAnimation();
        _normalStartAP .DestroyAnimation();
        StayAvatar();

        if( MyUserData.Instance.IsInFirstTutorial() )
        {
            // 練習では出ポンしか起こらないのでダイス説明
            StoryData story = TutorialServiceGenerated.New().GetFirstTutorialState().storyInfo.diceExplanation;
            TalkLargeScene.Open( story, StartPracticeTutorial, null, TalkSceneBase.CloseType.Auto, false, new Button.ButtonParamsForLabelText( Localization.instance.Get( "tut_button_dice_explanation" ) ) );
        }
        else
        {
            OnStopFinished();
        }
    }

    /// <summary>
    /// OnStopFinished does not ready the die during the first tutorial, so SpotlightDiceButton
    /// readies it here.
    /// </summary>
    void StartPracticeTutorial()
    {
        OnStopFinished();
        SpotlightDiceButton();
    }

    /// <summary>
    /// Readies the die and highlights it. Once the spotlight shows, the die moves to the tutorial
    /// layer, and OnDiceRollStart moves it back.
    /// </summary>
    public void SpotlightDiceButton()
    {
        ReadyDice();

        Singleton<TutorialManager>.Instance.spotlight.Show( dice.spotlightTarget, () =>
        {
            Singleton<TutorialManager>.Instance.ChangeLayer( dice.gameObject, false );
        }, 
        0, 1.2f );
    }

    #region スゴロク

    /// <summary>
    /// Rebuilds one square from the current state's data, replacing the runtime square at that
    /// index. Indices at or past the count are logged and ignored.
    /// </summary>
    public void SetUpSquare( int squareIndex )
    {
        if( squareIndex >= _squares.Count ) {
            Debug.LogError( "out of range square index: " + squareIndex );
            return;
        }

        SetUpSquare( _squares[squareIndex], _state.squareDataList[squareIndex], squareIndex );
    }

    /// <summary>
    /// Creates the runtime square for the data's type beside the original, under the same parent,
    /// stores it in the list and removes the original. The new square gets OnPassFinished and
    /// OnStopFinished as the callbacks for passing and stopping.
    /// </summary>
    private void SetUpSquare( SquareBase originalSquare, SquareData squareData, int squareIndex )
    {
        GameObject prefab = GetSquarePrefab( squareData.type );
        
        GameObject repleacement = NGUITools.AddChild( originalSquare.transform.parent.gameObject, prefab );
        RuntimeSquareBase newSquare = repleacement.GetComponent<RuntimeSquareBase>();
        // Names sort by track position, e.g. index 7 gives "07_" followed by the prefab's name.
        newSquare.name = squareIndex.ToString( "00" ) + "_" + prefab.name;
        newSquare.SetUp( this, squareIndex, originalSquare, squareData, OnPassFinished, OnStopFinished );

        _squares[squareIndex] = newSquare;

        // Destruction waits until the end of the frame, so the original handed to newSquare.SetUp
        // still exists for the rest of this frame.
        StartCoroutine( CoDelayDestroy( originalSquare.gameObject ) );
    }

    IEnumerator CoDelayDestroy( GameObject oldSquare )
    {
        yield return new WaitForEndOfFrame();
        Destroy( oldSquare.gameObject );
    }

    /// <summary>
    /// Maps a square type to its prefab; the normal type and any type not listed use the normal
    /// square prefab.
    /// </summary>
    private GameObject GetSquarePrefab( SquareData.SquareType squareType )
    {
        switch( squareType )
        {
            case SquareData.SquareType.Facility:
                return facilitySquarePrefab;
            case SquareData.SquareType.CoinGet:
                return coinGetSquarePrefab;
            case SquareData.SquareType.MultiCoinGet:
                return multiCoinGetSquarePrefab;
            case SquareData.SquareType.DiceCount:
                return diceCountSquarePrefab;
            case SquareData.SquareType.AbilityGauge:
                return abilityGaugeSquarePrefab;
            case SquareData.SquareType.CollectionItem:
                return collectionItemSquarePrefab;
            case SquareData.SquareType.CharacterCollectionItem:
                return characterCollectionItemSquarePrefab;
            case SquareData.SquareType.LoveGauge:
                return loveGaugeSquarePrefab;
            case SquareData.SquareType.CardGet:
                return cardGetSquarePrefab;
            case SquareData.SquareType.GameItemExperiencePoint:
                return gameItemExperiencePointPrefab;
            case SquareData.SquareType.Raid:
                return raidSquarePrefab;
            case SquareData.SquareType.TeamBattle:
                return teamBattleSquarePrefab;
            case SquareData.SquareType.EventDerby:
                return eventDerbySquarePrefab;
            default:
                return normalSquarePrefab;
        }
    }

    /// <summary>
    /// A tap on the board while the die lands or the avatar runs switches the rest of this turn to
    /// fast mode.
    /// </summary>
    void OnGlobalClick()
    {
        _avatarRunMode = PracticeAvatar.RunMode.Fast;
    }

    /// <summary>
    /// Called when a roll begins. The resume phase is set to DiceRolled and saved once, so an
    /// interruption from here replays the roll; the in-memory phase then returns to Idle.
    /// </summary>
    void OnDiceRollStart()
    {
        if( _state.resumePhase != PracticeState.ResumePhase.DiceRolled )
        {
            _state.resumePhase = PracticeState.ResumePhase.DiceRolled;
            PracticeServiceGenerated.New().SaveResumeData();

        }

        _state.resumePhase = PracticeState.ResumePhase.Idle;
        // The die is spent as soon as the roll starts.
        _state.remainDiceCount--;
        _remainDiceCountDisplay.SetDiceCount( _state.remainDiceCount );

        EnableDragMap( false );
        _amuletSwitcher.SetEnable( false );
        // The air burst plays at the touch point, or at the die when there is no touch.
        AutoPlayAirBrushEffect( dice.transform.position );
        CloseAbilityMeters();
        // イベント 2 * 学習中 * ダイス押した
        if( MyUserData.Instance.IsInFirstTutorial() ) 
        {
            Singleton<TutorialManager>.Instance.RevertLayer( dice.gameObject );
            Singleton<TutorialManager>.Instance.spotlight.Hide();
        }

        // The collection pager returns to its first page and stays locked until ReadyDice.
        _collectionItemPageManager.GoTo( 0 );
        _collectionItemPageManager.pageChangeAllow = false;
    }

    /// <summary>
    /// Speed-up taps become possible once the die's jump ends.
    /// </summary>
    void OnDiceJumpFinish()
    {
        _globalCollider.enabled = true;
    }

    /// <summary>
    /// Takes the front value of the queued rolls as the move count and appends a fresh value from 1
    /// to 6 (the upper bound of Next is exclusive), so the queue keeps its length. It then starts
    /// the first move directly.
    /// </summary>
    void OnDiceRolled()
    {
        _remainMove = _state.nextDotsList[0];
        _state.nextDotsList.RemoveAt( 0 );
        _state.nextDotsList.Add( new System.Random().Next( 1, 7 ) );

        dice.Reset();
        HidePreviewDices();

        OnPassFinished();
    }

    /// <summary>
    /// Runs after each avatar move: applies the step to the index and to the moves left, then
    /// either stops or passes.
    /// </summary>
    void OnAvatarMoveFinished()
    {
        currentSquareIndex           += _runStep;
        avatar   .direction           = currentSquare.nextDirection;
        _globalCollider.enabled       = false;

        PlaySmokeRun();

        // e.g. a roll of 4 in normal mode gives 3, 2, 1, 0 over four moves; in fast mode one jump
        // of 4 gives 0 at once.
        _remainMove -= _runStep;

        // 駒の停止処理
        bool isStop = ( _remainMove == 0 || currentSquare.isForceStop );
        // A forced-stop square ends the turn early and drops the steps left. The stop index goes
        // into state, so a later SetUp places the avatar there.
        if( isStop )
        {
            _remainMove = 0;
            _state.lastStoppedSquareIndex = currentSquareIndex;
            // The square's stop handling ends in OnStopFinished, and OnPass ends in
            // OnPassFinished, which continues the walk.
            currentSquare.OnStop();
        }
        else
        {
            currentSquare.OnPass();
        }
    }

    /// <summary>
    /// Starts one move from the current square: picks the target and step count, tells the target
    /// whether the avatar will stop there, then runs the avatar and the camera.
    /// </summary>
    void OnPassFinished()
    {
        currentSquare.OnLeave();

        Singleton<SoundManager>.Instance.PlaySE( SeId.Footprint, 0 );

        RuntimeSquareBase nextSquare = SquareNextMoveTo( out _runStep );

        // Uses <= so a jump covering every step left counts as the last move; OnAvatarMoveFinished
        // decides the stop again after the move.
        bool isStop = ( _remainMove <= _runStep || nextSquare.isForceStop );
        nextSquare.OnEnter( isStop );

        _globalCollider.enabled = true;
        avatar.runMode          = _avatarRunMode;
        avatar.MoveTo( nextSquare, isStop, _runStep );
        // A jump over several squares releases the camera pin from ReadyDice, so the camera
        // follows from now on.
        if( _runStep != 1 )
        {
            _isCameraFixed = false;
        }

        // カメラを移動
        bool ignoreCameraFix = isStop && nextSquare.ignoreCameraFix;
        // The camera follows when it is not pinned, when the landing square ignores the pin on a
        // stop, or once the avatar leaves the pinned square. e.g. readying at 10 pins the camera
        // on 12; moves to 11 and to 12 leave it still, and the move away from 12 frees it.
        if( !_isCameraFixed || ignoreCameraFix || currentSquareIndex == _cameraFixedPositionSquareIndex )
        {
            _isCameraFixed = false;
            Vector3 cameraPosition = nextSquare.GetCameraPosition( isStop );
            cameraPosition.z       = practiceCamera.transform.localPosition.z;
            // Tween length is the avatar's run time per step times the step count, with linear
            // easing to match the run.
            TweenPracticeCamera( cameraPosition, avatar.runTime * _runStep, EaseType.Linear );
        }
    }

    /// <summary>
    /// Called after a stop or a resumed step: resets the run mode, then readies the next die if any
    /// remain, or else completes the practice. During the first tutorial the die is not readied
    /// here, and a thanks story comes before completion.
    /// </summary>
    void OnStopFinished()
    {
        _avatarRunMode = PracticeAvatar.RunMode.Normal;

        if( _state.remainDiceCount > 0 )
        {
            if( !MyUserData.Instance.IsInFirstTutorial() )
            {
                ReadyDice();
            }
        }
        else
        {
            if( MyUserData.Instance.IsInFirstTutorial() )
            {
                var state = TutorialServiceGenerated.New().GetFirstTutorialState();
                StoryData story = state.storyInfo.completeThanks;    // 周回完了

                TalkLargeScene.Open( story, CompletePractice, null, TalkSceneBase.CloseType.Auto, false, new Button.ButtonParamsForLabelText( Localization.instance.Get( "tut_button_practice_complete_thanks" ) ) );
            }
            else
            {
                CompletePractice();
            }
        }
    }

    /// <summary>
    /// Square the waiting camera is pinned on and whether that pin still holds; ReadyDice sets
    /// both, OnPassFinished clears the flag.
    /// </summary>
    int _cameraFixedPositionSquareIndex;
    bool _isCameraFixed;

    /// <summary>
    /// Picks the next target square and how many squares the move covers. Fast mode jumps to the
    /// first of the next remainMove - 1 squares that forces a stop, always wants OnPass, or turns
    /// from the current direction; with no match it jumps every step left. Normal mode always steps
    /// one square.
    /// </summary>
    RuntimeSquareBase SquareNextMoveTo( out int runStep )
    {
        if( _avatarRunMode == PracticeAvatar.RunMode.Fast )
        {
            // e.g. at 10 with 5 left and square 13 changing direction: i = 3 matches, so runStep
            // is 3 and square 13 is returned; with no match runStep is 5 and square 15 is
            // returned.
            for( int i = 1; i < remainMove; i++ )
            {
                int moveToIndex = ( currentSquareIndex + i ) % _squares.Count;
                RuntimeSquareBase moveToSquare = _squares[moveToIndex];
                if( moveToSquare.isForceStop || 
                    moveToSquare.alwayCallOnPass || 
                    moveToSquare.nextDirection != currentSquare.nextDirection  )
                {
                    runStep = i;
                    return moveToSquare;
                }
            }

            runStep = remainMove;
            int moveToFinalIndex = ( currentSquareIndex + remainMove ) % _squares.Count;
            return _squares[moveToFinalIndex];
        }
        else
        {
            runStep = 1;
            return nextSquare;
        }
    }

    /// <summary>
    /// Public route to ReadyDice, which OnStopFinished skips during the first tutorial.
    /// </summary>
    public void TutorialReadyDice()
    {
        ReadyDice();
    }

    /// <summary>
    /// Readies the die with the value already queued, enables the amulet switch and pins the camera
    /// two squares ahead, e.g. at index 29 of 30 it pins on (29 + 2) % 30 = 1.
    /// </summary>
    void ReadyDice()
    {
        dice.Ready( _state.nextDotsList[0] );
        _amuletSwitcher.SetEnable( true );

        // サイコロ待機中は2マス先にカメラを固定
        _isCameraFixed = true;
        _cameraFixedPositionSquareIndex = ( currentSquareIndex + 2 ) % _squares.Count;
        Vector3 cameraPosition = _squares[_cameraFixedPositionSquareIndex].GetCameraPosition( false );
        cameraPosition.z       = practiceCamera.transform.localPosition.z;
        TweenPracticeCamera( cameraPosition, 1.0f, EaseType.EaseOutCubic, () =>
        {
            // Drag is enabled only if the die is still ready when the tween ends, so a roll
            // started during the tween keeps the map locked.
            EnableDragMap( dice.isReady );
        } );

        ShowPreviewDices();
        _collectionItemPageManager.pageChangeAllow = true;
    }
    #endregion スゴロク

    #region カメラ

    /// <summary>
    /// Tweens the camera's local position with HOTween; onComplete, if given, runs when the tween
    /// ends.
    /// </summary>
    public void TweenPracticeCamera( Vector3 position, float time, EaseType easeType, OnComplete onComplete = null )
    {
        HOTween.To( practiceCamera.transform, time, new TweenParms()
            .Prop( "localPosition", position )
            .Ease( easeType )
            .OnComplete( () =>
            {
                if( onComplete != null ) 
                {
                    onComplete();
                }
            } ) );
    }

    #endregion カメラ

    #region エフェクト関連

    public void StayAvatar()
    {
        PlayerAvatarAnimation.AnimationName animationName = PlayerAvatarAnimation.AnimationName.Stand;
        avatar.PlayAnimation( animationName );
    }
       
    public void PlayAvatarAnimation( PlayerAvatarAnimation.AnimationName animationName, bool isHardReset = false )
    {
        avatar.PlayAnimation( animationName, isHardReset );
    }

    /// <summary>
    /// Takes a run smoke from a pool made on first use (6 objects, growing when short) and places
    /// it between the current and the previous square.
    /// </summary>
    public void PlaySmokeRun()
    {
        if( !Singleton<PoolingManager>.Instance.IsPooling<SmokeEffectRun>() ) 
        {
            Singleton<PoolingManager>.Instance.AddPoolingObject<SmokeEffectRun>( _smokeRunPrefab, 6, PoolingManager.ShortageBehaviour.Add );
        }
        SmokeEffectRun smoke = Singleton<PoolingManager>.Instance.GetPoolingObject<SmokeEffectRun>();
        // Facing the front gives no vertical offset and a depth one below the avatar; other
        // directions get the offset and a depth one above.
        Vector3 smokeOffsetY = avatar.avatar.direction.IsFront() ? Vector3.zero : _runSmokeOffsetY;
        smoke.offsetPosition = smokeOffsetY;
        int offsetDepth = avatar.avatar.direction.IsFront() ? -1 : 1;

        Vector3 worldPosition = GetRunSmokePosition();

        PlaySmoke( smoke, worldPosition, offsetDepth );
    }

    /// <summary>
    /// Works like PlaySmokeRun with a pool of 2, but places the smoke on the current square with no
    /// offset.
    /// </summary>
    public void PlaySmokeJump()
    {
        if( !Singleton<PoolingManager>.Instance.IsPooling<SmokeEffectJump>() ) 
        {
            Singleton<PoolingManager>.Instance.AddPoolingObject<SmokeEffectJump>( _smokeJumpPrefab, 2, PoolingManager.ShortageBehaviour.Add );
        }
        SmokeEffectJump smoke       = Singleton<PoolingManager>.Instance.GetPoolingObject<SmokeEffectJump>();
        int             offsetDepth = avatar.avatar.direction.IsFront() ? -1 : 1;

        PlaySmoke( smoke, currentSquare.transform.position, offsetDepth );
    }

    /// <summary>
    /// Clears particles left from the object's previous use in the pool, then puts it under the
    /// smoke root at unit scale, with its depth set relative to the avatar's render queue depth.
    /// </summary>
    private void PlaySmoke( RenderQueueObject smoke, Vector3 worldPosition, int offsetDepth = -1 )
    {
        ParticleSystem particleSystem = smoke.GetComponentInChildren<ParticleSystem>();
        particleSystem.Clear();

        smoke.transform.parent        = _smokeRoot;
        smoke.transform.localScale    = Vector3.one;
        smoke.transform.position      = worldPosition;
        smoke.depth                   = avatar.avatarRenderQueueAdjusterDepth + offsetDepth;
    }

    /// <summary>
    /// The previous square wraps to the last one at index 0. The position is a blend, e.g. with
    /// follow 0.25 and the previous square at x 0 and the current at x 100, the smoke sits at x 75.
    /// </summary>
    private Vector3 GetRunSmokePosition()
    {
        int lastSquareIndex = ( currentSquareIndex > 0 ) ? currentSquareIndex - 1 : _squares.Count - 1;
        Vector3 lastPosition = _squares[lastSquareIndex].transform.position;
        Vector3 currentPosition = currentSquare.transform.position;

        Vector3 position = ( currentPosition + _runSmokeOffsetFollow * ( lastPosition - currentPosition ) );

        return position;
    }

    /// <summary>
    /// Returns a pooled object to its pool after delay seconds, through a coroutine on this
    /// controller.
    /// </summary>
    private void ReleasePoolingObject<T>( T poolObject, float delay ) where T : BaseScript
    {
        StartCoroutine( CoReleasePoolingObject<T>( poolObject, delay ) );
    }

    IEnumerator CoReleasePoolingObject<T>( T poolObject, float delay ) where T : BaseScript
    {
        yield return new WaitForSeconds( delay );
        Singleton<PoolingManager>.Instance.ReleasePoolingObject<T>( poolObject );
    }

    #endregion エフェクト関連

    #region スクロール時Shield

    /// <summary>
    /// Sets the shield panel's depth before showing it, so the caller chooses which layers it
    /// covers.
    /// </summary>
    public void ShowShield( int panelDepth = 0 )
    {
        _stageShieldPanel.depth = panelDepth;
        _stageShieldPanel.gameObject.SetActive( true );
        _stageShield.Display();
    }

    /// <summary>
    /// The panel is deactivated only after the shield's hide animation completes.
    /// </summary>
    public void HideShield()
    {
        _stageShield.Hide( () =>
        {
            _stageShieldPanel.gameObject.SetActive( false );
        } );
    }

    #endregion

    #region スゴロク終了

    /// <summary>
    /// Runs the end sequence: stops input, waits for the talk and the gauges to settle, then plays
    /// the success scene.
    /// </summary>
    public void CompletePractice()
    {
        StartCoroutine( CoCompletePractice() );
    }

    IEnumerator CoCompletePractice()
    {
        dice.Reset();
        _amuletSwitcher.SetEnable( false );

        // Polls every frame until the talk window is neither preparing nor talking.
        while( talk.isPrepair || talk.isTalking )
        {
            yield return 0;
        }

        // ゲージ更新待ち
        List<Meter> updatingMeters = new List<Meter>();

        foreach( AbilityMeter abilityMeter in abilityMeters ) 
        {
            if( abilityMeter.isUpdating ) 
            {
                updatingMeters.Add( abilityMeter );
            }
        }

        // Drops finished meters every 0.1 s. The index moves on only when a meter is kept, because
        // RemoveAt shifts the next meter into the same slot.
        while( updatingMeters.Count > 0 ) 
        {
            yield return new WaitForSeconds( 0.1f );
            for( int i = 0; i < updatingMeters.Count; ) 
            {
                if( updatingMeters[i].isUpdating ) 
                {
                    ++i;
                } 
                else 
                {
                    updatingMeters.RemoveAt( i );
                }
            }
        }
        yield return new WaitForSeconds( 0.3f );
        PracticeSuccessScene.Play( SuccessAnimationShowComplete );
    }

    /// <summary>
    /// In the first tutorial the success scene expands at once. Otherwise the completion story from
    /// a freshly fetched state plays first, and the expand follows 0.8 s after it; an empty story
    /// completes at once in TalkPlay.
    /// </summary>
    void SuccessAnimationShowComplete()
    {
        if( MyUserData.Instance.IsInFirstTutorial() )
        {
            ExpandSuccessAnimation();
        }
        else
        {
            PracticeState finishState = PracticeServiceGenerated.New().GetState();

            TalkPlay( finishState.completeStory,
                () =>
                {
                    this.Invoke(
                        "ExpandSuccessAnimation",
                        0.8f
                    );
                },
                TalkBase.CompleteType.None,
                null,
                TalkSceneBase.CloseType.Auto,
                null
            );
        }
    }

    void ExpandSuccessAnimation()
    {
        PracticeSuccessScene.Expand();
    }

    #endregion スゴロク終了

    #region バックグラウンド「ポーズ」

    /// <summary>
    /// Freezes the die, map drag and stage animations, then tells onGamePause listeners.
    /// </summary>
    public void Pause()
    {
        dice.Pause();
        EnableDragMap( false );
        PlayStageAnimation( false );

        if( onGamePause != null ) 
        {
            onGamePause();
        }
    }

    /// <summary>
    /// Reverses Pause, enabling drag only while the die is ready, then tells onGameResume
    /// listeners.
    /// </summary>
    public void Resume()
    {
        dice.Resume();
        EnableDragMap( dice.isReady );
        PlayStageAnimation( true );

        if( onGameResume != null ) 
        {
            onGameResume();
        }
    }

    #endregion

    /// <summary>
    /// Undoes what Init and SetUp attached: drops the state and square list, removes the event
    /// handlers and stops the scheduled speech loop before the base teardown.
    /// </summary>
    public override void Format()
    {
        _state = null;
        _squares.Clear();
        avatar.onMoveFinished -= OnAvatarMoveFinished;
        if( _practiceStage != null ) 
        {
            _practiceStage.mapScroller.onScroller -= OnScrollMap;
        }
        teamBandViewer.onExpire -= OnExpireTeamBand;
        eventCheerViewer.onExpire -= OnExpireEventCheer;
        _collectionItemPageManager = null;

        CancelInvoke( "LoopPlayTeamBattleSerif" );

        base.Format();
    }

    public override void OnDestroy()
    {
        instance = null;
        base.OnDestroy();
    }

    #region サイコロ

    /// <summary>
    /// Each preview marks a possible landing: preview i sits on the square i + 1 ahead, shown only
    /// where that square asks for a preview.
    /// </summary>
    public void ShowPreviewDices()
    {
        for( int i = 0; i < 6; i++ )
        {
            RuntimeSquareBase square = GetForwardSquareAt( i + 1 );
            if( square.showPreviewDice )
            {
                _previewDices[i].SetActive( true );
                _previewDices[i].transform.position = square.transform.position;
            }
            else
            {
                _previewDices[i].SetActive( false );
            }
        }
    }

    public void HidePreviewDices()
    {
        for( int i = 0; i < 6; i++ )
        {
            _previewDices[i].SetActive( false );
        }
    }

    #endregion

    #region スクウェア矢印

    /// <summary>
    /// Indices out of range are ignored and leave the arrow as it was.
    /// </summary>
    public void ShowSquareArrow( int squareIndex )
    {
        if( squareIndex < 0 || squareIndex >= _squares.Count ) 
        {
            return;
        }
        _squareArrow.SetActive( true );
        _squareArrow.transform.position = _squares[squareIndex].transform.position;
    }

    public void HideSquareArrow()
    {
        _squareArrow.SetActive( false );
    }

    #endregion

    #region エフェクト：獲得金額

    /// <summary>
    /// Animates the display to the state's coin total, so the state must hold the new total before
    /// the call.
    /// </summary>
    public void UpdateCoinDisplay( System.Action callback = null )
    {
        coinDisplay.UpdateWithAnimation( _state.gotCoin, callback );
    }

    public void PlayCoinSpark()
    {
        coinDisplay.PlaySpark();
        coinDisplay.Shake();
    }

    #endregion

    #region エフェクト：パラメータゲージ

    /// <summary>
    /// Animates the meter to the state's current ability and gauge values. For an unknown type the
    /// error is logged and onComplete still runs, so chained effects go on.
    /// </summary>
    public void UpdateAbilityMeter( AbilityType abilityType, System.Action onComplete = null )
    {
        AbilityMeter abM = GetAbilityMeter( abilityType );

        if( abM == null )
        {
            Debug.LogError( "invalid ability type " + abilityType );
            if( onComplete != null ) {
                onComplete();
            }
            return;
        }

        // The caller's onComplete runs inside the first callback, after its gauge sound.
        abM.UpdateTo( _state.GetAbility( abilityType ), _state.GetAbilityGauge( abilityType ), ( ) => 
                      {
                          Singleton<SoundManager>.Instance.PlaySE( SeId.GaugeUp, 2 );
                          if( onComplete != null )
                          {
                              onComplete();
                          }
                      }, ( ) => 
                      {
                          Singleton<SoundManager>.Instance.PlaySE( SeId.GaugeUp, 0 );
                      } );
    }

    public void PlayAbilityMeterSpark( AbilityType abilityType )
    {
        AbilityMeter abM = GetAbilityMeter( abilityType );

        abM.PlaySpark();
        abM.Shake();
    }

    #endregion

    #region トーク

    /// <summary>
    /// Plays a story in one of two ways. If any line stands on the right, the left talker hides and
    /// then the full TalkScene opens; otherwise the story plays in the embedded talk window, raised
    /// to depth 10 when it has more than one line.
    /// </summary>
    public void TalkPlay(
        StoryData story,
        TalkBase.TalkCompleteDelegate onComplete = null,
        TalkBase.CompleteType talkCompleteType = TalkBase.CompleteType.None,
        TalkBase.TalkCompleteDelegate onTalkComplete = null,
        TalkSceneBase.CloseType windowCloseType = TalkSceneBase.CloseType.Auto,
        PlayerMinimumData companionPlayer = null,
        TalkSceneBase.Background background = TalkSceneBase.Background.Default
    )
    {
        Singleton<SoundManager>.Instance.StopCharacterVoice();
        // A null or empty story finishes at once: the default talker returns while dice remain,
        // then onTalkComplete and onComplete run in that order.
        if( story == null || story.storySerifs.Count == 0 )
        {
            if( _state.remainDiceCount > 0 )
            {
                ShowDefaultTalker();
            }
            
            if( onTalkComplete != null )
            {
                onTalkComplete();
            }

            if( onComplete != null ) 
            {
                onComplete();
            }
            return;
        }

        bool isRightCharacter = false;
        foreach( StorySerifLargeData d in story.storySerifs )
        {
            if( d.standing == CharacterStanding.Right )
            {
                isRightCharacter = true;
                break;
            }
        }

        if( isRightCharacter )
        {
            talk.left.Hide( () =>
            {
                TalkScene.Open( story, onComplete, talkCompleteType, onTalkComplete, windowCloseType, companionPlayer, true, background );
            });
        }
        else
        {
            if( story.storySerifs.Count > 1 )
            {
                ChangeTalkPanelDepth( 10 );
            }
            // Only one inline completion is held at a time; a later TalkPlay before this one ends
            // replaces it.
            _onTalkComplete = onComplete;
            talk.TalkPlay( story, OnTalkComplete, talkCompleteType, companionPlayer );
        }
    }

    /// <summary>
    /// Restores the talk panel depth and runs the stored completion once, then clears it.
    /// </summary>
    void OnTalkComplete()
    {
        RevertTalkPanelDepth();
        if( _onTalkComplete != null )
        {
            _onTalkComplete();
            _onTalkComplete = null;
        }
    }

    int _talkPanelOriginDepth;
    TalkBase.TalkCompleteDelegate _onTalkComplete;

    public void HideTalker( TalkCharacter.HideCompleteDelegate onHideComplete = null )
    {
        Singleton<SoundManager>.Instance.StopCharacterVoice();
        talk.left.Hide( onHideComplete );
    }

    /// <summary>
    /// Shows the player's avatar as talker only outside the first tutorial and while dice remain;
    /// the callback runs in every case.
    /// </summary>
    public void ShowDefaultTalker( TalkCharacter.ShowCompleteDelegate callback = null )
    {
        if( MyUserData.Instance.IsInFirstTutorial() )
        {
            if( callback != null ) 
            {
                callback();
            }
        }
        else if( _state.remainDiceCount > 0 )
        {
            ShowTalker( playerAvatarId, callback );
        }
        else
        {
            if( callback != null ) 
            {
                callback();
            }
        }
    }

    /// <summary>
    /// If that character is already shown, it just stops its speech and calls back at once;
    /// otherwise it shows the character with the normal expression and calls back when the show
    /// ends.
    /// </summary>
    public void ShowTalker( int avatarId, TalkCharacter.ShowCompleteDelegate callback = null )
    {
        Singleton<SoundManager>.Instance.StopCharacterVoice();
        if( talk.left.characterId == avatarId )
        {
            talk.left.StopSpeaking();
            if( callback != null ) 
            {
                callback();
            }
        }
        else
        {
            talk.left.Show( avatarId, CharacterExpression.Normal, false, () =>
            {
                if( callback != null ) 
                {
                    callback();
                }
            } );
        }
    }

    public void ChangeTalkPanelDepth( int depth )
    {
        talkPanel.depth = depth;
    }

    public void RevertTalkPanelDepth()
    {
        talkPanel.depth = _talkPanelOriginDepth;
    }
    #endregion    

    #region エフェクト：エアブラシ

    /// <summary>
    /// Uses the current touch's screen point, converted through the camera that got the press; with
    /// no current touch it plays at the given position.
    /// </summary>
    public void AutoPlayAirBrushEffect( Vector3 defaultWorldPosition )
    {
        UICamera.MouseOrTouch mouse = UICamera.currentTouch;
        if( mouse != null )
        {
            Camera cam = mouse.pressedCam;
            Vector2 position = UICamera.currentTouch.pos;
            Vector3 worldPosition = cam.ScreenToWorldPoint( position );
            PlayAirBrushEffect( worldPosition );
        }
        else
        {
            PlayAirBrushEffect( defaultWorldPosition );
        }
    }

    public void PlayAirBrushEffect( Vector3 worldPosition )
    {
        airBurstEffect.transform.position = worldPosition;
        airBurstEffect.Play();
    }

    #endregion

    #region エフェクト：品物獲得

    /// <summary>
    /// Passes the collection pager and StartCollectionItemSparkAnimation to the goods animation
    /// along with the item.
    /// </summary>
    public void PlayGoodsGetAnimation( ItemData item, GoodsGetAnimation.OnComplete onShowComplete, GoodsGetAnimation.OnComplete onAnimationComplete )
    {
        GoodsGetAnimation goodsGetAnimation = (GoodsGetAnimation)goodsGetAnimationPrefab.animation;
        goodsGetAnimation.Play( item, onShowComplete, onAnimationComplete, StartCollectionItemSparkAnimation, _collectionItemPageManager );
    }

    #endregion

    #region エフェクト：サイコロ獲得

    /// <summary>
    /// The counter climbs as the flying dice hit. State already holds the total after the gain, so
    /// the shown value is total - diceCount + hitCount; e.g. state 8 after gaining 3 shows 6, 7, 8.
    /// </summary>
    public void PlayDiceGetAnimation( Vector3 position, int diceCount, DiceGetAnimation.OnComplete onComplete )
    {
        _diceGetAnimation.transform.localPosition = position;
        _diceGetAnimation.Play( diceCount, _remainDiceCountDisplay.numberTransform, () => 
        {
            if( onComplete != null ) 
            {
                onComplete();
            }
        }, ( hitCount ) => 
        {
            Singleton<SoundManager>.Instance.PlaySE( SeId.GetItem, 0 );
            _remainDiceCountDisplay.SetDiceCountWithAnimation( _state.remainDiceCount - diceCount + hitCount );
        } );
    }

    #endregion

    #region 汎用非表示update
    /// <summary>
    /// Slides every scroll-out slider and the amulet switch out, covers the meters and pauses the
    /// die; ShowUI brings the sliders back but leaves the meter covers.
    /// </summary>
    public void HideUI()
    {
        foreach( SlideInOutObject slider in _scrollOutObjects )
        {
            slider.SlideOut();
        }
        CloseAbilityMeters();

        _amuletSwitcherSlider.SlideOut();
        dice.Pause();
    }

    /// <summary>
    /// Moves only the footer slider, the amulet switch and the left talker out, and pauses the die.
    /// </summary>
    public void HideFooterUI()
    {
        _scrollOutObjects[_footerScrollOutIndex].SlideOut();
        _amuletSwitcherSlider.SlideOut();
        talk.left.Hide();
        dice.Pause();
    }

    public void ShowUI()
    {
        foreach( SlideInOutObject slider in _scrollOutObjects )
        {
            slider.SlideIn();
        }

        // Once the amulet switch is back in, CheckAmuletSwitcher turns it off if no amulets
        // remain.
        _amuletSwitcherSlider.SlideIn( false, CheckAmuletSwitcher );
        dice.Resume();
    }

    public void ShowFooterUI( bool isShowTalker = true )
    {
        _scrollOutObjects[_footerScrollOutIndex].SlideIn();
        _amuletSwitcherSlider.SlideIn( false, CheckAmuletSwitcher );
        dice.Resume();
        if( isShowTalker ) 
        {
            ShowDefaultTalker();
        }
    }

    /// <summary>
    /// Turns the amulet switch off when it is on and the state holds no chance amulets.
    /// </summary>
    private void CheckAmuletSwitcher()
    {
        int chanceAmuletAmount = _state.GetChanceAmuletAmount();
        if( chanceAmuletAmount <= 0 && _amuletSwitcher.isOn ) 
        {
            _amuletSwitcher.Switch();
        }
    }

    /// <summary>
    /// On the first scroll event of a drag this hides the UI and board colliders, shows the reset
    /// button and saves the camera position; later events are ignored until the reset.
    /// </summary>
    public void OnScrollMap()
    {
        if( _isMapScrolling )
        {
            return;
        }

        EnableTouchableObjects( false );
        _resetMapButton.Show( 0.3f );
        HideUI();
        _talkContainer.SlideOut();
        _isMapScrolling = true;

        _cameraPositionBeforeScroll = practiceCamera.transform.localPosition;
    }

    /// <summary>
    /// Restores the UI and tweens the map back to the saved camera position; drag and board
    /// colliders come back only when that tween ends.
    /// </summary>
    void OnResetMapClick()
    {
        EnableDragMap( false );
        _resetMapButton.Hide();
        _isMapScrolling = false;
        ShowUI();
        _talkContainer.SlideIn();
        _practiceStage.mapScroller.ResetMapPosition( _cameraPositionBeforeScroll, () =>
        {
            EnableDragMap( dice.isReady );
            EnableTouchableObjects( true );
        } );
    }

    void EnableDragMap( bool isEnable )
    {
        _practiceStage.mapScroller.EnableDrag( isEnable );
    }

    void EnableTouchableObjects( bool isEnable )
    {
        foreach( var collider in _touchableObjects )
        {
            collider.enabled = isEnable;
        }
    }

    /// <summary>
    /// Shows the spark at the position of the pager's first icon.
    /// </summary>
    void StartCollectionItemSparkAnimation()
    {
        _collectionItemSpark.transform.position = _collectionItemPageManager.GetInitIconWorldPosition();
        _collectionItemSpark.gameObject.SetActive( true );
        _collectionItemSpark.Play();
    }

    void CloseAbilityMeters()
    {
        foreach( AbilityMeter meter in abilityMeters ) 
        {
            meter.CloseCover();
        }
    }
    #endregion

    #region エラー
    public void ReportError( Metadata metadata )
    {
        if( onError != null ) 
        {
            onError( metadata );
        }
    }
    #endregion

    #region カード

    /// <summary>
    /// Puts up a clear shield that OnUseCardComplete removes, records the card in the service
    /// state's consumed list, and builds and sets up the card from the server result. In an event
    /// area, an event item card also refreshes the card count display.
    /// </summary>
    public void PrepareUseCard( int cardItemId, object cardResult )
    {
        Singleton<ShieldManager>.Instance.DisplayClearShield();

        PracticeState state = PracticeServiceGenerated.New().GetState();
        state.consumedCardIds.Add( cardItemId );
        card = CardBase.New( cardItemId );
        card.Setup( this, cardResult );
        if( state.area != null && state.area.isEvent && MasterDataManager.IsEventItem( state.area.eventId.Value, cardItemId ) )
        {
            ShowCardButtonEventItem( cardItemId );
        }
    }

    public void UseCard()
    {
        if( card != null )
        {
            card.Use( OnUseCardComplete );
        }
        else
        {
            Debug.LogError( "card is NULL" );
        }
    }

    /// <summary>
    /// Removes the shield and clears the card.
    /// </summary>
    void OnUseCardComplete()
    {
        Singleton<ShieldManager>.Instance.HideClearShield();
        card = null;
    }
    #endregion

    #region API Called
    /// <summary>
    /// Snaps the camera, with no tween, over the given squares in order, calling onMoveOnSquare at
    /// each. It waits 0.2 s before, 0.15 s per square and 0.2 s after, so four squares take 1.0 s.
    /// </summary>
    public void MoveCameraOnSquares( List<int> squareIndexs, OnMoveCameraOnSquare onMoveOnSquare, OnComplete onComplete = null )
    {
        StartCoroutine( CoMoveCameraOnSquares( squareIndexs, onMoveOnSquare, onComplete ) );
    }

    IEnumerator CoMoveCameraOnSquares( List<int> squareIndexs, OnMoveCameraOnSquare onMoveOnSquare, OnComplete onComplete = null )
    {
        yield return new WaitForSeconds( 0.2f );

        Vector3 currentCameraPosition = practiceCamera.transform.localPosition;

        foreach( int index in squareIndexs )
        {
            RuntimeSquareBase square = Squares[index];
            Vector3 cameraPosition = square.GetCameraPosition( true );
            cameraPosition.z = currentCameraPosition.z;
            practiceCamera.transform.localPosition = cameraPosition;

            if( onMoveOnSquare != null ) 
            {
                onMoveOnSquare( square );
            }

            yield return new WaitForSeconds( _moveCameraOnSquareDelay );
        }
       
        yield return new WaitForSeconds( 0.2f );

        if( onComplete != null )
        {
            onComplete();
        }
    }

    /// <summary>
    /// Indices of squares of the given type in walking order from the avatar, wrapping round, with
    /// the current square checked first. e.g. with 10 squares at index 7 the order checked is 7, 8,
    /// 9, 0 through 6.
    /// </summary>
    public List<int> GetSquaresFromPlayer( SquareData.SquareType type )
    {
        List<int> indexList = new List<int>();

        int indexBegin = currentSquareIndex;
        int beforeIndex = Squares.Count;

        for( int index = indexBegin; index < beforeIndex; ++index )
        {
            if( Squares[index].squareType == type )
            {
                indexList.Add( index );
            }
        }
        for( int index = 0; index < indexBegin; ++index )
        {
            if( Squares[index].squareType == type )
            {
                indexList.Add( index );
            }
        }

        return indexList;
    }
    #endregion

    #region ヘッダー・チーム対戦、イベント
    /// <summary>
    /// Refreshes the team band and, in event areas, the event items before sliding the sub header
    /// in.
    /// </summary>
    public void ShowSubHeader( bool isImmediate = false )
    {
        ShowTeamBand( isImmediate );
        if( _state.area != null && _state.area.isEvent ) 
        {
            ShowEventItems();
        }
        _scrollOutObjects[_subHeaderScrollOutIndex].SlideIn( isImmediate );
    }

    public void HideSubHeader()
    {
        teamBandViewer.Hide();
        _scrollOutObjects[_subHeaderScrollOutIndex].SlideOut();
    }

    /// <summary>
    /// Reads the event items for the area's event and shows the UI for each: an event cheer with
    /// its card count, or the chance amulet viewer and switch.
    /// </summary>
    private void ShowEventItems()
    {
        PracticeState state = PracticeServiceGenerated.New().GetState();
        if( state.area == null || !state.area.isEvent )
        {
            return;
        }
        int eventId                              = state.area.eventId.Value;
        List<EventItemLargeData> eventItemList   = MasterDataManager.GetEventItems( eventId );

        foreach( EventItemLargeData eventItem in eventItemList )
        {
            switch( eventItem.type )
            {
                case EventItemLargeData.Type.EventCheer:
                    ShowEventCheer( true );
                    ShowCardButtonEventItem( eventItem.itemId );
                    break;
                case EventItemLargeData.Type.ChanceAmulet:
                    ShowChanceAmulet( true );
                    _amuletSwitcher.gameObject.SetActive( true );
                    // The switch is set up once per controller, keyed by the state's event id, or
                    // by "single_raid" when the state has none.
                    if( !_isAmuletSwitcherInited ) 
                    {
                        _amuletSwitcher.Initialize( _state.eventId.HasValue ? _state.eventId.Value.ToString() : "single_raid",
                            ( isAmuletEnabled ) =>
                            {
                                // Turning it on with no amulets opens a dialog whose close runs
                                // CheckAmuletSwitcher, which turns the switch back off; any other
                                // change is stored in state.
                                if( _state.GetChanceAmuletAmount() <= 0 && isAmuletEnabled ) 
                                {
                                    DialogWindow.Open( Localization.instance.Get("amulet_not_enough_single_raid_title"), Localization.instance.Get("amulet_not_enough_single_raid_message"), null, null, CheckAmuletSwitcher );
                                }
                                else
                                {
                                    _state.IsAmuletEnabled = isAmuletEnabled;
                                }
                            } );
                        _isAmuletSwitcherInited = true;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Empties the cheer and chance ball viewers and hides the card info.
    /// </summary>
    private void HideEventItems()
    {
        eventCheerViewer.Setup( null );
        chanceBallViewer.Setup( 0, false );
        _eventCardInfo.Hide();
    }

    /// <summary>
    /// When active, the chance ball viewer shifts to allow for whether the cheer is shown.
    /// </summary>
    public void ShowEventCheer( bool isImmediate = false )
    {
        eventCheerViewer.Setup( _state.teamEventCheer );
        bool hasEventCheer = _state.HasEventCheer( false );
        if( hasEventCheer ) 
        {
            eventCheerViewer.Show( isImmediate );
        }
        if( chanceBallViewer.gameObject.activeSelf )
        {
            chanceBallViewer.FixPosition( isImmediate, hasEventCheer );
        }
    }

    /// <summary>
    /// Shows the owned count only when the user holds at least one; otherwise the info is hidden.
    /// </summary>
    public void ShowCardButtonEventItem( int cardItemId )
    {
        UserItemLargeData eventItem = MyUserData.Instance.GetUserItemByItemId( cardItemId );
        if( eventItem != null && eventItem.havingAmount > 0 )
        {
            _eventCardInfo.Show( eventItem.havingAmount );
        }
        else
        {
            _eventCardInfo.Hide();
        }
    }

    /// <summary>
    /// On expiry the cheer viewer hides and then deactivates, and the chance ball moves to its
    /// position for no cheer.
    /// </summary>
    private void OnExpireEventCheer()
    {
        eventCheerViewer.Hide( false, () =>
        {
            eventCheerViewer.gameObject.SetActive( false );
        } );

        if( chanceBallViewer.gameObject.activeSelf )
        {
            chanceBallViewer.FixPosition( false, false );
        }
    }

    /// <summary>
    /// The viewer is set up every time but shown only when the state has a team band.
    /// </summary>
    public void ShowTeamBand( bool isImmediate = false )
    {
        teamBandViewer.Setup( _state.teamBand );
        if( _state.HasTeamBand() )
        {
            teamBandViewer.Show( isImmediate );
        }
    }

    private void OnExpireTeamBand()
    {
        teamBandViewer.Hide( false, () =>
        {
            teamBandViewer.gameObject.SetActive( false );
        } );
    }

    bool _isAmuletSwitcherInited;

    /// <summary>
    /// Fills the chance ball viewer with the amulet count and shows it, placed by whether an event
    /// cheer is present.
    /// </summary>
    private void ShowChanceAmulet( bool isImmediate = false )
    {
        PracticeState practiceState = PracticeServiceGenerated.New().GetState();

        int amount = practiceState.GetChanceAmuletAmount();
        chanceBallViewer.Setup( amount, true );

        bool hasEventCheer = practiceState.HasEventCheer( false );

        chanceBallViewer.Show( isImmediate, hasEventCheer, true );
    }

    #endregion

    #region 瞬き
    /// <summary>
    /// Turns the idle animation on the squares and stage mobs on or off; Pause and Resume use it.
    /// </summary>
    public void PlayStageAnimation( bool isAnimation )
    {
        foreach( var square in Squares ) 
        {
            square.SwitchAnimationState( isAnimation );
        }
        if( _mobs != null ) 
        {           
            foreach( UISpriteAnimation anim in _mobs ) 
            {
                anim.enabled = isAnimation;
            }
        }
    }

    public void SetActiveMobs( bool isActive )
    {
        if( _mobsRoot != null ) 
        {
            _mobsRoot.SetActive( isActive );
        }
    }

    #endregion

    #region チーム対戦セリフ

    /// <summary>
    /// Each run picks a random team battle square and plays a random master syllable there, but
    /// only while the die waits, the avatar moves or the map scrolls; then it schedules itself
    /// again. With no team battle squares it stops scheduling, and Format cancels any pending run.
    /// </summary>
    void LoopPlayTeamBattleSerif()
    {
        List<int> indices = GetSquaresFromPlayer( SquareData.SquareType.TeamBattle );
        if( indices.Count > 0 ) 
        {
            if( dice.isReady || avatar.isMoving || _isMapScrolling ) 
            {
                int rand        = UnityEngine.Random.Range( 0, indices.Count );
                int index       = indices[rand];
                TeamBattleSquare square  = (TeamBattleSquare)_squares[index];

                int syllablesCount = MasterDataManager.teamBattleSyllables.Count;
                int syllableIndex = UnityEngine.Random.Range( 0, syllablesCount );
                TeamBattleSyllableData syllable = MasterDataManager.teamBattleSyllables[syllableIndex];

                square.PlaySerif( syllable.syllable );
            }
            float delay = DelayTimeTeamBattleSerif();
            Invoke( "LoopPlayTeamBattleSerif", delay );
        }
    }

    /// <summary>
    /// Random delay within 20 percent of the rate, e.g. a rate of 10 gives 8 to 12 seconds.
    /// </summary>
    float DelayTimeTeamBattleSerif()
    {
        float minusRate = _teamBattleSerifRate * 0.2f;
        float minDelay = _teamBattleSerifRate - minusRate;
        float maxDelay = _teamBattleSerifRate + minusRate;

        return UnityEngine.Random.Range( minDelay, maxDelay );
    }
    #endregion

}
