/*
 * Runs a team raid minigame from server preparation to the scene that follows. PrepareStart chains
 * a prepare call and a start call, then reports success or failure. StartMinigame opens the
 * minigame scene and hooks in its callbacks. Each finished action is sent to the server with
 * Complete, and on success the scene shows its result. When the minigame ends, the raid's status
 * after the fight picks the success scene or the practice list. Every step reads the current state
 * fresh from a new RaidTeamService.
 */
using Beltelio;
using Obtero;
using System;
using static Obtero.Const;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

public static class RaidTeamMinigameLogic
{
    /// <summary>
    /// Callbacks for PrepareStart and PrepairResumeMinigame; failure receives the server metadata.
    /// </summary>
    public delegate void SuccessDelegate();
    public delegate void FailureDelegate(Metadata metadata);

    /// <summary>
    /// Prepares the start.
    /// 1.開始準備指示
    /// -> 演出まちで、レスポンスが帰ってきたら即プレイを送る
    /// 2.開始指示
    /// </summary>
    public static void PrepareStart(SuccessDelegate onSuccess, FailureDelegate onFailure) {
        Task<object> task = new Task<object>();
        // Each step fetches the state when it runs, so the start step reads the raid token as it
        // stands after the prepare step finishes.
        task.Add((callbacks, lastResult) => {
            RaidTeamService service = RaidTeamService.New();
            RaidTeamState state = service.GetState();
            service.PrepareStart(
                state.eventId.Value,
                state.teamMultiRaid.id,
                state.consumeItemIds,
                state.IsAmuletEnabled,
                () => {
                    callbacks.onFinish(Metadata.CreateSuccess());
                },
                meta => callbacks.onFinish(meta)
            );
        });
        task.Add((callbacks, lastResult) => {
            RaidTeamService service = RaidTeamService.New();
            RaidTeamState state = service.GetState();
            service.Start (
                state.eventId.Value,
                state.raidToken,
                () => {
                    callbacks.onFinish(Metadata.CreateSuccess());
				},
				meta => callbacks.onFinish(meta)
            );
        });

        task.OnFinish(() => {
            // The outcome comes from the last step's metadata; either callback may be null and is
            // then skipped.
            if(task.LastMetadata.isSuccess) {
                if(onSuccess != null) {
                    onSuccess();
                }
            } else {
                if(onFailure != null) {
                    onFailure(task.LastMetadata);
                }
            }
        });
        task.Start();
    }

    public static void StartMinigame() {
        Type type = GetMiniGameSceneType();
        // Without a scene type nothing happens and no callbacks are registered.
        if(type == null) return;
        MiniGameScene.SceneParam sceneParam = new MiniGameScene.SceneParam();
        sceneParam.onShowComplete = OnMinigameShowComplete;
        sceneParam.onActionComplete = OnActionComplete;
        sceneParam.onComplete = OnMinigameComplete;
        SceneManager.Instance.ChangeScene(type, sceneParam);
    }

    public static void PrepairResumeMinigame(SuccessDelegate onSuccess, FailureDelegate onFailure) {
        RaidTeamService service = RaidTeamService.New();
        RaidTeamState state = service.GetState();

        // Resuming sends Start only if the raid is not yet marked started; otherwise it reports
        // success at once without a server call.
        if (state.started==false) {
            service.Start(
                state.eventId.Value,
                state.raidToken,
                () => onSuccess(),
                (meta) => onFailure(meta)
            );
        } else {
            onSuccess();
        }
    }

    /// <summary>
    /// ミニゲーム開く前処理
    /// </summary>
    private static void OnMinigameShowComplete() {}

    /// <summary>
    /// ミニゲーム1つのアクションが終わった
    /// </summary>
    private static void OnActionComplete() {
        RaidTeamService service = RaidTeamService.New();
        RaidTeamState state = service.GetState();
        // Sends the action point, amulet flag and success count; on failure the error is handed to
        // the system message manager and no result is shown.
        service.Complete(
            state.eventId.Value,
            state.raidToken,
            state.miniGame.actionPoint,
            state.IsAmuletEnabled,
            state.successCount,
            OnCompleteSuccess,
            meta => {
                SystemMessageManager.Instance.HandleError(meta);
            }
        );
    }

    /// <summary>
    /// サーバーにアクションを投げて帰ってきた
    /// </summary>
    private static void OnCompleteSuccess() {
        Type type = GetMiniGameSceneType();
        // Looks up the same scene type StartMinigame opened; the result shows only if that scene
        // is still active.
        MiniGameScene miniGameScene = SceneManager.Instance.GetActiveScene(type) as MiniGameScene;
        if(miniGameScene != null) {
            miniGameScene.ShowResult();
        } else {
            Debug.LogError("Don't found MiniGameSnowBallFightScene");
        }
    }

    /// <summary>
    /// ミニゲームが終了した
    /// </summary>
    private static void OnMinigameComplete() {
        RaidTeamService service = RaidTeamService.New();
        RaidTeamState state = service.GetState();
        // Only a Dead raid leads to the success scene; any other status returns to the practice
        // list.
        switch(state.teamMultiRaidAfter.status) {
        case TeamMultiRaidLargeData.Status.Dead:
            ChangeToResultScene();
            break;
        default:
            ChangeToPracticeListScene();
            break;
        }
    }

    /// <summary>
    /// リザルト画面へ
    /// </summary>
    private static void ChangeToResultScene() {
        TeamMultiRaidSuccessScene.Play(delegate() {
            TeamMultiRaidSuccessScene.Expand(null);
        });
    }

    /// <summary>
    /// 一覧へ戻る
    /// </summary>
    private static void ChangeToPracticeListScene() {
        // Raid state is cleared before leaving, so later reads start from the cleared state.
        Clear();
        PracticeListScene.SceneParam sceneParam = new PracticeListScene.SceneParam();
        sceneParam.isResetList = true;
        sceneParam.areaType = AreaLargeData.AreaType.Special;
        // Goes through the minigame UI scene's transition when one is active, and otherwise
        // changes scene directly.
        MiniGameUIScene activeScene = SceneManager.Instance.GetActiveScene<MiniGameUIScene>();
        if (activeScene != null) {
            activeScene.StartTransition(typeof(PracticeSelectScene), true, sceneParam);
        }
        else {
            Debug.LogError("找不到MiniGameUIScene");
            SceneManager.Instance.ChangeScene<PracticeSelectScene>(sceneParam);
        }

    }

    /// <summary>
    /// 使用ミニゲーム(モード)のシーンタイプを取得
    /// </summary>
    private static Type GetMiniGameSceneType() {
        RaidTeamState state = RaidTeamService.New().GetState();
        // The switch has only a default branch, so every minigame type maps to the snowball-fight
        // scene.
        switch(state.minigameType) {
            default:
                return typeof(MiniGameSnowBallFightScene);
        }
    }

    /// <summary>
    /// クリア
    /// </summary>
    public static void Clear()
    {
        RaidTeamService.New().Clear();
    }
}
