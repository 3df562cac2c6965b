/*
 * Drives the dungeon event stage scene. It ties the DungeonState from DungeonLogic to the UI
 * controller and the battle controller. InitAsync runs a coroutine that enters the dungeon on the
 * server unless the state was resumed, waits for the frame rate, sets up the battle and shows
 * either the waiting screen or the battle UI with music. StartScene then works through the
 * explanation, ability and game item windows in order, and starts the battle when the service
 * state is Start. The tap handlers start a run after a physical check, return to the waiting
 * screen after a result, and give up. The card overrides refresh the BP-up display.
 */
using System;
using System.Collections.Generic;
using Beltelio;
using Obtero.Models.Data;
using Obtero.Models.State;
using UnityEngine;

public class DungeonScene : EventStageSceneBase {

	[SerializeField]
	private DungeonUIController _uiController;
	[SerializeField]
	private DungeonBattleController _battleController;

    public override void Awake()
    {
        base.Awake();
        // as the scene file wired: the waiting screen's start, game item and quit buttons, and the result's return
        WireTaps("OnTapStartDungeon", "OnTapReturnWaiting", "OnTapGameItemSelect", "OnQuitButtonClick");
    }

    //////////////////////////////////////////////////////////////////////
    // IScene
    //////////////////////////////////////////////////////////////////////
    public override void InitAsync(Action onComplete)
    {
        // base.InitAsync is held back until the coroutine ends, or until the error path runs, so
        // loading completes only after setup.
        StartCoroutine(CoInitAsync(onComplete));
    }
    
    //////////////////////////////////////////////////////////////////////
    // extension
    //////////////////////////////////////////////////////////////////////
    private System.Collections.IEnumerator CoInitAsync(Action onComplete)
    {
        DungeonState state = DungeonLogic.GetState();

        _uiController.Setup(_battleController);
        // The server callbacks set these flags, and the coroutine polls them once per frame.
        bool isWaiting = false;
        bool isError = false;

        // A resumed state skips the server Enter call and carries on with the data it already
        // holds.
        if (!state.resumed)
        {
            isWaiting = true;
            DungeonLogic.Enter((() => { isWaiting = false; }), (meta =>
            {
                // On failure the loading is cancelled and init still completes through
                // base.InitAsync. The wait is cleared and the metadata goes to
                // DungeonLogic.HandleError, after which the isError check stops the coroutine.
                isError = true;
                SceneManager.Instance.CancelLoading(null);
                base.InitAsync(onComplete);
                isWaiting = false;
                DungeonLogic.HandleError(meta);
            }));
        }

        while (isWaiting)
        {
            yield return new WaitForEndOfFrame();
        }

        if (isError)
        {
            yield break;
        }

        CheckPoolingObject();
        yield return new WaitForSeconds(0.3f);

        // wait enough fps because of lazy loading
        isWaiting = true;
        // The coroutine continues only after the WaitForFPS completion callback clears isWaiting.
        WaitForFPS(20, 5, 2, () => { isWaiting = false; });
        while (isWaiting)
        {
            yield return new WaitForEndOfFrame();
        }

        _battleController.Setup();

        // Any service state other than Start shows the waiting screen. Start goes straight to the
        // battle UI.
        if (state.serviceState != DungeonSettings.ServiceState.Start)
        {
            ShowEntrance();
        }
        else
        {
            _uiController.SwitchUI(DungeonSettings.UIType.Battle);

            // playing bgm
            if (state.HasBossInSelectedFloor())
            {
                SoundManager.Instance.PlayBGM(BgmId.DungeonBoss);
            }
            else
            {
                SoundManager.Instance.PlayBGM(BgmId.DungeonNormal);
            }
        }

        base.InitAsync(onComplete);
    }

    private void CheckPoolingObject()
    {
    }
    
    public override void StartScene()
    {
        base.StartScene();
        StartCoroutine(CoStartScene());
    }
    
    private System.Collections.IEnumerator CoStartScene()
    {
        bool isWaiting = true;
        ShieldManager.Instance.DisplayClearShield(null);

        // display fade view
        yield return new WaitForSeconds(0.1f);
        ShieldManager.Instance.HideClearShield(null);

        DungeonState state = DungeonLogic.GetState();

        // explanation
        OpenExplanationBoard(() => { isWaiting = false; });
        yield return new WaitWhile(() => { return isWaiting; });

        // ability
        if (!state.abilityType.HasValue)
        {
            isWaiting = true;
            OpenSelectAbilityWindow(() => { isWaiting = false; });
        }
        yield return new WaitWhile(() => { return isWaiting; });

        // gameitem
        if (!state.hasOpenedGameItemWindow)
        {
            isWaiting = true;
            OpenSelectGameItemWindow(() =>
            {
                isWaiting = false;
                state.hasOpenedGameItemWindow = true;
            });
        }
        yield return new WaitWhile(() => { return isWaiting; });

        // wait enough fps because of lazy loading
        isWaiting = true;
        WaitForFPS(20, 5, 5, () => { isWaiting = false; });
        yield return new WaitWhile(() => { return isWaiting; });

        // The battle starts here only in the Start state. Otherwise the player begins from the
        // waiting screen through OnTapStartDungeon.
        if (state.serviceState == DungeonSettings.ServiceState.Start)
        {
            _battleController.StartDungeon(false);
        }
    }

    protected override EventStageState GetState()
    {
        return DungeonLogic.GetState();
    }

    protected override void OnUserCardButtonSelect(UserItemLargeData userCard)
    {
        DungeonState state = DungeonLogic.GetState();

        // Stays null without a team event cheer. Otherwise it holds the expiry as a "yyyy-MM-dd
        // HH:mm:ss" string.
        string expiredAt = null;
        if(state.HasEventCheer())
        {
            expiredAt = state.teamEventCheer.expiredAt.ToString("yyyy-MM-dd HH:mm:ss");
        }

        // state.eventId must have a value, because .Value throws on null.
        Obtero.Service.DungeonServiceGenerated.New().ConsumeItem(
            state.eventId.Value,
            userCard.itemId,
            expiredAt,
            cardResult => OnConsumeCardSuccess(userCard, cardResult),
            SystemMessageManager.Instance.HandleError
        );
    }

    protected override void OnConsumeCardSuccess(UserItemLargeData userCard, System.Object cardResult)
    {
        // When IsUsedOtherTeamEventCheer is true, a confirmation dialog replaces the base
        // handling.
        if (IsUsedOtherTeamEventCheer(userCard ,cardResult))
        {
            ShowBpcardConfirmDialog(userCard, cardResult);
        }
        else
        {
            base.OnConsumeCardSuccess(userCard, cardResult);
        }
    }
    // このタイミングで機能が使用可能になる
    protected override void UseCard()
    {
        base.UseCard();
        _uiController.UpdateBPUpCard();
    }


    // サーバからチームイベントカードの適用情報を受け取ってステートに反映させる
    protected override void UpdateTeamEventCheer(TeamEventCheerDetailData teamEventCheer)
    {
        base.UpdateTeamEventCheer(teamEventCheer);
        _uiController.UpdateBPUpCard();
    }

    protected override EventStageUIController uiController
    {
        get { return _uiController; }
    }

    //////////////////////////////////////////////////////////////////////
    // ui event
    //////////////////////////////////////////////////////////////////////
    public void OnTapPauseButton()
    {
        // The pause window's give-up choice runs OnGiveUp.
        DungeonPauseWindow.Open(OnGiveUp, null);
    }
    // =========================== UI ===========================
    public void OnTapStartDungeon()
    {
        // For example, with physical 8 and needPhysical 10, the recovery dialog opens and no start
        // request is sent.
        if (MyUserData.Instance.physical < DungeonLogic.GetState().needPhysical)
        {
            OpenRecoveryDialog ();
            return;
        }

		SoundManager.Instance.PlaySE(SeId.DungeonStart);
        DungeonLogic.StartDungeon(StartDungeon, DungeonLogic.HandleError);
    }

    /// <summary>
    /// The floor-changed flag is only worked out when leaving the result screen. For example,
    /// played floor 3 and selected floor 4 gives true. From any other screen it stays false.
    /// </summary>
    private void StartDungeon()
    {
        bool isFloorChanged = false;
        if (_uiController.uiType == DungeonSettings.UIType.Result)
        {
            DungeonState state = DungeonLogic.GetState();
            if (state.playedFloor != state.selectedFloor)
            {
                isFloorChanged = true;
            }
        }
        _uiController.SwitchUI(DungeonSettings.UIType.Battle);

        _battleController.StartDungeon(isFloorChanged);
    }

    private void ShowEntrance()
    {
        _uiController.SwitchUI(DungeonSettings.UIType.Waiting);
        _battleController.Entrance();
    }

    /// <summary>
    /// Ignored while the result animation is playing. The resume data is deleted right after Enter
    /// is requested, without waiting for its callback.
    /// </summary>
    public void OnTapReturnWaiting()
    {
        if (_uiController.isPlayingResultAnimation)
        {
            return;
        }

        DungeonLogic.Enter(
            () =>
            {
                ShowEntrance();
            },
            (meta =>
            {
                DungeonLogic.HandleError(meta);
            })
        );

        DungeonLogic.DeleteResumeData();
    }

    //////////////////////////////////////////////////////////////////////
    // extension
    //////////////////////////////////////////////////////////////////////
    public override void OnAndroidBackButton()
    {
        DungeonState state = DungeonLogic.GetState();
        // The back button does nothing unless the game state is None (idle), and only acts on the result
        // and waiting screens.
        if (state.gameState != EventStageState.GameState.None)
        {
            return;
        }

        switch (_uiController.uiType)
        {
            case DungeonSettings.UIType.Result:
                OnTapReturnWaiting();
                break;
            case DungeonSettings.UIType.Waiting:
                OnQuitButtonClick();
                break;
        }
    }
    

    private void OnQuitButtonClick()
    {
        DungeonLogic.BackScene();
    }

    private void OnTapGameItemSelect()
    {
        OpenSelectGameItemWindow();
    }

    /// <summary>
    /// onComplete is optional. Picking an item stores it in the state and refreshes the icon.
    /// Closing the window calls onComplete.
    /// </summary>
    private void OpenSelectGameItemWindow(CompleteDelegate onComplete = null)
    {
        DungeonState state = DungeonLogic.GetState();

        PlayerLargeData player = state.player;
        List<UserGameItemLargeData> userGameItemList = MyUserData.Instance.userGameItems;

        GameItemSelectWindow.WindowParam param = new GameItemSelectWindow.WindowParam(
            player,
            userGameItemList,
            (gameItem) =>
            {
                state.selectedGameItem = gameItem;
                _uiController.UpdateGameItemIcon();
            },
            () =>
            {
                if (onComplete != null)
                {
                    onComplete();
                }
            }
	    );

	    GameItemSelectWindow.Open(param);
    }

    /// <summary>
    /// Confirming gives up and then takes the same path as OnTapReturnWaiting, including its
    /// result-animation check.
    /// </summary>
    private void OnGiveUp()
    {
        DungeonGiveupConfirmWindow.Open(() =>
        {
            DungeonLogic.GiveUp();
            OnTapReturnWaiting();
        }, null, true);
    }

    /// <summary>
    /// Opens the help window only when the explanation is unread for this event or forceShow is
    /// set, and marks it read as soon as the window opens rather than when it closes. Otherwise
    /// onComplete runs immediately.
    /// </summary>
    private void OpenExplanationBoard(ExplanationBoardScene.CompleteDelegate onComplete, bool forceShow = false)
    {
        DungeonState state = DungeonLogic.GetState();
        int eventId = state.eventId.Value;
        TutorialManager.Explanation explanation = TutorialManager.Explanation.Dungeon;

        bool isRead = TutorialManager.Instance.HasReadExplanation(eventId, explanation);
        if (!isRead || forceShow)
        {
            DungeonHelpWindow.Open(false, false, () =>
            {
                if (onComplete != null)
                {
                    onComplete();
                }
            });

            TutorialManager.Instance.ReadExplanation(eventId, explanation);
        }
        else
        {
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }

    //////////////////////////////////////////////////////////////////////
    // interface SystemMessageManager.IResumeDialog
    //////////////////////////////////////////////////////////////////////

    protected override void OnPauseGame()
    {
    }
    
    protected override void OnResumeGame()
    {
    }
    
    protected override void OnStopGame()
    {
    }
}
