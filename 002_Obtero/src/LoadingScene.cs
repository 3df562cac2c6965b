/*
 * Shows a loading screen between two scenes, driven by a LoadingSceneParam passed in through
 * InitWithParam. Once started, it waits until the scene manager has finished loading, registers a
 * completion callback, cleans resources, runs onChangeToTargetScene, and then requests the target
 * scene. When that change finishes, the callback unregisters itself, runs onChangeSceneFinished,
 * drops the param and unloads this scene's assets.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;


/// <summary>
/// The target scene, its parameter and the history flag are fixed at construction, while the two
/// callbacks can be assigned afterwards.
/// </summary>
public class LoadingSceneParam
{
    public readonly bool addHistory;
    public readonly object sceneParam;
    public readonly Type nextScene;

    public LoadingScene.ChangeSceneDelegate onChangeToTargetScene; //ローディング画面が他の画面を消した状態になったときに呼ばれる

    public LoadingScene.ChangeSceneDelegate onChangeSceneFinished;

    public LoadingSceneParam(Type nextScene, object sceneParam, bool addHistory)
    {
        this.addHistory = addHistory;
        this.nextScene = nextScene;
        this.sceneParam = sceneParam;
    }
}

public class LoadingScene : SceneRoot
{
    public delegate void ChangeSceneDelegate();

    private LoadingSceneParam _param;

    public override List<Type> GetLinkedScenes()
    {
        List<Type> scenes = base.GetLinkedScenes();
        // CommonScene is linked only when it is already loaded, so the loading screen never brings
        // it in on its own.
        if (SceneManager.Instance.GetScene<CommonScene>() != null)
        {
            scenes.Add(typeof(CommonScene));
        }
        return scenes;
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        _param = (LoadingSceneParam)sceneParam;
    }

    public override void StartScene()
    {
        base.StartScene();
        // Without a param the screen only displays and never moves on to another scene.
        if (_param != null)
        {
            StartCoroutine(CoLoadNext());
        }
    }

    private IEnumerator CoLoadNext()
    {
        // Polls once per frame until neither the front-end nor the back-end loading is in
        // progress.
        while (SceneManager.Instance.isLoading || SceneManager.Instance.isBackendLoading)
        {
            yield return null;
        }

        // The finish callback is registered before ChangeScene so that it cannot miss the end of
        // that change.
        SceneManager.Instance.AddOnFinishChangeScene(OnChangeSceneFinished);

        SceneManager.Instance.CleanResources();
        if (_param.onChangeToTargetScene != null)
        {
            _param.onChangeToTargetScene();
        }
        if (_param.nextScene != null)
        {
            SceneManager.Instance.ChangeScene(_param.nextScene, this._param.sceneParam, this._param.addHistory);
        }
    }

    protected void OnChangeSceneFinished()
    {
        // It removes itself first, so a later scene change does not run it again.
        SceneManager.Instance.RemoveOnFinishChangeScene(OnChangeSceneFinished);
        if (_param.onChangeSceneFinished != null)
        {
            _param.onChangeSceneFinished();
        }

        // Clearing _param means a later StartScene without a new param will not load anything.
        _param = null;
        this.UnloadAssets();
    }
}
