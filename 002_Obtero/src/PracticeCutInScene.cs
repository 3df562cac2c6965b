/*
 * Plays the practice gauge cut-in as an added scene. One of two static entry points packs a
 * SceneParam, pauses the practice stage animation and adds the scene, which receives the param in
 * InitWithParam. StartScene passes the param to the animation manager, whose result, fire-hit and
 * completion callbacks are forwarded to the caller's optional delegates. On completion the stage
 * animation resumes and the scene removes itself. A param flagged isPrewarm only sets up avatars
 * during InitAsync and is removed as soon as it starts.
 */
using UnityEngine;
using System.Collections;
using Beltelio;
using static Obtero.Const;
using Obtero.Service;
using Obtero.Models.Data;
using Obtero.Models.State;

public class PracticeCutInScene : SceneRoot
{
    [SerializeField] private AbilityGaugeAnimationManager _animationManager;
    [SerializeField] private UIViewport _cutinCameraViewport;
    [SerializeField] private UIViewport _uiCameraViewport;
    [SerializeField] private UIPanel _uiPanel;

    public delegate void OnResultShow(int point);

    public delegate void OnComplete();

    public delegate void OnFireHit();

    private SceneParam _sceneParam;

    /// <summary>
    /// Carried through SceneManager.AddScene. abilityPoints is null in facility mode, and ability
    /// defaults to Velocity until an entry point overwrites it.
    /// </summary>
    public class SceneParam
    {
        public OnResultShow onResultShowed;
        public OnComplete onComplete;
        public OnFireHit onFireHit;
        public Mode playMode;
        public PairTrainingPlayerData pairData;
        public Transform targetGuage;
        public int[] abilityPoints;
        public AbilityType ability = AbilityType.Velocity;
        public UserFacilityLargeData facility;
        public PracticeController practiceController;
        public bool isPrewarm;
    }

    /// <summary>
    /// Ability is set by PlayAbiliyUpAnimation and Facility by PlayFacilityAnimation.
    /// </summary>
    public enum Mode
    {
        Ability,
        Facility,
    }

    private float _alpha = 1.0f;

    /// <summary>
    /// Setting alpha also fades the whole UI panel, so the backing field and the panel stay equal.
    /// </summary>
    public float alpha
    {
        get { return _alpha; }
        set
        {
            _alpha = value;
            _uiPanel.alpha = _alpha;
        }
    }

    /// <summary>
    /// Entry point for a points-based gain, with facility left null. practiceController must be
    /// non-null because its stage animation is paused here, before the scene is added. Completed
    /// resumes it.
    /// </summary>
    public static void PlayAbiliyUpAnimation(PracticeController practiceController, AbilityType ability, int[] points, OnResultShow onResultShowed = null, OnFireHit onFireHit = null, OnComplete onComplete = null, Transform targetGuage = null)
    {
        var param = new SceneParam();
        param.practiceController = practiceController;
        param.ability = ability;
        param.abilityPoints = points;
        param.onResultShowed = onResultShowed;
        param.onFireHit = onFireHit;
        param.onComplete = onComplete;
        param.targetGuage = targetGuage;
        param.playMode = Mode.Ability;
        param.facility = null;
        param.isPrewarm = false;

        var state = PracticeService.New().GetState();
        param.pairData = state.pairTrainingPlayer;

        param.practiceController.PlayStageAnimation(false);

        Singleton<SceneManager>.Instance.AddScene<PracticeCutInScene>(null, param);
    }

    /// <summary>
    /// Facility variant: the ability comes from the facility's own definition and no points are
    /// passed. facility must be non-null because GetFacility is called on it.
    /// </summary>
    public static void PlayFacilityAnimation(PracticeController practiceController, UserFacilityLargeData facility, OnResultShow onResultShowed = null, OnFireHit onFireHit = null, OnComplete onComplete = null, Transform targetGuage = null)
    {
        var param = new SceneParam();
        param.practiceController = practiceController;
        param.facility = facility;
        param.onResultShowed = onResultShowed;
        param.onFireHit = onFireHit;
        param.onComplete = onComplete;
        param.targetGuage = targetGuage;

        param.ability = facility.GetFacility().abilityType;
        param.abilityPoints = null;
        param.playMode = Mode.Facility;
        param.isPrewarm = false;

        var state = PracticeService.New().GetState();
        param.pairData = state.pairTrainingPlayer;

        param.practiceController.PlayStageAnimation(false);

        Singleton<SceneManager>.Instance.AddScene<PracticeCutInScene>(null, param);
    }

    /// <summary>
    /// Both viewports render from the shared UI camera.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        _cutinCameraViewport.sourceCamera = CameraManager.uiCamera;
        _uiCameraViewport.sourceCamera = CameraManager.uiCamera;
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        _sceneParam = (SceneParam)sceneParam;
    }

    /// <summary>
    /// For prewarm params, base initialization is deferred until after avatar setup in CoPrewarm.
    /// Other params initialize normally.
    /// </summary>
    public override void InitAsync(System.Action onComplete)
    {
        if (_sceneParam != null && _sceneParam.isPrewarm)
        {
            StartCoroutine(CoPrewarm(onComplete));
            return;
        }

        base.InitAsync(onComplete);
    }

    /// <summary>
    /// Touch-to-start is requested only on the first StartScene of this instance, and only during
    /// the first tutorial.
    /// </summary>
    private bool _isFirst = true;
    public override void StartScene()
    {
        base.StartScene();

        if (_sceneParam == null || _sceneParam.isPrewarm)
        {
            // avatarの生成が目的のパラメータなので、シーンを表示する必要はない
            Singleton<SceneManager>.Instance.RemoveScene<PracticeCutInScene>(false);
            return;
        }

        var isStartWithTouch = false;
        if (_isFirst && MyUserData.Instance.IsInFirstTutorial())
        {
            _isFirst = false;
            isStartWithTouch = true;
        }

        if (_sceneParam != null)
        {
            _animationManager.Setup(_sceneParam.practiceController, _sceneParam.abilityPoints, _sceneParam.ability, _sceneParam.facility, _sceneParam.pairData, isStartWithTouch, OnResultShowed, FireHit, Completed);
            _animationManager.Play();
        }
    }

    /// <summary>
    /// In the first tutorial, when the stop count on an ability square equals 1, the pre-roulette
    /// story talk plays before the gauge moves to the tutorial layer. Otherwise the gauge moves at
    /// once.
    /// </summary>
    private void OnCutinComplete()
    {
        if(MyUserData.Instance.IsInFirstTutorial())
        {
            var state = TutorialService.New().GetFirstTutorialState();
            if(state.timesStopOnAbilitySquare == 1)
            {
                StoryData story = state.storyInfo.abilityGaugeRouletteBefore;
                TalkLargeScene.Open(story, () => { ChangeLayerRouletter(); });
            }
            else
            {
                ChangeLayerRouletter();
            }
        }
    }

    private void ChangeLayerRouletter()
    {
        // チュートリアル用
        Singleton<TutorialManager>.Instance.ChangeLayer(_animationManager.gameObject);
    }

    /// <summary>
    /// These three forwarders tolerate a missing param or delegate, so callers may leave any
    /// callback null.
    /// </summary>
    private void OnResultShowed(int point)
    {
        if (_sceneParam != null && _sceneParam.onResultShowed != null)
        {
            _sceneParam.onResultShowed(point);
        }
    }

    private void FireHit()
    {
        if (_sceneParam != null && _sceneParam.onFireHit != null)
        {
            _sceneParam.onFireHit();
        }
    }

    /// <summary>
    /// The caller's onComplete runs first, then the stage animation resumes, then the scene removes
    /// itself.
    /// </summary>
    private void Completed()
    {
        if (_sceneParam != null && _sceneParam.onComplete != null)
        {
            _sceneParam.onComplete();
        }

        if (_sceneParam != null && _sceneParam.practiceController != null)
        {
            _sceneParam.practiceController.PlayStageAnimation(true);
        }

        Singleton<SceneManager>.Instance.RemoveScene<PracticeCutInScene>(false);
    }

    /// <summary>
    /// Yields one frame between avatar setup and base initialization.
    /// </summary>
    IEnumerator CoPrewarm(System.Action onComplete)
    {
        _animationManager.SetupAvatars();
        yield return null;
        base.InitAsync(onComplete);
    }
}
