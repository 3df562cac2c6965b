/*
 * Holds one pending scene type and parameter, and later moves to that scene once the app is idle.
 * ReserveScene overwrites any earlier reservation. ChangeToReservedScene starts a coroutine that
 * waits for resume tasks, scene loading and loading screens to finish. It then changes scene and
 * clears the reservation, or, when shields, the tutorial layer or hidden navigation block it,
 * shows a dialog and discards it. _isChangingToReservedScene stops a second attempt from running
 * at the same time; it is reset when the coroutine finishes, or on the discard path only after the
 * dialog is confirmed.
 */
using Beltelio;
using Obtero.Models.Data;
using System;
using System.Collections;
using UnityEngine;

public class LazySceneChanger : Beltelio.Singleton<LazySceneChanger>
{
    public delegate void OnComplete();

    private Type _sceneType;
    private object _sceneParam;
    /// <summary>
    /// While true, further ChangeToReservedScene calls fail at once through onFailure.
    /// </summary>
    private bool _isChangingToReservedScene;


    public Type sceneType
    {
        get
        {
            return this._sceneType;
        }
    }

    // 保存対象のシーンが存在しているか
    public bool existsReservedScene
    {
        get
        {
            // A reservation exists only when the type is non-null; the parameter may be null.
            return this._sceneType != null;
        }
    }

    /// <summary>  
    /// シーンを保存する  
    /// sceneParamは、タイトルでキャンセルされた時の状態に戻すため  
    /// </summary>  
    public void ReserveScene(Type sceneType, object sceneParam = null)
    {
        // Only one reservation is kept; a new call replaces both type and parameter.
        this._sceneType = sceneType;
        this._sceneParam = sceneParam;
    }

    public void ClearReservedScene()
    {
        this._sceneType = null;
        this._sceneParam = null;
    }

    /// <summary>  
    /// 保存していたシーンを破棄します  
    /// </summary>  
    public void DiscardReservedScene(OnComplete onComplete)
    {
        // With nothing reserved, onComplete runs at once and no dialog is shown.
        if (this.existsReservedScene)
        {
            var localizedKey = "change_reserved_scene_error_message";
            // The suffixed key is used only when the user has not passed the tutorial or is in
            // either extension tutorial phase, and the reserved type is ExtraIncentiveScene with a
            // non-null collaborationCode; the key then becomes
            // "change_reserved_scene_error_message_for_extra_incentive_tutorial".
            if (MyUserData.Instance.IsPassedTutorial() == false || MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.ExtensionConvert) || MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.ExtensionAttach))
            {
                if (this.sceneType == typeof(ExtraIncentiveScene) && MyUserData.Instance.collaborationCode != null)
                {
                    localizedKey += "_for_extra_incentive_tutorial";
                }
            }

            Singleton<SystemMessageManager>.Instance.OpenDialog(
                Localization.instance.Get("error_title"),
                Localization.instance.Get(localizedKey),
                SystemMessageManager.DialogButtonType.Ok,
                delegate ()
                {
                    // The reservation and collaboration code are cleared only when the dialog's OK
                    // callback runs, so existsReservedScene stays true until then.
                    MyUserData.Instance.collaborationCode = string.Empty;
                    this.ClearReservedScene();
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                },
                SeId.Button);
        }
        else
        {
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }

    /// <summary>  
    /// 保存していたシーンへ遷移  
    /// </summary>  
    public void ChangeToReservedScene(bool force = false, OnComplete onFailure = null)
    {
        // When nothing is reserved or a change is already running, onFailure is called right away;
        // otherwise any failure is reported later from the coroutine.
        if (this.existsReservedScene == false || this._isChangingToReservedScene)
        {
            if (onFailure != null)
            {
                onFailure();
            }
            return;
        }

        this._isChangingToReservedScene = true;
        StartCoroutine(CoChangeToReservedScene(force, onFailure));
    }

    private IEnumerator CoChangeToReservedScene(bool force, OnComplete onFailure)
    {
        // 復帰時に正しく遷移先を表示するため待ちます
        while (
            Singleton<ApplicationManager>.Instance.isWorkingResumeTask ||
            Singleton<SceneManager>.Instance.isLoading ||
            Singleton<LoadingManager>.Instance.IsDisplayingLoadings())
        {
            // This polls once per end of frame until all three conditions are false; the
            // reservation can be cleared or replaced meanwhile, which is why the type is checked
            // again below.
            yield return new WaitForEndOfFrame();
        }

        if (this._sceneType == null)
        {
            this._isChangingToReservedScene = false;
            if (onFailure != null)
            {
                onFailure();
            }
            yield break;
        }

        var canChangeScene = true;
        // With force set, the shield, tutorial layer and navigation checks are skipped.
        if (force == false)
        {
            // 条件を満たしていない場合があるため見ています
            if (ShieldManager.Instance.IsDisplayingShields() || TutorialManager.Instance.isLayerChanged)
            {
                // シールド表示中は遷移しない
                Debug.Log("ChangeToReservedScene canceled: shield");
                canChangeScene = false;
            }
            else
            {
                canChangeScene = CommonScene.IsDisplayNavi();
            }
        }

        if (canChangeScene)
        {
            // The scene history is cleared before the change.
            Singleton<SceneManager>.Instance.ClearHistory();

            // 変更後のシーンとなるメインシーンと変更対象のシーンが同じ場合、例外が発生する
            // ローディングに遷移し、ローディングを挟むことで回避する処理
            if (Singleton<SceneManager>.Instance.currentMainScene == this._sceneType)
            {
                // When the target is already the main scene, the change goes through LoadingScene
                // with the reserved type and parameter, and onChangeSceneFinished hides the short
                // transition loading.
                Singleton<LoadingManager>.Instance.DisplayShortTransitionLoading();
                var param = new LoadingSceneParam(this._sceneType, this._sceneParam, true);
                param.onChangeSceneFinished = Singleton<LoadingManager>.Instance.HideShortTransitionLoading;
                Singleton<SceneManager>.Instance.ChangeScene<LoadingScene>(param, false);
            }
            else
            {
                Singleton<SceneManager>.Instance.ChangeScene(this._sceneType, this._sceneParam);
            }

            // The reservation is cleared only after the scene change has been requested.
            this.ClearReservedScene();

            this._isChangingToReservedScene = false;
        }
        else
        {
            // When not forced and blocked, the dialog is shown and the in-progress flag stays set
            // until OK is pressed.
            this.DiscardReservedScene((delegate ()
            {
                this._isChangingToReservedScene = false;
                if (onFailure != null)
                {
                    onFailure();
                }
            }));
        }
    }
}
