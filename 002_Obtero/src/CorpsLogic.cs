/*
 * Drives a corps battle through CorpsService and CorpsState. Setup stores the event and the
 * player, Enter checks them and asks to enter, and PrepareStart chains the start notice with the
 * mini-game start. The action callback from StartMinigame sends Complete, then shows the result or
 * an error. Resume data is saved before the mini-game starts and deleted on completion; after a
 * failure it is deleted only when DeleteResumeData allows it. Errors go through HandleError, which
 * shows a return dialog for event and mini-game expiry errors and sends the rest to
 * SystemMessageManager.
 */
using System;
using Beltelio;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

public static class CorpsLogic
{
    public delegate void SuccessDelegate();
    public delegate void FailureDelegate(Metadata meta);

    /// <summary>
    /// 部隊のサービス状態への参照を取得
    /// </summary>
    public static CorpsState GetState()
    {
        // Each call creates a new service object and reads the state through it.
        CorpsState state = CorpsServiceGenerated.New().GetState();
        return state;
    }

    /// <summary>
    /// 部隊システムを初期化する
    /// </summary>
    public static void Setup(int eventId, PlayerLargeData player)
    {
        CorpsState state = GetState();
        // The event id is written both to the corps state and to its mini-game part.
        state.eventId = eventId;
        state.miniGame.eventId = eventId;
        state.player = player;
    }

    /// <summary>
    /// 部隊突入要求
    /// </summary>
    public static void Enter(SuccessDelegate onSuccess, FailureDelegate onFailure)
    {
        CorpsState state = GetState();
        if (state.player != null)
        {
            // playerId comes from the stored player when one is set; otherwise any earlier
            // playerId stays.
            state.playerId = state.player.id;
        }

        // 初期化失敗
        if (!(state.eventId.HasValue && state.playerId.HasValue))
        {
            // A missing event id or player id clears all state and resume data and reports a
            // ClientError without sending a request.
            Clear();
            var meta = Metadata.CreateError(ErrorData.ErrorId.ClientError);
            if (onFailure != null)
            {
                onFailure(meta);
            }
            return;
        }

        CorpsService svc = CorpsServiceGenerated.New();
        svc.Enter(state.eventId.Value, state.playerId.Value,
            () =>
            {
                if (onSuccess != null)
                {
                    onSuccess();
                }
            },
            meta =>
            {
                if (onFailure != null)
                {
                    onFailure(meta);
                }
            });
    }

    /// <summary>
    /// 部隊情報取得
    /// </summary>
    public static void UpdateInfo(SuccessDelegate onSuccess, FailureDelegate onFailure, bool showLoading)
    {
        CorpsState state = GetState();
        CorpsService svc = CorpsServiceGenerated.New();
        // Needs eventId to be set and both callbacks to be non-null.
        svc.UpdateInfo(state.eventId.Value, showLoading,
            () =>
            {
                onSuccess();
            },
            meta =>
            {
                onFailure(meta);
            });
    }

    /// <summary>
    /// 戦闘開始準備
    /// </summary>
    public static void PrepareStart(SuccessDelegate onSuccess, FailureDelegate onFailure)
    {
        // Runs two requests in order through a Task. First PrepareStart goes out with the event,
        // the ability type and the raid enemy id, then Start with the corps token. Each step
        // reports through callbacks.onFinish, with either a success or the failure metadata.
        Task<object> task = new Task<object>();

        // 戦闘開始通知
        task.Add((callbacks, lastResult) =>
        {
            CorpsService svc = CorpsServiceGenerated.New();
            CorpsState state = GetState();
            svc.PrepareStart(state.eventId.Value,
                             state.abilityType.Value,
                             state.corpsInfo.teamCorpsRaidEnemy.id,
                () =>
                {
                    callbacks.onFinish(Metadata.CreateSuccess());
                },
                meta =>
                {
                    callbacks.onFinish(meta);
                }
            );
        });

        // ミニゲーム送信
        task.Add((callbacks, lastResult) =>
        {
            // 部隊編成フェーズ到達
            CorpsService svc = CorpsServiceGenerated.New();
            CorpsState state = GetState();
            MiniGameHelper.SetMinigameStateType(typeof(CorpsState));
            // Resume data is written before the Start request and written again after it succeeds.
            state.SaveResumeInitialData();
            state.SaveResumeData();
            svc.Start(state.eventId.Value, state.corpsInfo.corpsToken,
                () =>
                {
                    state.SaveResumeData();
                    callbacks.onFinish(Metadata.CreateSuccess());
                },
                meta =>
                {
                    callbacks.onFinish(meta);
                }
            );
        });

        task.OnFinish(() =>
        {
            // The result is read from the task's last metadata. On failure, resume data is deleted
            // only if DeleteResumeData allows it for that error.
            if (task.LastMetadata.isSuccess)
            {
                onSuccess();
            }
            else
            {
                DeleteResumeData(task.LastMetadata.error);
                onFailure(task.LastMetadata);
            }
        });

        task.Start();
    }

    /// <summary>
    /// 戦闘終了処理
    /// </summary>
    public static void Complete(SuccessDelegate onSuccess, FailureDelegate onFailure)
    {
        CorpsService svc = CorpsServiceGenerated.New();
        CorpsState state = GetState();
        // Sends the results held in state: action points, raw action points and killing blow
        // count, together with the corps token.
        svc.Complete(state.corpsInfo.eventId,
                     state.playerId.Value,
                     state.corpsInfo.corpsToken,
                     state.miniGame.actionPoint,
                     state.miniGame.rawActionPoint,
                     state.corpsInfo.invokeKillingBlowCount,
                     () =>
        {
            // On success the stage moves to Animating and the resume data is deleted.
            state.corpsStageState = CorpsState.CorpsStageState.Animating;
            CorpsState.DeleteResumeData();
            onSuccess();
        },
                     meta =>
        {
            DeleteResumeData(meta.error);
            onFailure(meta);
        }
        );
    }

    /// <summary>
    /// ステートをクリア
    /// </summary>
    public static void Clear()
    {
        DeleteResumeData();
        StateManager.Instance.Clear();
    }

    /// <summary>
    /// ユーザデータを削除
    /// </summary>
    public static void DeleteResumeData(ErrorData error = null)
    {
        // Deletes when there is no error or when the error's action type is ApplicationDecide. Any
        // other action type keeps the resume data.
        if (error == null || error.actionType == ErrorData.ActionType.ApplicationDecide)
        {
            CorpsState.DeleteResumeData();
        }
    }

    /// <summary>
    /// 戦闘シーン以外に戻る
    /// </summary>
    public static void BackScene()
    {
        // Every branch clears state first. With no previous scene, or with CorpsScene itself, it
        // goes to MyPageScene. PracticeSelectScene is reopened on the special area with the list
        // reset. Any other scene is left through SceneManager.BackScene.
        Type previousMainScene = SceneManager.Instance.previousMainScene;
        if (previousMainScene == null || previousMainScene == typeof(CorpsScene))
        {
            Clear();
            SceneManager.Instance.ChangeScene<MyPageScene>();
        }
        else if (previousMainScene == typeof(PracticeSelectScene))
        {
            Clear();
            var param = new PracticeListScene.SceneParam();
            param.areaType = AreaLargeData.AreaType.Special;
            param.isResetList = true; // サーバ不達等によって初期化されていない物を除去
            SceneManager.Instance.ChangeScene<PracticeSelectScene>(param);
        }
        else
        {
            Clear();
            SceneManager.Instance.BackScene();
        }
    }

    /// <summary>
    ///　エラーハンドリング
    ///　ハンドリングしたらtrueを返す
    /// </summary>
    public static bool CheckError(Metadata meta)
    {
        // Returns false, leaving the handling to the caller, when there is no error or when the
        // error id is not one of the three below.
        if (meta.error == null)
        {
            return false;
        }

        Action onProcessComplete = null;
        switch (meta.error.errorId)
        {
            // An out-of-date event, an event under maintenance and an expired mini-game each end
            // with a dialog whose OK button returns through BackScene.
            case ErrorData.ErrorId.EventOutOfDate:
            case ErrorData.ErrorId.EventUnderMaintenance:
            case ErrorData.ErrorId.MiniGameExpired:
                onProcessComplete = () =>
                {
                    BackScene();
                };
                break;
            default:
                return false;
        }

        if (onProcessComplete == null && meta.error.actionType == ErrorData.ActionType.ApplicationDecide)
        {
            onProcessComplete = BackScene;
        }

        // The dialog uses the localized error title and the server's message.
        SystemMessageManager.Instance.OpenDialog(
                                         Localization.instance.Get("error_title"),
                                         meta.message,
                                         SystemMessageManager.DialogButtonType.Ok,
                                         onProcessComplete,
                                         SeId.Button);
        return true;
    }

    #region ミニゲーム

    /// <summary>
    /// ミニゲームシーンを開始する
    /// </summary>
    public static void StartMinigame(MiniGameController.OnCompleteDelegate onMiniGameComplete)
    {
        // Only the completion callback comes from the caller. The show callback does nothing and
        // the action callback sends Complete.
        MiniGameBattingScene.PlayEventAnimation(new MiniGameScene.SceneParam()
        {
            onShowComplete = OnMinigameShowComplete,
            onActionComplete = OnActionComplete,
            onComplete = onMiniGameComplete
        });
    }

    /// <summary>
    /// ゲームシーンが現れた時のイベント
    /// </summary>
    static void OnMinigameShowComplete()
    {
    }

    /// <summary>
    /// ミニゲームのアクションが完了したイベント
    /// </summary>
    static void OnActionComplete()
    {
        Complete(OnCompleteSuccess, (Metadata meta) =>
        {
            OnActionCompleteFailture(meta);
        });
    }

    /// <summary>
    /// ミニゲーム完了要求成功時
    /// </summary>
    static void OnCompleteSuccess()
    {
        // Once Complete succeeds, the result is shown on the active batting scene if one exists.
        MiniGameBattingScene scene = SceneManager.Instance.GetActiveScene<MiniGameBattingScene>();
        if (scene != null)
        {
            scene.ShowResult();
        }
        else
        {
            Debug.LogError("Don't found MiniGameBattingScene");
        }
    }

    /// <summary>
    /// ミニゲーム完了要求失敗時
    /// </summary>
    static void OnActionCompleteFailture(Metadata meta)
    {
        MiniGameBattingScene scene = SceneManager.Instance.GetActiveScene<MiniGameBattingScene>();
        if (scene != null && scene.minigameController != null)
        {
            // The mini-game camera is switched off before the error is handled.
            scene.minigameController.ActiveCamera(false);
        }

        HandleError(meta);
    }

    #endregion ミニゲーム

    ///<summary>
    ///エラーをハンドルする。
    ///</summary>
    public static void HandleError(Metadata meta)
    {
        // Any error that CheckError did not take goes to the generic SystemMessageManager
        // handling.
        if (CheckError(meta) == false)
        {
            SystemMessageManager.Instance.HandleError(meta);
        }
    }

    /// <summary>
    /// 戦闘停止から復帰する際の初動
    /// </summary>
    public static void PrepareResume(SuccessDelegate onSuccess, FailureDelegate onFailure)
    {
        CorpsState state = GetState();
        // A state that has already started skips the Start request.
        if (state.isStarted)
        {
            onSuccess();
            return;
        }
        CorpsService svc = CorpsServiceGenerated.New();
        svc.Start(state.eventId.Value,
                  state.corpsInfo.corpsToken,
            () =>
            {
                onSuccess();
            },
            meta =>
            {
                DeleteResumeData(meta.error);
                onFailure(meta);
            });
    }

    /// <summary>
    /// 戦闘から復帰の為のデータ取得
    /// </summary>
    public static bool RestoreStateFromResumeData()
    {
        // Returns false when there is no resume data or the saved stage is not Gaming. Otherwise
        // the restored state replaces all states in StateManager.
        CorpsState state = CorpsState.RestoreFromResumeData();
        if (state == null)
        {
            return false;
        }

        Debug.LogWarning("Im in corps state");
        if (state.corpsStageState != CorpsState.CorpsStageState.Gaming)
        {
            // アニメーションか、リザルトで落ちている
            return false;
        }
        StateManager.Instance.Clear();
        StateManager.Instance.SetState(state);
        // Points the mini-game helpers at CorpsState, the same call PrepareStart makes.
        MiniGameHelper.SetMinigameStateType(typeof(CorpsState));

        return true;
    }
}
