/*
 * Shared base for event stage scenes that handles the stamina recovery, event cheer card, ability
 * selection and chance amulet buttons. Subclasses supply the state, the UI controller and the
 * pause, stop and resume hooks. Each button handler acts only while the state's gameState is None
 * and pauses or stops the game before opening a window or leaving. OnConsumeCardSuccess builds a
 * CardEventCheerStage held in _usingCard, and UseCard plays it and resumes the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Newtonsoft.Json;

public abstract class EventStageSceneBase : SceneRoot
{
    public delegate void CompleteDelegate();

    protected abstract void OnPauseGame();
    protected abstract void OnStopGame();
    protected abstract void OnResumeGame();

    protected abstract EventStageState GetState();

    protected abstract EventStageUIController uiController { get;}

    protected abstract void OnUserCardButtonSelect(UserItemLargeData userCard);

    /// <summary>
    /// Card built by OnConsumeCardSuccess and consumed by UseCard; null between uses.
    /// </summary>
    CardBase _usingCard = null;
    /// <summary>
    /// Callback for the next close of the ability window. It is cleared after it fires and on
    /// Format.
    /// </summary>
    CompleteDelegate _onSelectAbilityWindowClosed = null;

    #region Initialize

    public override void Awake()
    {
        base.Awake();
        // as the scene file wired: the stamina gauge's add button
        WireTaps("OnAddPhysicalButtonClick");
    }

    /// <summary>
    /// Forwards to the pooling manager so subclasses can preload count instances of a prefab.
    /// </summary>
    protected void CheckAndAddPoolingObject<T>(T prefab, int count) where T : BaseScript
    {
        Singleton<PoolingManager>.Instance.CheckAndAddPoolingObject<T>(prefab, count);
    }

    public override void Format()
    {
        base.Format();
        _onSelectAbilityWindowClosed = null;
    }

    #endregion

    #region Recovery physical

    /// <summary>
    /// 回復ボタン押下
    /// </summary>
    protected void OnAddPhysicalButtonClick()
    {
        EventStageState state = GetState();
        if (state.gameState != EventStageState.GameState.None)
        {
            return;
        }
        // Pauses before the dialog opens. The pause and resume hooks are handed to the recovery
        // logic, which decides when to call them.
        this.OnPauseGame();
        this.OpenRecoveryDialog();
    }

    protected void OpenRecoveryDialog()
    {
        RecoveryPhysicalLogic.OpenRecoveryDialog(OnRecoveryPhysicalSuccess, OnRecoveryPhysicalFailure, this.OnResumeGame, this.OnPauseGame, this.OnPauseGame, this.OnResumeGame);
    }

    void OnRecoveryPhysicalSuccess()
    {
        this.uiController.UpdatePhysical();
    }

    /// <summary>
    /// Errors meant to be shown as an alert get a close-only dialog that resumes the game when
    /// closed. Any other failure, including one with no error data, goes to the system message
    /// manager, and this method does not resume the game for it.
    /// </summary>
    void OnRecoveryPhysicalFailure(Obtero.Models.Data.Metadata meta)
    {
        if (meta.error != null &&
            (meta.error.actionType == ErrorData.ActionType.DialogAlert || meta.error.actionType == ErrorData.ActionType.ApplicationDecide))
        {
            var btnParams = new global::Button.ButtonParams(
                "btn_txt_close", null, SeId.Button);
            DialogWindow.Open(Localization.instance.Get("error_title"), meta.message, btnParams, null, () =>
            {
                this.OnResumeGame();
            });
        }
        else
        {
            Singleton<SystemMessageManager>.Instance.HandleError(meta);
        }
    }

    #endregion

    #region Cards

    protected virtual void OnCardButtonClick()
    {
        EventStageState state = GetState();
        if (state.gameState != EventStageState.GameState.None)
        {
            return;
        }
        this.OnPauseGame();
        this.OpenCardWindow();
    }

    protected virtual List<UserItemBase> GetEventCards()
    {
        return MyUserData.Instance.GetUserItemByType(ItemBase.ItemType.CardEventCheer, false);
    }

    protected virtual string GetNoCardErrorMessage()
    {
        return Localization.instance.Get("go_to_shop_to_buy_bp_up_card_message");
    }

    private void OpenCardWindow()
    {
        // Only the first card in the list is offered. An empty or null list, or a card with no
        // amount left, leads to the shop prompt instead.
        UserItemLargeData userCard = null;
        List<UserItemBase> cheerCards = GetEventCards();
        if (cheerCards != null && cheerCards.Count > 0)
        {
            userCard = (UserItemLargeData)cheerCards[0];
        }

        if (userCard != null && userCard.havingAmount > 0)
        {
            CardConfirmWindow.Open(userCard, this.OnUserCardButtonSelect, UseCard, this.OnResumeGame);
        }
        else
        {
            string title = Localization.instance.Get("go_to_shop_to_buy_bp_up_card_title");
            string message = GetNoCardErrorMessage();
            // No resumes the game; Yes switches to the event shop.
            var linkParams = new global::Button.ButtonParams(global::Button.CommonButtonSpriteName.No, this.OnCardCancel, SeId.Button);
            var okParams = new global::Button.ButtonParams(global::Button.CommonButtonSpriteName.Yes, this.GoToCardShop, SeId.Button);
            DialogWindow.Open(title, message, linkParams, okParams);
        }
    }

    void GoToCardShop()
    {
        Singleton<SceneManager>.Instance.ChangeScene<ShopEventScene>();
    }

    void OnCardCancel()
    {
        this.OnResumeGame();
    }

    /// <summary>
    /// Called after a card is consumed. It raises the clear shield, builds the stage card from the
    /// result and stores it in _usingCard. If the confirm window is still open it is closed; when
    /// there is no window, UseCard runs directly.
    /// </summary>
    protected virtual void OnConsumeCardSuccess(UserItemLargeData userCard, object cardResult)
    {
        Singleton<ShieldManager>.Instance.DisplayClearShield();

        _usingCard = null;

        if (userCard.item == null)
        {
            Debug.LogError("userCard.item is null");
            return;
        }

        var card = CardBase.New<CardEventCheerStage>(userCard.itemId);
        card.Setup(this.uiController, cardResult);
        _usingCard = card;

        CardConfirmWindow w = Singleton<SceneManager>.Instance.GetActiveScene<CardConfirmWindow>();
        if (w != null)
        {
            w.SetActiveCardObject(false);
            w.Close();
        }
        else
        {
            UseCard();
        }
    }

    /// <summary>
    /// With no card held it logs and resumes, so the game is not left paused. Otherwise the card
    /// plays, and when it finishes the shield is hidden, the card is dropped, the BP card count is
    /// refreshed and the game resumes.
    /// </summary>
    protected virtual void UseCard()
    {
        if (_usingCard == null)
        {
            Debug.LogError("_usingCard is null");
            this.OnResumeGame();
            return;
        }

        _usingCard.Use(() =>
        {
            Singleton<ShieldManager>.Instance.HideClearShield();
            _usingCard = null;

            this.uiController.UpdateBPCardAmount();
            this.OnResumeGame();
        });
    }

    /// <summary>
    /// True only when the result carries a cheer, the card is an event cheer card, and that cheer
    /// belongs to a user other than the current one.
    /// </summary>
    protected virtual bool IsUsedOtherTeamEventCheer(UserItemLargeData userCard, object cardResult)
    {
        CardTeamEventCheerResultData resultData = Newtonsoft.Json.JsonConvert.DeserializeObject<CardTeamEventCheerResultData>(cardResult.ToString());

        bool result = false;

        if (resultData.teamEventCheer != null && userCard.item.type == ItemBase.ItemType.CardEventCheer && resultData.teamEventCheer.userId != MyUserData.Instance.id)
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Applies the returned cheer first, then shows the use confirmation. An open card window gets
    /// the dialog as its onConfirm callback and is then closed; otherwise the dialog opens at once.
    /// </summary>
    protected virtual void ShowBpcardConfirmDialog(UserItemLargeData userCard, object cardResult)
    {
        CardTeamEventCheerResultData eventCheerResult = Newtonsoft.Json.JsonConvert.DeserializeObject<CardTeamEventCheerResultData>(cardResult.ToString());
        this.UpdateTeamEventCheer(eventCheerResult.teamEventCheer);

        CardConfirmWindow cardWindow = Singleton<SceneManager>.Instance.GetActiveScene<CardConfirmWindow>();
        if (cardWindow != null)
        {
            cardWindow.onConfirm = () =>
            {
                OpenConfirmUseBpCardWindow(userCard, eventCheerResult);
            };
            cardWindow.SetActiveCardObject(false);
            cardWindow.Close();
        }
        else
        {
            this.OpenConfirmUseBpCardWindow(userCard, eventCheerResult);
        }
    }

    /// <summary>
    /// Stores the cheer in the state, saves the resume data, mirrors the cheer into the user data,
    /// and then lets the UI controller show or refresh the cheer viewer.
    /// </summary>
    protected virtual void UpdateTeamEventCheer(TeamEventCheerDetailData teamEventCheer)
    {
        var state = this.GetState();
        state.AddOrUpdateTeamEventCheerDetail(teamEventCheer);
        state.SaveResumeData();
        MyUserData.Instance.AddOrUpdateTeamEventCheer(teamEventCheer);

        this.uiController.ExcuteTeamEventCheer();
    }

    protected virtual void OpenConfirmUseBpCardWindow(UserItemLargeData userCard, CardTeamEventCheerResultData cheerResult)
    {
        var teamEventCheer = cheerResult.teamEventCheer;
        string title = Localization.instance.Get("card_Confirm_window_title_use");
        string message = Localization.instance.Get("practice_bp_dialog_message");
        // The localized message gets the cheering player's name as argument 0 and the cheer ratio
        // as argument 1.
        message = string.Format(message, teamEventCheer.player.name, teamEventCheer.ratio);

        // No sets isFirstUseBpCard and resumes. Yes hands the card to the subclass's select
        // handler and leaves the game paused for it.
        Button.ButtonParams linkParams = new Button.ButtonParams(global::Button.CommonButtonSpriteName.No, () =>
        {
            this.GetState().isFirstUseBpCard = true;
            this.OnResumeGame();
        }, SeId.Cancel);
        Button.ButtonParams okParams = new Button.ButtonParams(global::Button.CommonButtonSpriteName.Yes, () =>
        {
            this.OnUserCardButtonSelect(userCard);
        }, SeId.OK);

        DialogWindow.Open(title, message, linkParams, okParams);
    }

    #endregion

    #region おまじない

    void OnSelectAbilityButtonClick()
    {
        var state = GetState();
        if (state.gameState != EventStageState.GameState.None)
        {
            return;
        }
        this.OpenSelectAbilityWindow(null);
    }

    /// <summary>
    /// A later call replaces a pending onComplete before it fires.
    /// </summary>
    protected void OpenSelectAbilityWindow(CompleteDelegate onComplete = null)
    {
        this._onSelectAbilityWindowClosed = onComplete;

        this.OnPauseGame();

        var state = GetState();
        AbilitySelectWindow.Open(state.abilityType, state.player, this.OnSelectAbilityType);
    }

    /// <summary>
    /// Lets a coroutine wait for the ability window: it yields once per frame until
    /// OnSelectAbilityType has run the close callback.
    /// </summary>
    protected IEnumerator CoOpenSelectAbilityWindow(CompleteDelegate onComplete = null)
    {
        bool isClosed = false;

        this.OpenSelectAbilityWindow(() =>
        {
            isClosed = true;
            if (onComplete != null)
            {
                onComplete();
            }
        });

        while (!isClosed)
        {
            yield return null;
        }
    }

    /// <summary>
    /// A null selection leaves the ability unchanged. The stored close callback runs once and is
    /// cleared before the game resumes.
    /// </summary>
    void OnSelectAbilityType(AbilityType? selectedAbilityType)
    {
        var state = GetState();
        if (selectedAbilityType.HasValue)
        {
            state.abilityType = selectedAbilityType.Value;

            this.uiController.UpdateAbilitySelectButtonIcon();
        }
        if (_onSelectAbilityWindowClosed != null)
        {
            _onSelectAbilityWindowClosed();
            _onSelectAbilityWindowClosed = null;
        }
        this.OnResumeGame();

    }

    #endregion

    #region チャレンジアミュレット

    protected virtual void OnAddChanceBallButtonClick()
    {
        EventStageState state = GetState();

        if (state.gameState != EventStageState.GameState.None)
        {
            return;
        }

        // Stops rather than pauses, because the scene is replaced by the event shop.
        this.OnStopGame();
        Singleton<SceneManager>.Instance.ChangeScene<ShopEventScene>();
    }

    #endregion

}
