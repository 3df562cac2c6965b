/*
 * Overlay scene for the boss-destroyed result, driven by two calls. Load adds the scene with a
 * Param holding onReady, which fires once on StartScene. Play finds the active instance and starts
 * the boss size animation with a count-up time and two hide callbacks. After the atlas loads, the
 * size animation is set up only when the fishing state has an event id, but base init completes
 * either way. When the animation's hide finishes, the scene removes itself; onHideComplete is
 * fired from Format, which then drops the Param.
 */
using UnityEngine;
using Obtero.Models.State;
using Obtero.Service;
using Obtero.Models.Data;

public class FishingResultBossDestroyedScene : SceneRoot
{

    [SerializeField]
    private FishingBossSizeAnimation _bossSizeAnimation;

    [SerializeField]
    public GameObject bpNumberObject;

    public delegate void CompleteDelegate();

    /// <summary>
    /// Carries callbacks from the static calls to the instance: Load fills only onReady, and
    /// PlayResult fills the rest.
    /// </summary>
    public class Param
    {
        public float countUpTime;
        public CompleteDelegate onReady;
        public CompleteDelegate onHidePrepare;
        public CompleteDelegate onHideComplete;
    }

    private Param _param;

    public static void Load(CompleteDelegate onReady)
    {
        Param param = new Param();
        param.onReady = onReady;
        Beltelio.Singleton<SceneManager>.Instance.AddScene<FishingResultBossDestroyedScene>(null, param);
    }

    public static void Play(float countUpTime, CompleteDelegate onHidePrepare, CompleteDelegate onHideComplete)
    {
        // With no active instance this only logs, so Load must have run and the scene be active
        // first.
        FishingResultBossDestroyedScene scene = Beltelio.Singleton<SceneManager>.Instance.GetActiveScene<FishingResultBossDestroyedScene>();

        if(scene != null)
        {
            scene.PlayResult(countUpTime, onHidePrepare, onHideComplete);
        }
        else
        {
            Debug.LogError("FishingResultBossDestroyedScene is not active.");
        }

    }

    public override void InitWithParam(object sceneParam)
    {
        _param = (Param)sceneParam;
        base.InitWithParam(sceneParam);
    }


    public override void InitAsync(System.Action onComplete)
    {
        // A failed atlas load reports the error and still completes init, skipping the size
        // animation setup.
        LoadAssetBundleAtlas(success =>
        {

            if (success)
            {
                InitAfterLoadAtlas(onComplete);
            }
            else
            {
                Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(Metadata.CreateError(ErrorData.ErrorId.ClientCantLoadAssetBundle));
                base.InitAsync(onComplete);
            }

        });
    }

    private void InitAfterLoadAtlas(System.Action onComplete)
    {


        FishingState state = FishingServiceGenerated.New().GetState();

        // Without an event id init completes but the size animation is not set up.
        if (!state.eventId.HasValue)
        {
            Debug.LogError("找不到state.eventId");
            base.InitAsync(onComplete);
            return;
        }

        _bossSizeAnimation.Setup();
        base.InitAsync(onComplete);
    }

    public override void StartScene()
    {

        base.StartScene();

        // onReady is cleared after one call, so a second StartScene does not repeat it.
        if (_param != null && _param.onReady != null)
        {
            _param.onReady();
            _param.onReady = null;
        }
    }

    public void PlayResult(float countUpTime, CompleteDelegate onHidePrepare, CompleteDelegate onHideComplete)
    {

        // A scene added without a Param plays nothing.
        if(_param == null)
        {
            Debug.LogError("_param is null");
            return;
        }

        _param.countUpTime = countUpTime;
        _param.onHidePrepare = onHidePrepare;
        _param.onHideComplete = onHideComplete;

        _bossSizeAnimation.Play(_param.countUpTime, OnAnimationComplete, OnHidePrepare, OnHideComplete);

    }

    private void OnAnimationComplete()
    {
    }

    /// <summary>
    /// The caller's hide-prepare callback runs at most once.
    /// </summary>
    private void OnHidePrepare()
    {
        if (_param.onHidePrepare != null)
        {
            _param.onHidePrepare();
            _param.onHidePrepare = null;
        }
    }

    private void OnHideComplete()
    {
        Beltelio.Singleton<SceneManager>.Instance.RemoveScene<FishingResultBossDestroyedScene>();
    }

    public override void Format()
    {
        // _param is dropped right after the call, so onHideComplete fires at most once per Param.
        if(_param != null && _param.onHideComplete != null)
        {
            _param.onHideComplete();
        }

        _param = null;

        base.Format();
    }
}
