/*
 * Runs the duel event stage scene, keeping all of its game data in the shared state from
 * DuelLogic.GetState. InitWithParam sets that state up, then InitAsync checks the event and player
 * ids. After that, a coroutine enters the duel unless the state is resumed, restores the saved
 * game item choice, sets up the controller and waits for frame rate and ally setup before passing
 * onComplete to the base. StartScene shows the explanation board, then the ability and game item
 * windows if needed, and starts the show. Pause, stop and resume switch gameState between None and
 * Animating, and Format undoes what Init and the pools added.
 */
using UnityEngine;
using System.Collections;
using Obtero.Service;
using Obtero.Models.Data;
using Obtero.Models.State;

public class DuelScene : EventStageSceneBase {

    /// <summary>
    /// The ally avatar prefab is pooled with the player count and the rival avatar with the NPC
    /// count, as CheckPoolingObject pairs them.
    /// </summary>
    private const int _npcAvatarPoolingCount = 9;
    private const int _playerAvatarPoolingCount = 9;

    [SerializeField]
    private PlayerAvatarAnimation _playerAvatarAnimationPrefab = null;
    [SerializeField]
    private NpcAvatarAnimation _npcAvatarAnimationPrefab = null;
    [SerializeField]
    private DuelAllyAvatar _duelAllyAvatarPrefab = null;
    [SerializeField]
    private DuelRivalAvatar _duelRivalAvatarPrefab = null;

    [SerializeField]
    private DuelController _duelController = null;

    protected override EventStageUIController uiController {
        get { return _duelController.uiController; }
    }

    public override void Awake() {
        base.Awake();
        // as the scene file wired: the game item button, the clubroom button and the quit button
        WireTaps("OnSelectGameItemButtonClick", "OnBushitsuButtonClick", "OnQuitButtonClick");
    }

    public override void InitWithParam(object sceneParam) {
        // Duel state is set up before the base init so that the base sees it through GetState;
        // the special practice list sets it up with its practice player and opens the scene with no parameter.
        if (sceneParam is int param) {
            DuelLogic.Setup(param, MyUserData.Instance.mainPlayer);
        }

        base.InitWithParam(sceneParam);
    }

    public override void Init() {
        base.Init();

        // Removed again in Format, so a scene that is set up again does not stack handlers.
        _duelController.onRecoveryPhysical += OpenRecoveryDialog;
    }

    public override void InitAsync(System.Action onComplete) {
        var state = DuelLogic.GetState();

        // Copies the id from the player object when one is set, so a state built with a player
        // passes the check below.
        if (state.player != null) state.playerId = state.player.id;

        // Without both ids the base init still gets onComplete so loading can go on, a client
        // error is reported, and the coroutine never starts.
        if (!state.eventId.HasValue || !state.playerId.HasValue) {
            Debug.LogError("!state.eventId.HasValue || !state.playerId.HasValue");
            base.InitAsync(onComplete);
            var meta = Metadata.CreateError(ErrorData.ErrorId.ClientError);
            Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(meta);
            return;
        }

        StartCoroutine(CoInitAsync(onComplete));
    }

    IEnumerator CoInitAsync(System.Action onComplete) {
        var state = DuelLogic.GetState();

        CheckPoolingObject();

        var isWaiting = false;
        var isError = false;
        // A resumed state skips the server Enter call, so isWaiting stays false and the wait loop
        // below falls through at once.
        if (!state.resumed) {
            isWaiting = true;
            DuelLogic.Enter(
                () => {
                    isWaiting = false;
                },
                meta => {
                    isError = true;
                    Beltelio.Singleton<SceneManager>.Instance.CancelLoading(null);
                    base.InitAsync(onComplete);
                    isWaiting = false;
                    if (!DuelLogic.CheckError(meta)) {
                        Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(meta);
                    }
                }
            );

        }

        while (isWaiting) yield return new WaitForEndOfFrame();

        if (isError) yield break;

        // The selection controller is made once, loaded under the event id and kept in the state,
        // so later inits and StartScene reuse it.
        var controller = state.multiSelectionController;
        if (controller == null) {
            controller = new PracticeGameItemMultiSelectionController();
            controller.Load(state.eventId.GetValueOrDefault(0).ToString());
            state.multiSelectionController = controller;
        }
        // The first saved item is looked up among the user's own items by id.
        if (controller.firstItem.HasValue) {
            var itemId = controller.firstItem.Value;
            state.selectedGameItem = MyUserData.Instance.userGameItems.Find(item => item.id == itemId);
        }

        _duelController.Setup();

        isWaiting = true;
        // Resumes only after the WaitForFPS callback fires.
        WaitForFPS(20, 5, 2, () => {
            isWaiting = false;
        });


        while (isWaiting) yield return 0;

        while (!_duelController.allyController.isSetupFinished) yield return 0;

        base.InitAsync(onComplete);
    }

    private void CheckPoolingObject() {
        CheckAndAddPoolingObject(_playerAvatarAnimationPrefab, _playerAvatarPoolingCount);
        CheckAndAddPoolingObject(_npcAvatarAnimationPrefab, _npcAvatarPoolingCount);
        CheckAndAddPoolingObject(_duelAllyAvatarPrefab, _playerAvatarPoolingCount);
        CheckAndAddPoolingObject(_duelRivalAvatarPrefab, _npcAvatarPoolingCount);
    }

    public override void StartScene() {
        base.StartScene();

        StartCoroutine(CoStartScene());
    }

    IEnumerator CoStartScene() {
        var isWaiting = true;

        // The clear shield is shown for 0.1 seconds, then hidden.
        Beltelio.Singleton<ShieldManager>.Instance.DisplayClearShield(null);
        yield return new WaitForSeconds(0.1f);
        Beltelio.Singleton<ShieldManager>.Instance.HideClearShield(null);

        var state = DuelLogic.GetState();

        isWaiting = true;
        OpenExplanationBoard(() => isWaiting = false);
        while (isWaiting) yield return null;

        // The ability window opens only when no ability is chosen and a next game exists. After
        // it, the game item window opens only if no first item was saved.
        if (!state.abilityType.HasValue && state.nextGameData != null) {
            yield return CoOpenSelectAbilityWindow(null);

            var multiSelectionController = state.multiSelectionController;
            if (!multiSelectionController.firstItem.HasValue) {
                yield return _duelController.uiController.CoOpenSelectGameItemWindow(null);
            }
        }

        Debug.Log("Start Show");

        _duelController.StartShow();
    }

    //------------------------------
    // イベント
    //------------------------------
    override protected EventStageState GetState() {
        return DuelLogic.GetState();
    }


    /// <summary>
    /// Pause acts only from None and stop always forces Animating. Resume acts only from Animating,
    /// pausing the controller or setting it going again to match.
    /// </summary>
    override protected void OnPauseGame() {
        var state = DuelLogic.GetState();
        if (state.gameState == EventStageState.GameState.None) {
            state.gameState = EventStageState.GameState.Animating;
            _duelController.Pause();
        }
    }

    override protected void OnStopGame() {
        var state = DuelLogic.GetState();
        state.gameState = EventStageState.GameState.Animating;
        _duelController.Pause();
    }

    override protected void OnResumeGame() {
        var state = DuelLogic.GetState();
        if(state.gameState == EventStageState.GameState.Animating) {
            state.gameState = EventStageState.GameState.None;
            _duelController.Resume();
        }
    }

    override protected void OnUserCardButtonSelect(UserItemLargeData userCard) {

        var state = DuelLogic.GetState();
        string expiredAt = null;

        // The cheer expiry is sent only on the first card use while a team event cheer is active.
        // The flag is set here and cleared on the other branch, so the expiry goes out on
        // alternate uses.
        if (state.HasEventCheer(false) && !state.isFirstUseBpCard) {
            expiredAt = state.teamEventCheer.expiredAt.ToString("yyyy-MM-dd HH:mm:ss");
            state.isFirstUseBpCard = true;
        } else {
            state.isFirstUseBpCard = false;
        }

        var epic = DuelServiceGenerated.New();
        epic.ConsumeItem(
            state.eventId.Value,
            userCard.itemId,
            expiredAt,
            (cardResult) => {
                OnConsumeCardSuccess(userCard, cardResult);
            },
            DuelLogic.HandleError
        );
    }

    override protected void OnConsumeCardSuccess(UserItemLargeData userCard, object cardResult) {
        var state = DuelLogic.GetState();

        // When the result shows another team's cheer was used, a confirm dialog replaces the base
        // handling. Otherwise the base runs and the flag is set.
        if (IsUsedOtherTeamEventCheer(userCard, cardResult)) {
            ShowBpcardConfirmDialog(userCard, cardResult);

        } else {
            base.OnConsumeCardSuccess(userCard, cardResult);
            state.isFirstUseBpCard = true;
        }
    }

    void OnSelectGameItemButtonClick() {
        _duelController.uiController.OpenSelectGameItemWindow(null);
    }

    void OpenExplanationBoard(ExplanationBoardScene.CompleteDelegate onComplete) {
        var state = DuelLogic.GetState();

        var eid = state.eventId.Value;
        var type = TutorialManager.Explanation.Duel;
        var hasRead = Beltelio.Singleton<TutorialManager>.Instance.HasReadExplanation(eid, type);
        // The help window opens only the first time and is marked read at once, not on close.
        // onComplete runs when it closes, or at once if already read.
        if (!hasRead) {
            DuelHelpWindow.Open(false, () => {
                if(onComplete != null) onComplete();
            });
            Beltelio.Singleton<TutorialManager>.Instance.ReadExplanation(eid, type);

        } else {
            if(onComplete != null)onComplete();
        }
    }


    void OnQuitButtonClick() {
        var state = DuelLogic.GetState();
        // Quitting only works while gameState is None. OnStopGame pauses the controller and marks
        // Animating before the scene changes.
        if (state.gameState != EventStageState.GameState.None) return;

        OnStopGame();
        DuelLogic.BackScene();

    }

    void OnBushitsuButtonClick() {
        var state = DuelLogic.GetState();
        // Same guard and stop as quitting, but it goes to the NPC team board scene instead.
        if (state.gameState != EventStageState.GameState.None) return;

        OnStopGame();
        Beltelio.Singleton<SceneManager>.Instance.ChangeScene<DuelNpcTeamBoardScene>(null, true);
    }

    /// <summary>
    /// The Android back button acts the same as the quit button.
    /// </summary>
    public override void OnAndroidBackButton() {
        OnQuitButtonClick();
    }

    public override void Format() {
        base.Format();

        _duelController.onRecoveryPhysical -= OpenRecoveryDialog;

        // Only the duel ally and rival avatar pools are removed here; the player and NPC animation
        // pools stay.
        if(Beltelio.Singleton<PoolingManager>.Instance.IsPooling<DuelRivalAvatar>()) {
            Beltelio.Singleton<PoolingManager>.Instance.RemovePoolingObject<DuelRivalAvatar>();
        }

        if (Beltelio.Singleton<PoolingManager>.Instance.IsPooling<DuelAllyAvatar>()) {
            Beltelio.Singleton<PoolingManager>.Instance.RemovePoolingObject<DuelAllyAvatar>();
        }
    }

}
