/*
 * Runs the corps battle scene around a CorpsController, with the game state shared through
 * CorpsLogic.GetState(). InitWithParam sets up the logic for the event id. InitAsync checks the
 * ids, then a coroutine enters the stage unless resumed, loads the background atlas, fills the
 * object pools and waits on frame rate before reporting ready. StartScene then shows the
 * explanation and the ability choice before calling StartShow. Button handlers act only while
 * corpsStageState is None and pause by moving it to Animating, which the dialog close callbacks
 * turn back to None to resume play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using Obtero.Common;
using Obtero.Assets;
using static Obtero.Const;

/// <summary>
/// 軍団バトル[シーン]
/// </summary>
public class CorpsScene : SceneRoot
{
  /// <summary>
  /// Callback type for the end of the ability window; at most one is held in
  /// _onSelectAbilityWindowClosed.
  /// </summary>
  public delegate void CompleteDelegate();

  [SerializeField]
  private PlayerAvatarAnimation _playerAvatarAnimationPrefab;
  [SerializeField]
  private NpcAvatarAnimation _npcAvatarAnimationPrefab;
  [SerializeField]
  private CorpsEnemyAvatar _corpsEnemyAvatarPrefab;
  [SerializeField]
  private CorpsAllyAvatar _corpsAllyAvatarPrefab;
  [SerializeField]
  private CorpsBossAvatar _corpsBossAvatarPrefab;
  [SerializeField]
  private GoodsDropAnimation _goodsDropAnimationPrefab;

  [SerializeField]
  private CorpsController _corpsController;

  [SerializeField]
  private UIAtlas _stageBackgroundAtlas;

  // 使用中のカード
  private CardBase _usingCard;

  // 選択アビリティウィンドウのクローズ後の処理
  private CompleteDelegate _onSelectAbilityWindowClosed;

  public override void Awake()
  {
    base.Awake();
    // as the scene file wired
    WireTaps("OnCardButtonClick", "OnAddPhysicalButtonClick", "OnSelectAbilityButtonClick", "OnAddChanceBallButtonClick", "OnHelpButtonClick", "OnGetItemsButtonClick", "OnQuitButtonClick");
  }

  public override void Init()
  {
    base.Init();

    // Lets the controller open the recovery dialog itself; Format removes this handler, so Init
    // and Format must stay paired or the handler would be added twice.
    _corpsController.onRecoveryPhysical += OpenRecoveryDialog;
  }

  public override void InitWithParam(object sceneParam)
  {
    // The scene parameter must be a boxed int event id; any other type throws on this cast.
    var eventId = (int)sceneParam;

    CorpsLogic.Setup(eventId, MyUserData.Instance.mainPlayer);

    base.InitWithParam(sceneParam);
  }

  public override void InitAsync(System.Action onComplete)
  {
    var state = CorpsLogic.GetState();

    if (state.player != null)
    {
      // Copies the id from the player object when one is set, so a state holding only a player
      // still passes the check below.
      state.playerId = state.player.id;
    }

    // Without both ids the stage cannot be entered: base.InitAsync is still called so loading
    // ends, and a client error then goes to the global handler.
    if (!state.eventId.HasValue || !state.playerId.HasValue)
    {
      Debug.LogError("!state.eventId.HasValue || !state.playerId.HasValue");

      base.InitAsync(onComplete);

      var meta = Metadata.CreateError(ErrorData.ErrorId.ClientError);
      SystemMessageManager.Instance.HandleError(meta);
      return;
    }

    StartCoroutine(CoInitAsync(onComplete));
  }

  private IEnumerator CoInitAsync(System.Action onComplete)
  {
    var state = CorpsLogic.GetState();

    // 初期化処理
    var isWaiting = false;
    var isError = false;
    // A resumed state skips the entry call. Otherwise the loop below polls isWaiting each frame
    // until a callback clears it. The error callback also ends loading and reports the error, so
    // the coroutine just stops.
    if (!state.resumed)
    {
      isWaiting = true;

      CorpsLogic.Enter(
        () =>
        {
          isWaiting = false;
        },
        (meta) =>
        {
          isError = true;

          // 「読込中...」を消します。
          SceneManager.Instance.CancelLoading(null);

          base.InitAsync(onComplete);

          CheckError(meta);

          isWaiting = false;
        });
    }

    while (isWaiting)
    {
      yield return 0;
    }
    if (isError)
    {
      yield break;
    }

    // 背景の読み込み
    isWaiting = true;

    // The loaded atlas is set as the replacement of the scene's placeholder atlas, so sprites
    // referring to the placeholder draw from this stage's background.
    var assetInfo = AssetInfo.FromMinigameStageBackground(state.stageBackgroundId);

    this.GetContext().BeginLoad<UIAtlas>(assetInfo.AssetBundleName, assetInfo.AssetName).ContinueWith(op =>
    {
      if (op.Result != null)
      {
        _stageBackgroundAtlas.replacement = op.Result;

        // ローディング完了
        isWaiting = false;
      }
      else
      {
        // A null result counts as a failed bundle load; both flags are set so the loop below exits
        // and the coroutine stops after the error is reported.
        isError = true;
        isWaiting = false;
        var meta = Metadata.CreateError(ErrorData.ErrorId.ClientCantLoadAssetBundle);

        // 「読込中...」を消します。
        SceneManager.Instance.CancelLoading(null);

        base.InitAsync(onComplete);

        CheckError(meta);
      }
    });

    while (isWaiting)
    {
      yield return 0;
    }
    if (isError)
    {
      yield break;
    }

    // Pools that already exist are reused as they are. This includes the player and NPC pools,
    // which Format does not remove.
    CheckPoolingObject();

    _corpsController.Setup();

    isWaiting = true;

    // The fixed 0.3 second wait runs while WaitForFPS is pending, so the loop below only adds time
    // if the frame-rate wait takes longer than that.
    WaitForFPS(20, 5, 2, () =>
    {
      isWaiting = false;
    });

    yield return new WaitForSeconds(0.3f);

    while (isWaiting)
    {
      yield return 0;
    }

    // ローディング完了
    base.InitAsync(onComplete);
  }

  /// <summary>
  /// 必要なPoolingObjectを確認する
  /// </summary>
  private void CheckPoolingObject()
  {
    if (!PoolingManager.Instance.IsPooling<PlayerAvatarAnimation>())
    {
      // Pre-made counts per type: 5 player, 7 NPC, 7 drops, and 1 each of boss, ally and enemy; the
      // ally and enemy pools grow, as a stage shows several. A pool that already exists is kept.
      PoolingManager.Instance.AddPoolingObject<PlayerAvatarAnimation>(_playerAvatarAnimationPrefab, 5);
    }

    if (!PoolingManager.Instance.IsPooling<NpcAvatarAnimation>())
    {
      PoolingManager.Instance.AddPoolingObject<NpcAvatarAnimation>(_npcAvatarAnimationPrefab, 7);
    }

    if (!PoolingManager.Instance.IsPooling<CorpsBossAvatar>())
    {
      PoolingManager.Instance.AddPoolingObject<CorpsBossAvatar>(_corpsBossAvatarPrefab, 1);
    }

    if (!PoolingManager.Instance.IsPooling<CorpsAllyAvatar>())
    {
      PoolingManager.Instance.AddPoolingObject<CorpsAllyAvatar>(_corpsAllyAvatarPrefab, 1, PoolingManager.ShortageBehaviour.Add);
    }

    if (!PoolingManager.Instance.IsPooling<GoodsDropAnimation>())
    {
      PoolingManager.Instance.AddPoolingObject<GoodsDropAnimation>(_goodsDropAnimationPrefab, 7);
    }

    if (!PoolingManager.Instance.IsPooling<CorpsEnemyAvatar>())
    {
      PoolingManager.Instance.AddPoolingObject<CorpsEnemyAvatar>(_corpsEnemyAvatarPrefab, 1, PoolingManager.ShortageBehaviour.Add);
    }
  }

  public override void StartScene()
  {
    base.StartScene();

    StartCoroutine(CoStartScene());
  }

  private IEnumerator CoStartScene()
  {
    ShieldManager.Instance.DisplayClearShield(null);

    // 遠景のカメラがオフになっているので、オンにする。
    _corpsController.avatarCamera.enabled = true;
    yield return new WaitForSeconds(0.2f);

    ShieldManager.Instance.HideClearShield(null);

    var state = CorpsLogic.GetState();

    var isWaiting = false;

    isWaiting = true;
    // Each step waits on its callback: first the explanation board, then the ability window only
    // when no ability is chosen yet, then a frame-rate wait and one more frame before the
    // controller starts the show.
    OpenExplanationBoard(() =>
    {
      isWaiting = false;
    });
    while (isWaiting)
    {
      yield return 0;
    }

    if (!state.abilityType.HasValue)
    {
      isWaiting = true;
      OpenSelectAbilityWindow(() =>
      {
        isWaiting = false;
      });
    }
    while (isWaiting)
    {
      yield return 0;
    }

    isWaiting = true;

    WaitForFPS(20, 5, 2, () =>
    {
      isWaiting = false;
    });
    while (isWaiting)
    {
      yield return 0;
    }

    yield return 0;

    _corpsController.StartShow();
  }

  private void CheckError(Metadata meta)
  {
    // A false result from CorpsLogic.CheckError means it did not deal with the error itself, so
    // the global handler shows it.
    if (!CorpsLogic.CheckError(meta))
    {
      SystemMessageManager.Instance.HandleError(meta);
    }
  }

  #region イベント

  // ヒーローエナジー追加ボタン押下
  private void OnAddPhysicalButtonClick()
  {
    var state = CorpsLogic.GetState();
    // Like the other button handlers, taps are ignored unless play is running (None), so a second
    // tap while a dialog is open does nothing.
    if (state.corpsStageState != CorpsState.CorpsStageState.None)
    {
      return;
    }

    OnPauseGame();

    OpenRecoveryDialog();
  }

  private void OpenRecoveryDialog()
  {
    // Besides the success and failure callbacks, the dialog logic gets this scene's pause and
    // resume handlers. Extra pause calls do nothing, because OnPauseGame acts only from None.
    RecoveryPhysicalLogic.OpenRecoveryDialog(
      OnRecoveryPhysicalSuccess,
      OnRecoveryPhysicalFailure,
      OnResumeGame,
      OnPauseGame,
      OnPauseGame,
      OnResumeGame);
  }

  private void OnRecoveryPhysicalSuccess()
  {
    _corpsController.uiController.UpdatePhysical();
  }

  private void OnRecoveryPhysicalFailure(Metadata meta)
  {
    // Only errors marked DialogAlert or ApplicationDecide get a local close dialog that resumes
    // play; any other error goes to the global handler and the game stays paused.
    if ((meta.error != null) &&
        ((meta.error.actionType == ErrorData.ActionType.DialogAlert) ||
          (meta.error.actionType == ErrorData.ActionType.ApplicationDecide)))
    {
      var okButtonParams = new Button.ButtonParams("btn_txt_close");
      var title = Localization.instance.Get("error_title");
      DialogWindow.Open(title, meta.message, okButtonParams, null, () =>
      {
        OnResumeGame();
      });
    }
    else
    {
      SystemMessageManager.Instance.HandleError(meta);
    }
  }

  private void OnPauseGame()
  {
    var state = CorpsLogic.GetState();

    // Pausing only moves None to Animating, so repeat calls, or calls during another animation,
    // leave the state untouched.
    if (state.corpsStageState == CorpsState.CorpsStageState.None)
    {
      state.corpsStageState = CorpsState.CorpsStageState.Animating;
      _corpsController.Pause();
    }
  }

  private void OnStopGame()
  {
    var state = CorpsLogic.GetState();

    // Unlike pausing, stopping sets Animating whatever the current state; it is used just before
    // leaving the scene.
    state.corpsStageState = CorpsState.CorpsStageState.Animating;
    _corpsController.StopGame();
  }

  private void OnResumeGame()
  {
    var state = CorpsLogic.GetState();

    // Resume acts only from Animating, the state that both OnPauseGame and OnStopGame leave
    // behind.
    if (state.corpsStageState == CorpsState.CorpsStageState.Animating)
    {
      state.corpsStageState = CorpsState.CorpsStageState.None;
      _corpsController.Resume();
    }
  }

  /// <summary>
  /// カードボタン押下
  /// </summary>
  private void OnCardButtonClick()
  {
    var state = CorpsLogic.GetState();

    if (state.corpsStageState != CorpsState.CorpsStageState.None)
    {
      return;
    }

    OnPauseGame();

    OpenCardWindow();
  }

  /// <summary>
  /// BPアップカードウィンドウを開く
  /// </summary>
  private void OpenCardWindow()
  {
    UserItemLargeData cheerCard = null;
    // Only the first cheer-card item is checked. If there is none or its amount is zero, the shop
    // prompt opens instead: No resumes play, and Yes leaves the scene while still paused.
    var list = MyUserData.Instance.GetUserItemByType(ItemBase.ItemType.CardEventCheer);
    if (list != null && list.Count > 0)
    {
      cheerCard = (UserItemLargeData)list[0];
    }

    if ((cheerCard != null) && (cheerCard.havingAmount > 0))
    {
      CardConfirmWindow.Open(cheerCard, OnUserCardButtonSelect, UseCard, OnResumeGame);
    }
    else
    {
      var title = Localization.instance.Get("go_to_shop_to_buy_bp_up_card_title");
      var message = Localization.instance.Get("go_to_shop_to_buy_bp_up_card_message");
      var noButtonParams = new Button.ButtonParams(Button.CommonButtonSpriteName.No, OnCardCancel);
      var yesButtonParams = new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, GoToCardShop);
      DialogWindow.Open(title, message, noButtonParams, yesButtonParams, null, true);
    }
  }

  private void GoToCardShop()
  {
    SceneManager.Instance.ChangeScene<ShopEventScene>(null);
  }

  private void OnCardCancel()
  {
    OnResumeGame();
  }

  /// <summary>
  /// カードボタン選択
  /// </summary>
  private void OnUserCardButtonSelect(UserItemLargeData userCard)
  {
    var state = CorpsLogic.GetState();

    // eventId.Value relies on the id check in InitAsync; on failure CheckError reports the error
    // and the game stays paused.
    CorpsServiceGenerated.New().ConsumeItem(state.eventId.Value, userCard.itemId, (cardResult) => { OnConsumeCardSuccess(userCard, cardResult); }, CheckError);
  }

  /// <summary>
  /// カードを消費し終えた
  /// </summary>
  private void OnConsumeCardSuccess(UserItemLargeData userCard, object cardResult)
  {
    // The clear shield shown here is hidden only in UseCard's completion callback, so it covers
    // the whole card effect.
    ShieldManager.Instance.DisplayClearShield(null);

    // カード取得に成功したら、「使用中のカード」を消しておく。
    _usingCard = null;

    if (userCard.item == null)
    {
      Debug.LogError("userCard.item is null");
      return;
    }

    // The card is set up with the server result and kept in _usingCard for UseCard, which was
    // handed to the confirm window when it opened. If that window is not active, UseCard is called
    // here directly.
    var cardEvent = CardBase.New<CardEventCheerCorps>(userCard.itemId);
    cardEvent.Setup(_corpsController, cardResult);
    _usingCard = cardEvent;

    // カードウィンドウを消す。
    var cardConfirmWindow = SceneManager.Instance.GetActiveScene<CardConfirmWindow>();
    if (cardConfirmWindow != null)
    {
      cardConfirmWindow.SetActiveCardObject(false);
      cardConfirmWindow.Close();
    }
    else
    {
      Debug.LogError("CardConfirmWindow無表示");
      // デバッグのためにここで再使用する。
      UseCard();
    }
  }

  private void UseCard()
  {
    // Without a prepared card there is nothing to play, so play resumes at once.
    if (_usingCard == null)
    {
      Debug.LogError("_usingCard is null");
      OnResumeGame();
      return;
    }

    // All clean-up waits for the card's completion callback, and play resumes only after the BP
    // card count is refreshed.
    _usingCard.Use(() =>
    {
      ShieldManager.Instance.HideClearShield(null);

      _usingCard = null;

      _corpsController.uiController.UpdateBPCardAmount();

      OnResumeGame();
    });
  }

  // アビリティ選択ボタン押下
  private void OnSelectAbilityButtonClick()
  {
    var state = CorpsLogic.GetState();
    if (state.corpsStageState != CorpsState.CorpsStageState.None)
    {
      return;
    }

    OpenSelectAbilityWindow();
  }

  private void OpenSelectAbilityWindow(CompleteDelegate onComplete = null)
  {
    // Only one close callback is held; opening again before the window closes replaces the earlier
    // one.
    _onSelectAbilityWindowClosed = onComplete;

    OnPauseGame();

    var state = CorpsLogic.GetState();

    AbilitySelectWindow.Open(state.abilityType, state.player, OnSelectAbilityType);
  }

  // アビリティタイプを選択
  private void OnSelectAbilityType(AbilityType? selectedAbilityType)
  {
    var state = CorpsLogic.GetState();

    // A null selection means the window closed without a choice, so the current ability is kept.
    if (selectedAbilityType.HasValue)
    {
      state.abilityType = selectedAbilityType.Value;
      _corpsController.uiController.UpdateAbilitySelectButtonIcon();
    }

    // 選択アビリティウィンドウのクローズ後の処理
    if (_onSelectAbilityWindowClosed != null)
    {
      // The stored callback runs once and is cleared, so a later manual open does not rerun the
      // start-up continuation.
      _onSelectAbilityWindowClosed();
      _onSelectAbilityWindowClosed = null;
    }

    OnResumeGame();
  }

  // ガチャチケット追加ボタン押下
  private void OnAddChanceBallButtonClick()
  {
    // ゲーム停止
    var state = CorpsLogic.GetState();
    if (state.corpsStageState != CorpsState.CorpsStageState.None)
    {
      return;
    }

    // Stops rather than pauses, since the shop replaces this scene.
    OnStopGame();
    SceneManager.Instance.ChangeScene<ShopEventScene>(null);
  }

  //　ヘルプボタン押下
  private void OnHelpButtonClick()
  {
    var state = CorpsLogic.GetState();
    if (state.corpsStageState != CorpsState.CorpsStageState.None)
    {
      return;
    }

    OnPauseGame();
    CorpsHelpWindow.Open(true, () =>
    {
      OnResumeGame();
    });
  }

  private void OnGetItemsButtonClick()
  {
    var state = CorpsLogic.GetState();
    if (state.corpsStageState != CorpsState.CorpsStageState.None)
    {
      return;
    }

    OnPauseGame();
    CorpsDropItemListDialogWindow.Open(() =>
    {
      OnResumeGame();
    });
  }

  // 軍団戦イベントランキングへ移動
  private void OpenTeamRanking()
  {
    var state = CorpsLogic.GetState();

    // Stops play, then moves to the ranking scene with this event's id as its parameter.
    OnStopGame();
    SceneManager.Instance.ChangeScene<EventKnockDownTeamRankingScene>(state.eventId.Value);
  }

  // 個人ランキングへ移動
  private void OpenUserRanking()
  {
    var state = CorpsLogic.GetState();

    OnStopGame();
    SceneManager.Instance.ChangeScene<EventRankingScene>(state.eventId.Value);
  }

  private void OpenExplanationBoard(ExplanationBoardScene.CompleteDelegate onComplete)
  {
    var state = CorpsLogic.GetState();
    var eventId = state.eventId.Value;
    var explanation = TutorialManager.Explanation.Corps;
    // The explanation opens by itself only the first time for each event. It is marked read right
    // after opening rather than on close, so leaving mid-window does not show it again.
    var hasReadExplanation = TutorialManager.Instance.HasReadExplanation(eventId, explanation);
    if (!hasReadExplanation)
    {
      CorpsHelpWindow.Open(false, () =>
      {
        if (onComplete != null)
        {
          onComplete();
        }
      });

      TutorialManager.Instance.ReadExplanation(eventId, explanation);
    }
    else if (onComplete != null)
    {
      onComplete();
    }

  }

  // 退却ボタン押下
  private void OnQuitButtonClick()
  {
    var state = CorpsLogic.GetState();
    if (state.corpsStageState != CorpsState.CorpsStageState.None)
    {
      return;
    }

    // Quitting stops the controller directly, without changing corpsStageState, before CorpsLogic
    // leaves the scene.
    _corpsController.StopGame();
    CorpsLogic.BackScene();
  }

  public override void OnAndroidBackButton()
  {
    // The Android back key follows the quit button, including its check that play is running.
    OnQuitButtonClick();
  }

  #endregion

  public override void Format()
  {
    base.Format();

    _onSelectAbilityWindowClosed = null;

    _corpsController.onRecoveryPhysical -= OpenRecoveryDialog;

    // The player and NPC avatar pools are not removed here, so they remain for later scenes and
    // CheckPoolingObject reuses them.
    if (PoolingManager.Instance.IsPooling<GoodsDropAnimation>())
    {
      PoolingManager.Instance.RemovePoolingObject<GoodsDropAnimation>();
    }

    if (PoolingManager.Instance.IsPooling<CorpsEnemyAvatar>())
    {
      PoolingManager.Instance.RemovePoolingObject<CorpsEnemyAvatar>();
    }

    if (PoolingManager.Instance.IsPooling<CorpsBossAvatar>())
    {
      PoolingManager.Instance.RemovePoolingObject<CorpsBossAvatar>();
    }

    if (PoolingManager.Instance.IsPooling<CorpsAllyAvatar>())
    {
      PoolingManager.Instance.RemovePoolingObject<CorpsAllyAvatar>();
    }
  }
}
