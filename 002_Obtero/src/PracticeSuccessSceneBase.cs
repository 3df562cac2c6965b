/*
 * Plays the success animation and its expand step, and each step reports back once through a
 * callback. Play passes the show callback as the scene parameter, which InitWithParam casts back.
 * Expand finds the active scene and starts the expand, whose end calls the overridable
 * OnExpandComplete.
 */
using Beltelio;
using Obtero;
using UnityEngine;

public class PracticeSuccessSceneBase : SceneRoot {
    public delegate void OnComplete();

    protected OnComplete onShowComplete = null;
    protected OnComplete onExpandComplete = null;

    [SerializeField]
    protected SuccessAnimation successAnimation = null;

    #region Static methods

    protected static void Play<T>(OnComplete onShowComplete = null) where T : PracticeSuccessSceneBase {
        SceneManager.Instance.AddScene<T>(null, onShowComplete, false);
    }

    protected static void Expand<T>(OnComplete onExpandComplete = null) where T : PracticeSuccessSceneBase {
        T scene = SceneManager.Instance.GetActiveScene<T>();
        if (scene != null) {
            scene.PlayExpand(onExpandComplete);
        } else  {
            Debug.LogError("Can not expand. You must call Play() first.");
        }
    }
    #endregion

    #region ISceneContract

    /// <summary>
    /// Both callbacks are reset first. Any non-null parameter must be an OnComplete, or the cast
    /// throws.
    /// </summary>
    public override void InitWithParam(object sceneParam) {
        base.InitWithParam (sceneParam);

        onShowComplete = null;
        onExpandComplete = null;

        if (sceneParam != null) {
            onShowComplete = (OnComplete)sceneParam;
        }
    }

    public override void StartScene() {
        base.StartScene();
        successAnimation.Play(OnShowComplete);
    }
    #endregion

    private void OnShowComplete() {
        if (onShowComplete != null) {
            onShowComplete();
            onShowComplete = null;
        }
    }

    private void PlayExpand(OnComplete onComplete = null) {
        onExpandComplete = onComplete;
        successAnimation.Expand(OnExpandComplete);
    }

    /// <summary>
    /// Does nothing here; a subclass has to run and clear onExpandComplete itself.
    /// </summary>
    protected virtual void OnExpandComplete() {
    }
}
