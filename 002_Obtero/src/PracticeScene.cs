/*
 * Builds the practice board scene in stages: it loads the atlas, then the stage prefab named by
 * the current practice, clones it under the contents root, and makes a server call that passes the
 * tutorial checkpoint, starts a new session or resumes one. The onComplete given to InitAsync is
 * kept in _initAsyncCallback until the success or failure handler passes it to the base InitAsync
 * and clears it. Card use runs from the card button through CardWindow and the server ConsumeCard
 * call to OnConsumeCardSuccess. There the controller either gets the card ready or, when a team
 * mate's effect came back, stores that effect and asks the player again.
 */
using Holoville.HOTween;
using Beltelio;
using Obtero;
using Obtero.Assets;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using Util = Obtero.Util;


/// <summary>
/// Root scene for practice mode. Loads the stage prefab, starts or resumes the server session, and
/// routes item-card use, including card effects owned by team mates.
/// </summary>
// The collection item pager measures drags against the UIRoot the scene file put above it.
[RequireComponent(typeof(UIRoot))]
public class PracticeScene : SceneRoot {
    /// <summary>
    /// Drives the board. Awake wires its card button, Init subscribes to its errors, and Format
    /// removes that subscription.
    /// </summary>
    public PracticeController practiceController;
    /// <summary>
    /// Parent of the stage clone. OnStartFailure deactivates it.
    /// </summary>
    [SerializeField]
    private Transform _contentsRoot = null;
    /// <summary>
    /// First holds the loaded prefab, then the clone's component from OnLoadingStageComplete
    /// onward. Format needs it to remove the pause and resume handlers.
    /// </summary>
    private PracticeStage _practiceStage = null;
    /// <summary>
    /// The onComplete from InitAsync, kept across the async loads and cleared once it has been
    /// passed to base.InitAsync.
    /// </summary>
    private Action _initAsyncCallback = null;


    #region ISceneContract

    public override bool triggerGC { get { return true; } }

    /// <summary>
    /// Adds mini-game scenes according to the square types on the current board. Raid adds batting,
    /// TeamBattle adds batting and pitching duel, and EventDerby adds home run. Each scan stops at
    /// its first match, so a board with both Raid and TeamBattle squares lists the batting scene
    /// twice.
    /// </summary>
    public override List<Type> GetLinkedScenes() {
        List<Type> linkedScenes = base.GetLinkedScenes();

        // セーブデータを更新してGET
        PracticeState practiceState = PracticeServiceGenerated.New().GetState();
        // A state with no square list links only the base scenes.
        if (practiceState.squareDataList == null) {
            return linkedScenes;
        }

        // レイドマスまで動かしたらミニゲーム：チアバッティングを使用する
        foreach (SquareData square in practiceState.squareDataList) {
            if (square.type == SquareData.SquareType.Raid) {
                linkedScenes.Add(typeof(MiniGameBattingScene));
                break;
            }
        }

        // チーム戦が解放されたらミニゲーム：チアバッティングとミニゲーム：チアピッチングデュエルを使用する
        foreach (SquareData square in practiceState.squareDataList) {
            if (square.type == SquareData.SquareType.TeamBattle) {
                linkedScenes.Add(typeof(MiniGameBattingScene));
                linkedScenes.Add(typeof(MiniGamePitchingDuelScene));
                break;
            }
        }

        // ホームランダービーが解放されたらミニゲーム：チアホームランバトルを使用する
        foreach (SquareData square in practiceState.squareDataList) {
            if (square.type == SquareData.SquareType.EventDerby) {
                linkedScenes.Add(typeof(MiniGameHomerunScene));
                break;
            }
        }

        return linkedScenes;
    }

    public override void Awake() {
        base.Awake();
        // as the scene file wired
        WireTaps(new[] { practiceController.cardButton.gameObject }, new[] { "OnCardButtonClick" });
        WireTaps("OnBtnMenuClick");
    }

    public override void Init() {
        base.Init();

        // Controller errors go straight to the system message handler.
        practiceController.onError += OnPracticeError;
    }

    /// <summary>
    /// If the atlas fails to load, the error is shown but base.InitAsync still runs, so scene init
    /// completes without a stage.
    /// </summary>
    public override void InitAsync(Action onComplete) {
        // まず先にアトラスだけ読み込む
        LoadAssetBundleAtlas(success => {
            if (success) {
                InitAfterLoadAtlas(onComplete);
            } else {
                // ステージのアトラスが読み込めなかった場合はエラー
                SystemMessageManager.Instance.HandleError(Metadata.CreateError(ErrorData.ErrorId.ClientCantLoadAssetBundle));
                base.InitAsync(onComplete);
            }
        }, null);
    }

    /// <summary>
    /// Stores the callback, shows the comic transition, then loads the atlas and the stage prefab
    /// for the current practice's stage. The result goes on to OnLoadingStageComplete.
    /// </summary>
    private void InitAfterLoadAtlas(Action onComplete) {
        _initAsyncCallback = onComplete;
        LoadingManager.Instance.DisplayTransitionLoading(LoadingManager.TransitionAnimationType.Comic, 0.4f);

        // ステージモデルデータ読み込み
        LoadAssetBundleAtlas(success => {
            if (success) {
                PracticeState practiceState = PracticeServiceGenerated.New().GetState();
                AssetInfo assetInfo = AssetInfo.FromPracticeStage(practiceState.practice.stage);
                this.GetContext().BeginLoad<PracticeStage>(assetInfo.AssetBundleName, assetInfo.AssetName).ContinueWith(op => {
                    _practiceStage = op.Result;
                    OnLoadingStageComplete();
                    return;
                });
            } else {
                OnStartFailure(Metadata.CreateError(ErrorData.ErrorId.ClientCantLoadAssetBundle));
            }
        }, null);
    }

    private void OnLoadingStageComplete() {
        // A null load result ends the start as a failed asset bundle load.
        if (_practiceStage == null) {
            OnStartFailure(Metadata.CreateError(ErrorData.ErrorId.ClientCantLoadAssetBundle));
            return;
        }

        PracticeState practiceState = PracticeServiceGenerated.New().GetState();
        // as the stage bundle's prefab held: a square for each of the board's squares
        for (int i = _practiceStage.squares.Count; i < practiceState.squareDataList.Count; i++) _practiceStage.squares.Add(NGUITools.AddChild<SquareBase>(_practiceStage.gameObject));
        if (practiceState.squareDataList.Count != _practiceStage.squares.Count) {
            OnStartFailure(Metadata.CreateError(ErrorData.ErrorId.InvalidData));
            return;
        }

        // The board uses a clone, not the prefab. From here on _practiceStage points at the
        // clone's component, which the controller and the pause events get.
        GameObject stageInstance = Beltelio.Util.ObjectUtil.CloneGameObject(_practiceStage.gameObject, _contentsRoot);
        _practiceStage = stageInstance.GetComponent<PracticeStage>();

        // カットインシーンをプレウォーム
        var p = new PracticeCutInScene.SceneParam();
        p.isPrewarm = true;
        SceneManager.Instance.AddScene<PracticeCutInScene>(null, p, false);

        practiceController.SetUp(_practiceStage);
        // These subscriptions target the clone and are removed in Format.
        practiceController.onGamePause += _practiceStage.OnGamePause;
        practiceController.onGameResume += _practiceStage.OnGameResume;

        // Picks the start path. The first tutorial passes its checkpoint, an unstarted session
        // sends Start with its token and OS type, and a started one asks for resume info through a
        // failure handler that accepts an already completed session.
        if (MyUserData.Instance.IsInFirstTutorial()) {
            TutorialServiceGenerated.New().PassCheckPoint(TutorialService.CheckPoint.Practice, OnStartSuccess, OnStartFailure);
        } else if (practiceState.started == false) {
            PracticeServiceGenerated.New().Start(practiceState.practiceToken, Config.osType, OnStartSuccess, OnStartFailure);
        } else {
            PracticeServiceGenerated.New().ResumeInfo(practiceState.practiceToken, OnStartSuccess, OnResumeFailure);
        }
    }

    /// <summary>
    /// Hides the transition and finishes the async init with the stored callback.
    /// </summary>
    private void OnStartSuccess() {
        LoadingManager.Instance.HideTransitionLoading(0.4f);

        // 画像がDLできたら呼ばれるコールバックにセットする
        base.InitAsync(_initAsyncCallback);

        _initAsyncCallback = null;
    }

    /// <summary>
    /// Hides the board contents and finishes init the same way as success, then reports the error.
    /// </summary>
    private void OnStartFailure(Metadata metadata) {
        _contentsRoot.gameObject.SetActive(false);
        LoadingManager.Instance.HideTransitionLoading(0.4f);

        // 画像がDLできたら呼ばれるコールバックにセットする
        base.InitAsync(_initAsyncCallback);
        _initAsyncCallback = null;
        SystemMessageManager.Instance.HandleError(metadata);
    }

    private void OnResumeFailure(Metadata metadata) {
        // A resume that the server reports as already completed is treated as success. Any other
        // error, or metadata with no error, goes to OnStartFailure.
        if (metadata.error != null && metadata.error.errorId == ErrorData.ErrorId.PracticeAlreadyCompleted) {
            // オフラインでレジュームして、練習終了チェックが入った場合は、サーバー側のゴールフラグが立っているはずなので、あとはサーバー情報のアップデートをするだけ
            OnStartSuccess();
        } else {
            OnStartFailure(metadata);
        }
    }

    public override void StartScene() {
        base.StartScene();

        practiceController.StartPractice();
    }

    /// <summary>
    /// Undoes the subscriptions made in Init and OnLoadingStageComplete. The stage check covers a
    /// scene whose stage never loaded.
    /// </summary>
    public override void Format() {
        base.Format();

        practiceController.onError -= OnPracticeError;

        if (_practiceStage != null) {
            practiceController.onGamePause -= _practiceStage.OnGamePause;
            practiceController.onGameResume -= _practiceStage.OnGameResume;
            _practiceStage = null;
        }
    }

    private void OnPracticeError(Metadata metadata) {
        SystemMessageManager.Instance.HandleError(metadata);
    }

    /// <summary>
    /// The menu opens only while the dice is ready. The game is paused first, and the menu's
    /// give-up and resume actions go to OnGiveUp and ResumeGame.
    /// </summary>
    private void OnBtnMenuClick() {
        if (practiceController.dice.isReady) {
            practiceController.Pause();
            PracticeMenu.Open(OnGiveUp, ResumeGame, true);
        }
    }

    private void OnGiveUp() {
        SceneManager.Instance.ChangeScene<PracticeSelectScene>(null, true);
    }

    private void PauseGame() {
        practiceController.Pause();
    }

    private void ResumeGame() {
        practiceController.Resume();
    }

    /// <summary>
    /// In the first tutorial the spotlight is hidden, the button layer reverted and the dice-ready
    /// check skipped. Otherwise taps while the dice is not ready are ignored.
    /// </summary>
    private void OnCardButtonClick() {
        if (MyUserData.Instance.IsInFirstTutorial()) {
            TutorialManager.Instance.spotlight.Hide(null);
            TutorialManager.Instance.RevertLayer(practiceController.cardButton.gameObject);
        } else if (practiceController.dice.isReady == false) {
            return;
        }

        // With one or more card items the game pauses while the card window is open. With zero, a
        // dialog with only a close button is shown.
        var itemCount = MyUserData.Instance.CountUserItems(ItemData.Category.CardItem);
        if (itemCount > 0) {
            PauseGame();
            CardWindow.Open(OnUserCardButtonSelect, UseCard, ResumeGame);
        } else {
            var title = Localization.instance.Get("practice_card_empty_title");
            var message = Localization.instance.Get("practice_card_empty_message");
            var yesButton = new Button.ButtonParams("btn_txt_close", null);
            DialogWindow.Open(title, message, yesButton);
        }
    }

    /// <summary>
    /// Sends the chosen card to the server with the session token and the expiry of any team cheer
    /// or team band already known locally. The result goes to OnConsumeCardSuccess and errors go to
    /// the system message handler.
    /// </summary>
    private void OnUserCardButtonSelect(UserItemLargeData userCard) {
        var service = PracticeServiceGenerated.New();
        var state = service.GetState();

        if (MyUserData.Instance.IsInFirstTutorial()) {
            TutorialManager.Instance.spotlight.Hide(null);
            // The tutorial skips the server. An empty JSON object deserializes to results with
            // null teamEventCheer and teamBand, so IsUsedOtherTeamCardEffect returns false and the
            // card is prepared directly.
            object result = "{}";
            OnConsumeCardSuccess(userCard, result);
            return;
        }

        // Each expiry stays null when no such effect is held; otherwise it is sent as a
        // year-month-day hour:minute:second string.
        string teamEventCheerExpire = null;
        string teamBandExpire = null;
        if (state.HasEventCheer(false)) {
            teamEventCheerExpire = state.teamEventCheer.expiredAt.ToString("yyyy-MM-dd HH:mm:ss");
        }
        if (state.HasTeamBand()) {
            teamBandExpire = state.teamBand.expiredAt.ToString("yyyy-MM-dd HH:mm:ss");
        }

        service.ConsumeCard(userCard.itemId, 1, state.practiceToken, teamEventCheerExpire, teamBandExpire,
            cardResult => OnConsumeCardSuccess(userCard, cardResult),
            SystemMessageManager.Instance.HandleError);
    }

    /// <summary>
    /// Both result shapes are parsed from the same JSON whatever the card type, and only the one
    /// matching the item type is checked. True means the server returned an effect whose userId is
    /// not this player's, for example a team band card whose result names another member's band.
    /// Any other item type gives false.
    /// </summary>
    private bool IsUsedOtherTeamCardEffect(UserItemLargeData userCard, object cardResult) {
        var eventCheerResult = JsonConvert.DeserializeObject<CardTeamEventCheerResultData>(cardResult.ToString());
        var teamBandResult = JsonConvert.DeserializeObject<CardTeamBandResultData>(cardResult.ToString());
        var useOtherTeamCardEffect = false;

        switch (userCard.item.type) {
            case ItemBase.ItemType.CardEventCheer:
                if (eventCheerResult.teamEventCheer != null && eventCheerResult.teamEventCheer.userId != MyUserData.Instance.id) {
                    useOtherTeamCardEffect = true;
                }
                break;
            case ItemBase.ItemType.CardTeamBand:
                if (teamBandResult.teamBand != null && teamBandResult.teamBand.userId != MyUserData.Instance.id) {
                    useOtherTeamCardEffect = true;
                }
                break;
        }
        return useOtherTeamCardEffect;
    }

    /// <summary>
    /// Records the returned cheer in the practice state, saves the resume data, copies it into the
    /// user data and shows it on the board.
    /// </summary>
    private void UpdateTeamEventCheer(TeamEventCheerDetailData teamEventCheer) {
        var state = PracticeServiceGenerated.New().GetState();
        state.AddOrUpdateTeamEventCheerDetail(teamEventCheer);
        state.SaveResumeData();
        MyUserData.Instance.AddOrUpdateTeamEventCheer(teamEventCheer);
        practiceController.ShowEventCheer(true);
    }

    /// <summary>
    /// Same steps as UpdateTeamEventCheer, but the band replaces any earlier one in both state and
    /// user data.
    /// </summary>
    private void UpdateTeamBand(TeamBandDetailData teamBand) {
        var state = PracticeServiceGenerated.New().GetState();
        state.teamBand = teamBand;
        state.SaveResumeData();
        MyUserData.Instance.teamBand = teamBand;
        practiceController.ShowTeamBand(true);
    }

    /// <summary>
    /// Runs when a team mate's effect came back. It stores that effect locally, then builds a
    /// confirm dialog naming it. If a CardConfirmWindow is active, the dialog is set as its
    /// onConfirm and the window is closed; otherwise the dialog opens at once. Other item types do
    /// nothing.
    /// </summary>
    private void ShowCardConfirmDialog(UserItemLargeData userCard, object cardResult) {
        var cardConfirmWindow = SceneManager.Instance.GetActiveScene<CardConfirmWindow>();
        var itemType = userCard.item.type;
        switch (itemType) {
            case ItemBase.ItemType.CardEventCheer:
                var eventCheerResult = JsonConvert.DeserializeObject<CardTeamEventCheerResultData>(cardResult.ToString());
                UpdateTeamEventCheer(eventCheerResult.teamEventCheer);
                if (cardConfirmWindow != null) {
                    cardConfirmWindow.onConfirm = () => OpenConfirmUseBpCardWindow(userCard, eventCheerResult);
                    cardConfirmWindow.SetActiveCardObject(false);
                    cardConfirmWindow.Close();
                } else {
                    OpenConfirmUseBpCardWindow(userCard, eventCheerResult);
                }
                break;
            case ItemBase.ItemType.CardTeamBand:
                var teamBandResult = JsonConvert.DeserializeObject<CardTeamBandResultData>(cardResult.ToString());
                UpdateTeamBand(teamBandResult.teamBand);
                if (cardConfirmWindow != null) {
                    cardConfirmWindow.onConfirm = () => OpenConfirmUseTeamBandCardWindow(userCard);
                    cardConfirmWindow.SetActiveCardObject(false);
                    cardConfirmWindow.Close();
                } else {
                    OpenConfirmUseTeamBandCardWindow(userCard);
                }
                break;
            default:
                //何もしない
                break;
        }
    }

    /// <summary>
    /// Yes sends the same card again through OnUserCardButtonSelect, which now reads the cheer just
    /// stored, and No resumes the game. The message takes the cheer's player name and ratio.
    /// </summary>
    private void OpenConfirmUseBpCardWindow(UserItemLargeData userCard, CardTeamEventCheerResultData cheerResult) {
        var teamEventCheer = cheerResult.teamEventCheer;
        var title = Localization.instance.Get("card_Confirm_window_title_use");
        var message = Localization.instance.Get("practice_bp_dialog_message");

        message = string.Format(message, teamEventCheer.player.name, teamEventCheer.ratio);
        var noButton = new Button.ButtonParams(Button.CommonButtonSpriteName.No, () => ResumeGame(), SeId.Cancel);
        var yesButton = new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, () => OnUserCardButtonSelect(userCard), SeId.OK);
        DialogWindow.Open(title, message, noButton, yesButton);
    }

    /// <summary>
    /// Reads the player name from the team band that UpdateTeamBand has just put into the state.
    /// </summary>
    private void OpenConfirmUseTeamBandCardWindow(UserItemLargeData userCard) {
        var state = PracticeServiceGenerated.New().GetState();
        var title = Localization.instance.Get("card_Confirm_window_title_use");
        var message = Localization.instance.Get("practice_team_band_dialog_message");

        message = string.Format(message, state.teamBand.player.name);
        var noButton = new Button.ButtonParams(Button.CommonButtonSpriteName.No, () => ResumeGame(), SeId.Cancel);
        var yesButton = new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, () => OnUserCardButtonSelect(userCard), SeId.OK);
        DialogWindow.Open(title, message, noButton, yesButton);
    }

    /// <summary>
    /// On the normal path the controller prepares the card with the server result. If the card
    /// confirm window is open it is closed; otherwise UseCard runs here.
    /// </summary>
    private void OnConsumeCardSuccess(UserItemLargeData userCard, object cardResult) {
        if (IsUsedOtherTeamCardEffect(userCard, cardResult)) {
            ShowCardConfirmDialog(userCard, cardResult);
        } else {
            practiceController.PrepareUseCard(userCard.itemId, cardResult);
            var cardConfirmWindow = SceneManager.Instance.GetActiveScene<CardConfirmWindow>();
            if (cardConfirmWindow != null) {
                cardConfirmWindow.SetActiveCardObject(false);
                cardConfirmWindow.Close();
            } else {
                UseCard();
            }
        }
    }

    /// <summary>
    /// Resumes the game before the controller uses the card. In the first tutorial the dice is made
    /// ready first.
    /// </summary>
    private void UseCard() {
        ResumeGame();
        if (MyUserData.Instance.IsInFirstTutorial()) {
            // ゲットカードイベント中に呼ばれた時はこちら
            practiceController.TutorialReadyDice();
        }
        practiceController.UseCard();
    }

    /// <summary>
    /// The Android back button acts like the menu button, including its dice-ready check.
    /// </summary>
    public override void OnAndroidBackButton() {
        OnBtnMenuClick();
    }
    #endregion
}
