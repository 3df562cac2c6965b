/*
 * Wraps the dungeon server calls in static methods that read and write one shared DungeonState
 * held by StateManager, which GetState creates on first use. Setup records the event and the
 * player, and Enter checks them with the server. StartDungeon and Revive each run a prepare call
 * followed by the real call, and Complete or GiveUp end the run. Successful starts and revives
 * save resume data, and PrepareResume resends whichever call an interrupted session still owes.
 * Failures go through DeleteResumeData, CheckError and BackScene, which decide whether to drop
 * resume data, show a dialog and leave the dungeon.
 */
using System;
using Beltelio;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using Obtero.Assets;
using DG.Tweening;

public class DungeonLogic
{
    public delegate void SuccessDelegate();
    public delegate void FailureDelegate(Metadata meta);

    /// <summary>
    /// Copies eventId into both the dungeon state and its miniGame sub-state, so both report the
    /// same event.
    /// </summary>
    public static void Setup(int eventId, PlayerLargeData playerData)
    {
        var state = GetState();
        state.eventId = eventId;
        state.miniGame.eventId = eventId;
        state.player = playerData;
    }

    /// <summary>
    /// Never returns null: a missing state is created empty and registered with StateManager, so
    /// later calls share it.
    /// </summary>
    public static DungeonState GetState()
    {
        var state = StateManager.Instance.GetState<DungeonState>();
        if (state == null) {
            UnityEngine.Debug.Log("state is null");
            state = new DungeonState();
            StateManager.Instance.SetState(state);
        }
        return state;
    }

    public static void Enter(SuccessDelegate onSuccess, FailureDelegate onFailure)
    {
        var state = GetState();
        // playerId is refreshed from the player data when that is present. Without both an event
        // id and a player id, the state is cleared and onFailure receives a ClientError, and no
        // server call is made.
        if (state.player != null) {
            state.playerId = state.player.id;
        }

        if (!state.eventId.HasValue || !state.playerId.HasValue) {
            Clear();
            var meta = Metadata.CreateError(ErrorData.ErrorId.ClientError);
            if (onFailure != null) {
                onFailure(meta);
            }
            return;
        }
        DungeonService service = DungeonServiceGenerated.New();
        service.Enter(state.eventId.Value, state.playerId.Value, () => {
            onSuccess();
        }, (meta) => {
            onFailure(meta);
        });
    }

    public static void StartDungeon(SuccessDelegate onSuccess, FailureDelegate onFailure)
    {
        // Runs two chained steps. PrepareStart sends the chosen ability, floor and brave mode.
        // Start then sends the dungeon token from state, which is read only when that step runs.
        var task = new Task<object>();
        task.Add((callbacks, lastResult) => {
            DungeonService service = DungeonServiceGenerated.New();
            var state = GetState();
            if (state.player != null) {
                state.playerId = state.player.id;
            }
            // eventId, playerId and abilityType are read with .Value, so each must already be set,
            // or the nullable throws.
            service.PrepareStart(state.eventId.Value, state.playerId.Value, state.abilityType.Value,
                                 state.selectedFloor, state.useBraveMode, () => {
                callbacks.onFinish(Metadata.CreateSuccess());
            }, (meta) => {
                callbacks.onFinish(meta);
            });
        });
        task.Add((callbacks, lastResult) => {
            DungeonService service = DungeonServiceGenerated.New();
            var state = GetState();
            service.Start(state.eventId.Value, state.dungeonInfo.dungeonToken, () => {
                // Resume data is written only after Start succeeds, and DungeonState is marked as
                // the active mini-game state.
                MiniGameHelper.SetMinigameStateType(typeof(DungeonState));
                state.SaveResumeInitialData();
                state.SaveResumeData();
                callbacks.onFinish(Metadata.CreateSuccess());
            }, (meta) => {
                callbacks.onFinish(meta);
            });
        });
        task.OnFinish(() => {
            if (task.LastMetadata.isSuccess) {
                onSuccess();
            } else {
                // On failure, resume data is dropped only when the error allows it under the
                // DeleteResumeData rule.
                DeleteResumeData(task.LastMetadata.error);
                onFailure(task.LastMetadata);
            }
        });

        task.Start();
    }

    public static void Complete(SuccessDelegate onSuccess, FailureDelegate onFailure)
    {
        var state = GetState();
        DungeonService service = DungeonServiceGenerated.New();
        // Success always deletes resume data; failure deletes it only under the DeleteResumeData
        // rule.
        service.Complete(state.eventId.Value, state.dungeonInfo.dungeonToken, () => {
            DeleteResumeData();
            onSuccess();
        }, (meta) => {
            DeleteResumeData(meta.error);
            onFailure(meta);
        });
    }

    public static void Revive(SuccessDelegate onSuccess, FailureDelegate onFailure)
    {
        var task = new Task<object>();
        // Follows the same two-step shape as StartDungeon: PrepareRevive, then Revive with the
        // dungeon token, saving resume data only once Revive succeeds.
        task.Add((callbacks, lastResult) => {
            DungeonService service = DungeonServiceGenerated.New();
            var state = GetState();
            service.PrepareRevive(state.eventId.Value, () => {
                callbacks.onFinish(Metadata.CreateSuccess());
            }, (meta) => {
                callbacks.onFinish(meta);
            });
        });
        task.Add((callbacks, lastResult) => {
            DungeonService service = DungeonServiceGenerated.New();
            var state = GetState();
            service.Revive(state.eventId.Value, state.dungeonInfo.dungeonToken, () => {
                state.SaveResumeData();
                callbacks.onFinish(Metadata.CreateSuccess());
            }, (meta) => {
                callbacks.onFinish(meta);
            });
        });

        task.OnFinish(() => {
            if (task.LastMetadata.isSuccess) {
                onSuccess();
            } else {
                DeleteResumeData(task.LastMetadata.error);
                onFailure(task.LastMetadata);
            }
        });

        task.Start();
    }

    public static void GiveUp()
    {
        var state = GetState();
        DungeonService service = DungeonServiceGenerated.New();
        // Fire-and-forget: both callbacks are null, so the result is never observed.
        service.GiveUp(state.eventId.Value, null, null);
    }

    public static void UpdateInfo(SuccessDelegate onSuccess, FailureDelegate onFailure)
    {
        var state = GetState();
        DungeonService service = DungeonServiceGenerated.New ();
        service.UpdateInfo(state.eventId.Value, () => {
			// Responses that arrive while a scene change is in progress are dropped, so neither
			// callback runs.
			if (SceneManager.Instance.isChanging) return;
            if (onSuccess != null) {
                onSuccess ();
            }
        }, (metadata) => {
           if (SceneManager.Instance.isChanging) return;
            // Dungeon-specific errors show their own dialog first; onFailure still runs
            // afterwards.
            CheckError (metadata.error);
            if (onFailure != null) {
                onFailure(metadata);
            }
        });
    }

    /// <summary>
    /// Drops resume data unconditionally, then clears the StateManager; if it no longer holds a
    /// DungeonState, the next GetState creates a fresh one.
    /// </summary>
    public static void Clear ()
    {
        DeleteResumeData();
        StateManager.Instance.Clear();
    }

    public static void PrepareResume(SuccessDelegate onSuccess, FailureDelegate onFailure)
    {
        var state = GetState();
        // Resends whatever server call the saved serviceState says is still outstanding.
        // PrepareStart sends Start, PrepareRevive sends Revive, and Start needs nothing; any other
        // value calls neither callback.
        switch (state.serviceState) {
        case DungeonSettings.ServiceState.Start:
            // レジューム無しで処理再開
            {
                onSuccess();
            }
            break;
        case DungeonSettings.ServiceState.PrepareStart:
            {
                DungeonService service = DungeonServiceGenerated.New();
                service.Start(state.eventId.Value, state.dungeonInfo.dungeonToken, () => {
                    onSuccess();
                }, (meta) => {
                    DeleteResumeData(meta.error);
                    onFailure(meta);
                });
            }
            break;
        case DungeonSettings.ServiceState.PrepareRevive:
            {
                DungeonService service = DungeonServiceGenerated.New();
                service.Revive(state.eventId.Value, state.dungeonInfo.dungeonToken, () => {
                    onSuccess();
                }, (meta) => {
                    DeleteResumeData(meta.error);
                    onFailure(meta);
                });
            }
            break;
        }
    }

    public static bool RestoreStateFromResumeData()
    {
        var curState = DungeonState.RestoreFromResumeData();
        // Only a state saved in the Start phase is restored; anything else returns false and
        // leaves the StateManager untouched.
        if (curState == null || curState.serviceState != DungeonSettings.ServiceState.Start) {
            return false;
        }

        StateManager.Instance.Clear();
        StateManager.Instance.SetState(curState);
        MiniGameHelper.SetMinigameStateType(typeof(DungeonState));

        return true;
    }

    /// <summary>
    /// レジュームデータを削除する（NOデータも削除する）
    /// </summary>
    public static void DeleteResumeData(ErrorData error = null)
    {
        // A null error always deletes. An error deletes only when its actionType is
        // ApplicationDecide, so every other error keeps the data for a later resume.
        if (error == null || error.actionType == ErrorData.ActionType.ApplicationDecide) {
            DungeonState.DeleteResumeData();
        }
    }

    public static void BackScene()
    {
        var prev = SceneManager.Instance.previousMainScene;
        // Every branch clears dungeon state first. No previous scene, or a previous DungeonScene,
        // goes to MyPageScene. A PracticeSelectScene is reopened on the Special area with a reset
        // list, and anything else returns through SceneManager.BackScene.
        if (prev == null || prev == typeof(DungeonScene)) {
            Clear();
            SceneManager.Instance.ChangeScene<MyPageScene>();
            return;
        }

        if (prev == typeof(PracticeSelectScene)) {
            Clear();
            PracticeListScene.SceneParam param = new PracticeListScene.SceneParam();
            param.areaType = AreaLargeData.AreaType.Special;
            param.isResetList = true;
            SceneManager.Instance.ChangeScene<PracticeSelectScene>(param);
            return;
        }

        Clear();
        SceneManager.Instance.BackScene();
    }

    /// <summary>
    /// 地下鉱山固有のエラー処理が必要なものを処理する
    /// </summary>
    /// <returns><c>true</c> if check error the specified error; otherwise, <c>false</c>.</returns>
    /// <param name="error">Error.</param>
    public static bool CheckError(ErrorData error)
    {
        if (error == null) {
            return false;
        }

        System.Action onClose = null;

        // Handles only the out-of-date, maintenance and expired mini-game errors, each with an
        // error dialog whose OK button leaves through BackScene. Any other error returns false and
        // shows no dialog.
        switch (error.errorId) {
        case ErrorData.ErrorId.EventOutOfDate:
        case ErrorData.ErrorId.EventUnderMaintenance:
        case ErrorData.ErrorId.MiniGameExpired:
            onClose = delegate {
                BackScene();
            };
            break;
        default:
            return false;
        }

        if (onClose == null && error != null && error.actionType == ErrorData.ActionType.ApplicationDecide) {
            onClose = () => {
                BackScene();
            };
        }

        SystemMessageManager.Instance.OpenDialog(Localization.instance.Get("error_title"), error.message,
                                                 SystemMessageManager.DialogButtonType.Ok, onClose);

        return true;
    }

    public static void HandleError(Metadata meta)
    {
        // Errors that CheckError does not handle fall through to the general SystemMessageManager
        // handler.
        if (!CheckError(meta.error)) {
            SystemMessageManager.Instance.HandleError(meta);
        }
    }

    /// <summary>導きの護符購入確認ウィンドウを開く</summary>
    public static void OpenChanceAmuletBuyConfirmWindow()
    {
        // タイトル：「ショップで」
        string title = Localization.instance.Get("go_to_shop_to_buy_chance_amulet_title");
        // 説明：「このダンジョン中に導きの護符を所持した状態で、デイリーボーナスのルーレットを引き直すことができます」
        string description = Localization.instance.Get("go_to_shop_to_buy_chance_amulet_message_in_dungeon");
       
        //「いいえ」ボタンを押すと何も起こらない
        Button.ButtonParams buttonForNo = new Button.ButtonParams(
            Button.CommonButtonSpriteName.No,
            null,
            SeId.Button);
        // 「はい」が押されたら遷移
        Button.ButtonParams buttonForYes = new Button.ButtonParams(
            Button.CommonButtonSpriteName.Yes,
            () => {
                // Only the yes button acts; the no button has a null action.
                SceneManager.Instance.ChangeScene<ShopEventScene>();
            },
            SeId.Button);
        
        DialogWindow.Open(title, description, buttonForNo, buttonForYes);
    }

    /// <summary>
    /// 拡張チュートリアル
    /// ※ガチャ最高ランクのお話ではないので注意
    /// </summary>
    public static void StartExtensionTutorial()
    {
        // Shows the story for after the item experience cap is lifted, and starts the screen
        // transition when the talk completes.
        var extensionTutorialState = TutorialServiceGenerated.New().GetExtensionTutorialState();
        // アイテム経験値上限解放後のストーリー
        StoryData story = extensionTutorialState.storyInfo.gameItemExperienceMaxAfter;

        TalkBase.TalkCompleteDelegate talkCompleteDelegate = delegate
        {
            StartTransitionToExtensionTutorial();
        };

        Button.ButtonParamsForLabelText buttonParam = new Button.ButtonParamsForLabelText(
            Localization.instance.Get("tut_button_game_item_experience_max_after")); ;

        TalkLargeScene.Open(story, talkCompleteDelegate, null, TalkSceneBase.CloseType.Auto, true, buttonParam);
    }


    /// <summary>
    /// 拡張チュートリアルの画面遷移
    /// </summary>
    private static void StartTransitionToExtensionTutorial()
    {
        // Shows a clear shield, then plays the transition animation. In its callback, the dog
        // loading screen fades in over 0.4 seconds behind an alpha shield, and LoadingScene is
        // asked to move to TownScene.
        Singleton<ShieldManager>.Instance.DisplayClearShield(null);
        
        Singleton<LoadingManager>.Instance.PlayTransitionAnimation(delegate
        {
            var type = LoadingManager.TransitionAnimationType.Dog;
            // 暗転
            Singleton<LoadingManager>.Instance.DisplayTransitionLoading(type, 0.4f);
            
            // 暗転後、シールド挿入
            Singleton<ShieldManager>.Instance.DisplayAlphaShield(1f, 0f);
            
            // シーン遷移
            LoadingSceneParam param = new LoadingSceneParam(typeof(TownScene), null, true);
            param.onChangeSceneFinished = delegate
            {
                // Once the scene change finishes, both shields are removed and the loading screen
                // and animation are hidden, undoing the setup above.
                Singleton<ShieldManager>.Instance.HideClearShield();
                Singleton<ShieldManager>.Instance.HideAlphaShield();
                Singleton<LoadingManager>.Instance.HideTransitionLoading(0.4f);
                Singleton<LoadingManager>.Instance.HideTransitionAnimation();
                
            };
            Singleton<SceneManager>.Instance.ChangeScene<LoadingScene>(param, false);
        });
    }
}
