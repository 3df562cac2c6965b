/*
 * Runs the fishing scene. InitAsync loads three event-specific UI atlases, chosen by the state's
 * event id, and swaps them in as replacements. StartScene shields input for half a second, then
 * plays the explanation board and opens the ability item window. If the state starts in boss time,
 * it waits for the controller's boss initialization before opening the game item window. Button
 * handlers cover stamina recovery, BP-up card use through a server ConsumeItem call with team
 * cheer confirmation, the item windows, and quitting. Most handlers are ignored while the
 * controller is waiting for boss initialization, and the FishingState from FishingLogic is the
 * shared data they read and change.
 */
using Beltelio;
using Beltelio.Scene;
using Obtero.Assets;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 釣りシーン
/// </summary>
public class FishingScene : SceneRoot
{
    /// <summary>
    /// Nearly every handler goes through this controller, and its isWaitingForBossInit and uiMode
    /// gate which taps are accepted.
    /// </summary>
    [SerializeField]
    public FishingController fishingController;

    [SerializeField]
    private UIAtlas _rankImprovementAtlas;

    [SerializeField]
    private UIAtlas _fishingBossAtlas;

    [SerializeField]
    private UIAtlas _fishingBackgroundAtlas;

    /// <summary>
    /// 使用中のカード
    /// </summary>
    private CardBase _usingCard;

    /// <summary>
    /// 押したボタンを通知するデリゲート
    /// </summary>
    public delegate void ClickedButtonDelegate();

    public override void Awake()
    {
        base.Awake();
        // as the scene file wired: the add-stamina, card, ability, game item and quit buttons
        WireTaps("OnAddPhysicalButtonClick", "OnCardButtonClick", "OnSelectAbilityButtonClick", "OnSelectGameItemButtonClick", "OnQuitButtonClick");
    }

    /// <summary>
    /// 初期化。 InitAsync か AddScene による始動、どちらかで一度だけ呼び出される。
    /// InitAsync を使った初期化後は呼び出されない。
    /// </summary>
    public override void Init()
    {
        base.Init();
        // The controller is set up before this scene subscribes, so the subscription, which Format
        // removes, lasts for the scene's lifetime.
        fishingController.Setup();
        fishingController.onRecoveryPhysical += OpenRecoveryDialog;
    }

    /// <summary>
    /// 非同期初期化。 InitAsync か AddScene による始動、どちらかで一度だけ呼び出される。
    /// InitAsync による始動でのみ呼ばれる。
    /// </summary>
    /// <param name="onComplete">完了イベント</param>
    public override void InitAsync(System.Action onComplete)
    {
        // state.eventId.Value is read inside each step, so a state without an event id throws
        // there instead of reporting a load error.
        var state = FishingLogic.GetState();
        var task = new Task<object>();

        var abErrorId = ErrorData.ErrorId.ClientCantLoadAssetBundle;

        // Each step ends through callbacks.onFinish with success or the asset-bundle error, which
        // task.LastMetadata reports to OnFinish.
        task.Add((callbacks, lastResult) =>
        {
            var eventData = MasterDataManager.GetEventAssetBundleBook(state.eventId.Value, EventAssetBundleBookData.AssetBundleType.RankImprovement);
            var assetInfo = AssetInfo.GetRankImprovementAssetInfo(eventData);
            this.GetContext().BeginLoad<UIAtlas>(assetInfo.AssetBundleName, assetInfo.AssetName)
                .ContinueWith((op) =>
                {
                    // op.Result tests the loaded UIAtlas through Unity's object-to-bool
                    // conversion, so a null or destroyed atlas takes the error branch.
                    if (op.Result)
                    {
                        // The serialized atlas becomes a proxy for the loaded one, so sprites that
                        // reference it draw from the event's atlas.
                        _rankImprovementAtlas.replacement = op.Result;
                        callbacks.onFinish(Metadata.CreateSuccess());
                    }
                    else
                    {
                        callbacks.onFinish(Metadata.CreateError(abErrorId));
                    }
                })
                ;
        });

        task.Add((callbacks, lastResult) =>
        {
            var eventData = MasterDataManager.GetEventAssetBundleBook(state.eventId.Value, EventAssetBundleBookData.AssetBundleType.FishingBoss);
            var assetInfo = AssetInfo.GetFishingBossAssetInfo(eventData);
            this.GetContext().BeginLoad<UIAtlas>(assetInfo.AssetBundleName, assetInfo.AssetName)
                .ContinueWith((op) =>
                {
                    if (op.Result)
                    {
                        _fishingBossAtlas.replacement = op.Result;
                        callbacks.onFinish(Metadata.CreateSuccess());
                    }
                    else
                    {
                        callbacks.onFinish(Metadata.CreateError(abErrorId));
                    }
                })
                ;
        });

        task.Add((callbacks, lastResult) =>
        {
            var eventData = MasterDataManager.GetEventAssetBundleBook(state.eventId.Value, EventAssetBundleBookData.AssetBundleType.FishingBackground);
            var assetInfo = AssetInfo.GetFishingBackgroundAssetInfo(eventData);
            this.GetContext().BeginLoad<UIAtlas>(assetInfo.AssetBundleName, assetInfo.AssetName)
                .ContinueWith((op) =>
                {
                    if (op.Result)
                    {
                        _fishingBackgroundAtlas.replacement = op.Result;
                        callbacks.onFinish(Metadata.CreateSuccess());
                    }
                    else
                    {
                        callbacks.onFinish(Metadata.CreateError(abErrorId));
                    }
                })
                ;
        });

        //読み込みが終わったときの処理を決定する
        task.OnFinish(() =>
        {
            // base.InitAsync runs on both outcomes so onComplete is always reached; on failure,
            // loading is then cancelled and the error shown.
            if (task.LastMetadata.isSuccess)
            {
                base.InitAsync(onComplete);
            }
            else
            {
                base.InitAsync(onComplete);

                //アセットのロードに失敗した時はロード処理を取り消し、エラーをダイアログ表示する
                var sceneManager = Singleton<SceneManager>.Instance;
                sceneManager.CancelLoading();

                var systemMsgMgr = Singleton<SystemMessageManager>.Instance;
                systemMsgMgr.HandleError(task.LastMetadata);
            }
        });

        task.Start();
    }

    /// <summary>
    /// 表示し始める。フェードアウト終了後に呼び出される。
    /// </summary>
    public override void StartScene()
    {
        base.StartScene();
        StartCoroutine(CoStartScene());
    }

    private IEnumerator CoStartScene()
    {
        var shield = Singleton<ShieldManager>.Instance;
        // Input is blocked for the 0.5 seconds after the controller starts, before the explanation
        // board can appear.
        shield.DisplayClearShield();

        fishingController.StartScene();

        yield return new WaitForSeconds(0.5f);

        shield.HideClearShield();

        var state = FishingLogic.GetState();
        //最初からボスの場合は、ボスに関する読み込みが終わってから、釣りの処理を始める
        if (state.DoEnterBossTime())
        {
            // In boss time the rest of startup waits for the controller's boss initialization
            // event, and Format unsubscribes this handler.
            fishingController.onCompleteInitBoss += StartSceneInternal;
        }
        else
        {
            StartSceneInternal();
        }
    }

    /// <summary>
    /// ボスの読み込み後にスタートできるように分離
    /// </summary>
    private void StartSceneInternal()
    {
        StartCoroutine(CoStartSceneInternal());
    }

    private IEnumerator CoStartSceneInternal()
    {
        // Each wait loops until a callback clears this flag, so a callback that never fires leaves
        // the coroutine waiting.
        var isWaiting = true;
        var state = FishingLogic.GetState();
        var explanation = state.DoEnterBossTime() ? TutorialManager.Explanation.FishingBoss : TutorialManager.Explanation.FishingNormal;
        FishingLogic.PlayExplanationBoard(explanation, () =>
        {
            isWaiting = false;
        });

        yield return new WaitWhile(() => { return isWaiting; });

        isWaiting = true;
        fishingController.OpenSelectAbilityItemWindow(() =>
        {
            isWaiting = false;
        });

        //アニメーションの完了まで待つ
        isWaiting = true;
        yield return new WaitWhile(() => { return isWaiting; });

        fishingController.OpenSelectGameItemWindow();
    }

    /// <summary>
    /// ＋の押した時
    /// </summary>
    private void OnAddPhysicalButtonClick()
    {
        // Ignored while the boss is still initializing, like the other buttons that open windows
        // or change scenes.
        if (fishingController.isWaitingForBossInit)
            return;

        OpenRecoveryDialog();
    }

    /// <summary>
    /// 体力回復のダイアログを開く処理
    /// </summary>
    private void OpenRecoveryDialog()
    {
        // OnEnterGame and OnLeaveGame fill four of the six callback slots, and both only log a
        // warning.
        RecoveryPhysicalLogic.OpenRecoveryDialog(
            OnRecoveryPhysicalSuccess,
            OnRecoveryPhysicalFailure,
            OnEnterGame,
            OnLeaveGame,
            OnLeaveGame,
            OnEnterGame);
    }

    private void OnRecoveryPhysicalSuccess()
    {
        fishingController.footer.UpdatePhysical();
    }

    private void OnRecoveryPhysicalFailure(Metadata meta)
    {
        var systemMsgMgr = Singleton<SystemMessageManager>.Instance;
        systemMsgMgr.HandleError(meta);
    }

    /// <summary>
    /// ゲーム終了する時
    /// </summary>
    private void OnLeaveGame()
    {
        Debug.LogWarning("OnLeaveGame");
    }

    /// <summary>
    /// ゲーム進行する時
    /// </summary>
    private void OnEnterGame()
    {
        Debug.LogWarning("OnEnterGame");
    }

    /// <summary>
    /// カードボタンを押した時
    /// </summary>
    private void OnCardButtonClick()
    {
        // 由於每次使用BP倍升卡都會重新開始處理，
        // 因此不允許在待機影片的狀態下使用卡片
        if (fishingController.isWaitingForBossInit)
            return;

        // 状態が 待機中 以外の場合は、クリックを無視する
        var state = FishingLogic.GetState();
        // Cards can only be used while no fishing mode is active.
        if (state.fishingMode != FishingState.FishingMode.None)
            return;

        OnLeaveGame();

        UserItemLargeData userCard = null;
        // Only the first CardEventCheer item is considered; with no such item, or an amount of
        // zero, the shop prompt opens instead.
        var userCards = MyUserData.Instance.GetUserItemByType(ItemBase.ItemType.CardEventCheer);
        if (userCards != null && userCards.Count > 0)
        {
            userCard = (UserItemLargeData)userCards[0];
        }

        if (userCard != null && userCard.havingAmount > 0)
        {
            CardConfirmWindow.Open(userCard, OnUserCardButtonSelect, UseCard, OnEnterGame);
        }
        else
        {
            var title = Localization.instance.Get("go_to_shop_to_buy_bp_up_card_title");
            var msg = Localization.instance.Get("go_to_shop_to_buy_bp_up_card_message");
            var noButtonParams = new Button.ButtonParams(Button.CommonButtonSpriteName.No, playSound: SeId.Button);
            var yesButtonParams = new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, GoToCardShop, playSound: SeId.Button);
            // Yes leads to the event shop through GoToCardShop; No only closes the dialog.
            DialogWindow.Open(title, msg, noButtonParams, yesButtonParams);
        }
    }

    private void GoToCardShop()
    {
        Singleton<SceneManager>.Instance.ChangeScene<ShopEventScene>();
    }

    #region 使用卡片

    /// <summary>
    /// 卡片按鈕の選択の受信
    /// </summary>
    /// <param name="userCard">選択されたカードデータ</param>
    private void OnUserCardButtonSelect(UserItemLargeData userCard)
    {
        var fishingService = FishingServiceGenerated.New();
        var fishingState = FishingLogic.GetState();

        string expireAt = null;
        // The current cheer's expiry is sent only when the state holds an event cheer and the flag
        // is false; any other case clears the flag and sends null. For example, a flag of true
        // with a cheer present sends null and leaves the flag false.
        if (fishingState.HasEventCheer() && fishingState.isFirstUseBpCard == false)
        {
            // イベント応援の情報を残している状態であれば、現在使っているカードのexpireAtを渡す
            expireAt = fishingState.teamEventCheer.expiredAt.ToString("yyyy-MM-dd HH:mm:ss");
        }
        else
        {
            // 初回使用ならば expireAt は null のまま
            fishingState.isFirstUseBpCard = false;
        }

        fishingService.ConsumeItem(
            fishingState.eventId.Value,
            userCard.itemId,
            expireAt,
            (cardResult) =>
            {
                // Errors not handled by CheckUseCardError fall through to the general error
                // handler.
                OnConsumeCardSuccess(userCard, cardResult);
            },
            (meta) =>
            {
                if (CheckUseCardError(meta) == false)
                {
                    var systemMsgMgr = Singleton<SystemMessageManager>.Instance;
                    systemMsgMgr.HandleError(meta);
                }
            });
    }

    /// <summary>
    /// 使用卡片時返回錯誤的檢查
    /// </summary>
    /// <param name="meta">錯誤內容</param>
    /// <returns>如果有錯誤回傳true，否則回傳false。</returns>
    private bool CheckUseCardError(Metadata meta)
    {
        // Returns false for a missing error object and for every error id except EventOutOfDate,
        // which leaves those to the caller's HandleError.
        if (meta.error == null)
        {
            return false;
        }

        ClickedButtonDelegate onClickedButton = null;

        switch (meta.error.errorId)
        {
            case ErrorData.ErrorId.EventOutOfDate:
                onClickedButton = () =>
                {
                    // The confirm window's button state is reset before the fishing state is
                    // cleared and the scene changes to my page.
                    var cardUseSceneOrNull = Singleton<SceneManager>.Instance.GetActiveScene<CardConfirmWindow>();
                    if (cardUseSceneOrNull != null) cardUseSceneOrNull.ResetSelectedButtonState();

                    FishingLogic.Clear();
                    Singleton<SceneManager>.Instance.ChangeScene<MyPageScene>();
                };
                break;

            default:
                return false;
        }

        Singleton<SystemMessageManager>.Instance.OpenDialog(
            Localization.instance.Get("error_title"),
            meta.message,
            SystemMessageManager.DialogButtonType.Ok,
            () =>
            {
                if (onClickedButton != null)
                {
                    onClickedButton();
                }
            }
        );

        return true;
    }

    /// <summary>
    /// カードを使用するのを成功した時
    /// </summary>
    /// <param name="userCard"></param>
    private void OnConsumeCardSuccess(UserItemLargeData userCard, object cardResult)
    {
        // Any other item type is logged and dropped here, after the server has already accepted
        // the consume request.
        if (userCard.item.type != ItemBase.ItemType.CardEventCheer)
        {
            Debug.LogError(string.Format("由於釣魚小遊戲只能對應BP倍升卡「{0}」無法使用", userCard.item.name));
            return;
        }

        // A cheer from another user stops the card from running and leads to the confirmation
        // dialog instead.
        if (IsUsedOtherTeamEventCheer(userCard, cardResult))
        {
            ShowBpcardConfirmDialog(userCard, cardResult);
            return;
        }

        var shield = Singleton<ShieldManager>.Instance;
        shield.DisplayClearShield();

        // _usingCard must be set before UseCard runs, because UseCard calls _usingCard.Use without
        // a null check.
        var cardUse = CardBase.New<CardEventCheerFishing>(userCard.itemId);
        cardUse.Setup(fishingController, cardResult);
        _usingCard = cardUse;

        // 卡片選択UIが表示されていれば、選択UIごと閉じる
        var cardUseSceneOrNull = Singleton<SceneManager>.Instance.GetActiveScene<CardConfirmWindow>();
        // UseCard is called here only when no confirm window is active; otherwise the window is
        // closed, and UseCard is among the callbacks passed to it in OnCardButtonClick.
        if (cardUseSceneOrNull != null)
        {
            cardUseSceneOrNull.SetActiveCardObject(false);
            cardUseSceneOrNull.Close();
        }
        else {
            UseCard();
        }

        var state = FishingLogic.GetState();
        // Set to true after a successful use, so the next OnUserCardButtonSelect sends a null
        // expireAt and clears the flag again.
        state.isFirstUseBpCard = true;
    }

    /// <summary>
    /// カードを使用する
    /// </summary>
    private void UseCard()
    {
        // The shield shown in OnConsumeCardSuccess stays up until the card's Use callback hides
        // it, and that callback also releases _usingCard.
        _usingCard.Use(() =>
        {
            var shield = Singleton<ShieldManager>.Instance;
            shield.HideClearShield();
            _usingCard = null;

            fishingController.footer.UpdateBPCardAmount();
            OnEnterGame();
        });
    }

    /// <summary>
    /// ※チーム応援が決定しているかどうかの判定処理は、FishingService.ConsumeItem のサーバリクエストの成功レスポンスから、
    /// d カテゴリ内に teamEventCheer の情報がなければ、チーム釣りでない場合、 またはイベント応援がない状態と想定しています。
    /// </summary>
    /// <param name="userCard"></param>
    /// <param name="cardResult"></param>
    /// <returns></returns>
    private bool IsUsedOtherTeamEventCheer(UserItemLargeData userCard, object cardResult)
    {
        // cardResult is turned back into JSON text through ToString; the result is true only when
        // a teamEventCheer is present and its userId differs from this user's id.
        var result = JsonConvert.DeserializeObject<CardTeamEventCheerResultData>(cardResult.ToString());

        var isUsedOtherTeamEventCheer = false;
        if (result.teamEventCheer != null)
        {
            if (userCard.item.type == ItemBase.ItemType.CardEventCheer
                && result.teamEventCheer.userId != MyUserData.Instance.id)
            {
                isUsedOtherTeamEventCheer = true;
            }
        }

        return isUsedOtherTeamEventCheer;
    }

    private void ShowBpcardConfirmDialog(UserItemLargeData userCard, object cardResult)
    {
        // Deserializes the same response again, then stores the other user's cheer before any
        // confirmation is shown.
        var eventCheerResult = JsonConvert.DeserializeObject<CardTeamEventCheerResultData>(cardResult.ToString());

        UpdateTeamEventCheer(eventCheerResult.teamEventCheer);

        var cardUseSceneOrNull = Singleton<SceneManager>.Instance.GetActiveScene<CardConfirmWindow>();
        // With no confirm window active, the cheer is stored but no confirmation dialog ever
        // opens.
        if (cardUseSceneOrNull != null)
        {
            cardUseSceneOrNull.onConfirm = () =>
            {
                OpenConfirmUseBpCardWindow(userCard, eventCheerResult);
            };
            cardUseSceneOrNull.SetActiveCardObject(false);
            cardUseSceneOrNull.Close();
        }
    }

    private void UpdateTeamEventCheer(TeamEventCheerDetailData teamEventCheer)
    {
        var fishingState = FishingLogic.GetState();
        fishingState.AddOrUpdateTeamEventCheerDetail(teamEventCheer);
        // The updated cheer is saved to the resume data and also copied into the user data, and
        // the footer then shows it.
        fishingState.SaveResumeData();

        MyUserData.Instance.AddOrUpdateTeamEventCheer(teamEventCheer);
        fishingController.footer.ShowEventCheer(true);
    }

    private void OpenConfirmUseBpCardWindow(UserItemLargeData userCard, CardTeamEventCheerResultData cheerResult)
    {
        var cheerData = cheerResult.teamEventCheer;

        var title = Localization.instance.Get("card_Confirm_window_title_use");
        var msg = Localization.instance.Get("practice_bp_dialog_message");
        // The dialog format receives the cheering player's name and the ratio as its two
        // arguments.
        msg = string.Format(msg, cheerData.player.name, cheerData.ratio);

        var cancelSeId = SeId.Cancel;
        var sureSeId = SeId.OK;
        var noButtonParams = new Button.ButtonParams(
            Button.CommonButtonSpriteName.No,
            () =>
            {
                //isFirstUseBpCardを使ってる状態でキャンセルされた時のため
                var fishingState = FishingLogic.GetState();
                // Setting the flag back to true makes the next card use send a null expireAt.
                fishingState.isFirstUseBpCard = true;

                OnEnterGame();
            },
            playSound: cancelSeId);
        var yesButtonParams = new Button.ButtonParams(
            Button.CommonButtonSpriteName.Yes,
            () =>
            {
                // Yes sends the request again; the first pass left the flag false, so the cheer's
                // expireAt is sent if the state now reports an event cheer.
                OnUserCardButtonSelect(userCard);
            },
            playSound: sureSeId);
        DialogWindow.Open(title, msg, noButtonParams, yesButtonParams);
    }

    #endregion

    #region 能力ボタンを押した時

    /// <summary>
    /// 能力ボタンを押した時
    /// </summary>
    private void OnSelectAbilityButtonClick()
    {
        if (fishingController.isWaitingForBossInit == false)
        {
            fishingController.OpenSelectAbilityItemWindow();
        }
    }

    #endregion

    #region ゲームアイテムボタンを押した時

    /// <summary>
    /// ゲームアイテムボタンを押した時
    /// </summary>
    private void OnSelectGameItemButtonClick()
    {
        if (fishingController.isWaitingForBossInit == false)
        {
            fishingController.OpenSelectGameItemWindow();
        }
    }

    #endregion

    #region 終了する

    /// <summary>
    /// 閉じるのを押した時
    /// </summary>
    private void OnQuitButtonClick()
    {
        // FishingLogic.Clear discards the fishing state before the scene change, so returning
        // later starts from a fresh state.
        if (fishingController.isWaitingForBossInit)
            return;

        // 釣りの状態を削除する
        FishingLogic.Clear();

        // いきなりMyPageに飛ぶのではなく、練習ステージセレクトを表示
        var fishingHomeDisplayArea = AreaLargeData.AreaType.Special;

        var param = new PracticeListScene.SceneParam();
        param.areaType = fishingHomeDisplayArea;
        param.isResetList = true;

        var singletonSceneManager = Singleton<SceneManager>.Instance;
        singletonSceneManager.ChangeScene<PracticeSelectScene>(param);
    }

    /// <summary>
    /// AndroidのBackボタンを押した時
    /// </summary>
    public override void OnAndroidBackButton()
    {
        // The back button is ignored while the UI is changing or while any fishing mode is active;
        // otherwise it acts like the quit button.
        if (fishingController.uiMode == FishingController.UIMode.Changing)
            return;

        var state = FishingLogic.GetState();
        if (state.fishingMode != FishingState.FishingMode.None)
            return;

        OnQuitButtonClick();
    }

    #endregion

    public override void Format()
    {
        // Both handlers are removed here; removing one that was never added, such as
        // onCompleteInitBoss outside boss time, has no effect.
        fishingController.onRecoveryPhysical -= OpenRecoveryDialog;
        fishingController.onCompleteInitBoss -= StartSceneInternal;
        base.Format();
    }
}
