/*
 * Drives the UI side of the cycling event stage and routes button input to the game controller and
 * the UI controller. InitAsync checks the event and player ids, then CoInitAsync enters the event
 * on the server (unless resuming), waits on a frame-rate check, binds to the controller of
 * CyclingMainScene and finishes base initialization only when the controller has finished its
 * setup. StartScene shows the explanation board and, if needed, ability selection, then either
 * resumes a game already in the Start status or shows the waiting screen. Start and restart only
 * act in the None game state and check stamina and amulet stock first; stopping a game sets
 * Animating, which makes those handlers return without acting.
 */
using UnityEngine;
using System.Collections;
using Beltelio;
using Beltelio.Util;
using System;
using System.Collections.Generic;
using Beltelio.Scene;
using DG.Tweening;
using Obtero.Models.State;
using UnityEngine.UI;
using Obtero.Models.Data;
using Obtero.Common;
using Obtero.Service;
using Obtero.Service;
using Newtonsoft.Json;

public class CyclingUIScene : EventStageSceneBase {
	/// <summary>
	/// Card animation played by CoUseCard after a love card is consumed.
	/// </summary>
	[UnityEngine.SerializeField] CyclingLPupCard _lovePointUpCard;

	private CyclingState _state;
	private CyclingController _controller;

	public CyclingUIController uIController;

    protected override EventStageUIController uiController {
        get { return uIController; }
    }

	public override void InitAsync(Action onComplete) {
        var state = CyclingLogic.GetState();
        // The player id is copied from the player object when one exists, before the id check
        // below.
        if(state.player != null) {
            state.playerId = state.player.id;
        }
		// Without both ids, base initialization completes at once and a ClientError is reported;
		// the coroutine is not started.
		if (!state.eventId.HasValue || !state.playerId.HasValue) {
            UnityEngine.Debug.LogError("!state.eventId.HasValue || !state.playerId.HasValue");
            base.InitAsync(onComplete);
			var metadata = Obtero.Models.Data.Metadata.CreateError(ErrorData.ErrorId.ClientError);
			SystemMessageManager.Instance.HandleError(metadata);
		}
		else {
			StartCoroutine(CoInitAsync(onComplete));
		}
	}

	private IEnumerator CoInitAsync(Action onComplete) {
        var state = CyclingLogic.GetState();
		CheckPoolingObject();

		var isWaiting = false;
		var isError = false;

        //再開ではないなら
        if (!state.resumed) {
            // A resumed session skips the server Enter call, so the wait loop below passes at
            // once.
            isWaiting = true;
            CyclingLogic.Enter(
                () => {
                    isWaiting = false;
                },
                (meta) => {
                    // On failure, loading is cancelled and base initialization still completes, so
                    // the scene is not left waiting; CheckError returning false routes the error
                    // to the common handler.
                    isError = true;
                    SceneManager.Instance.CancelLoading(null);
                   
                    base.InitAsync(onComplete);

                    isWaiting = false;
                    // 最終手段で空のエラーメッセージが返ってくるので、その時は共通エラー画面に遷移する
                    if (!CyclingLogic.CheckError(meta.error)) {
                        SystemMessageManager.Instance.HandleError(meta);
                    }
                }
                );
        }
        while (isWaiting){
            yield return new WaitForEndOfFrame();
        }
        // After an error the coroutine stops before touching the controller or the UI.
        if (isError) {
            yield break;
        }

		if (!LoadingManager.Instance.IsDisplayingLoadings()) {
            LoadingManager.Instance.DisplayShortTransitionLoading();
        }


        yield return new WaitForSeconds(0.3f);
        // _state is captured only here, after Enter has finished.
        _state = CyclingLogic.GetState();
        
    	isWaiting = true;

        // The callback clears isWaiting; the loop below yields a frame at a time until then.
        WaitForFPS(20, 5, 2, () => {
            isWaiting = false;
        });

        while (isWaiting) {
            yield return 0;
        }


		// The controller belongs to CyclingMainScene, which must already be loaded; Setup must
		// come before _controller.Setup, as _controller is null until then.
		var scene = SceneManager.Instance.GetScene<CyclingMainScene>();
		Setup(scene.controller);

		_controller.Setup();
		uIController.Setup();

		// Base initialization, which completes the load, waits until the controller reports that
		// its setup has finished.
		while (_controller.isPlaySetting) {
			yield return 0;
		}

		base.InitAsync(onComplete);
	}

	private void CheckPoolingObject() {
	}

	public override void StartScene() {
		base.StartScene();
		StartCoroutine(CoStartScene());
	}

	private IEnumerator CoStartScene() {
		bool isWaiting = true;

		// A clear shield is shown for 0.1 seconds and then hidden.
		ShieldManager.Instance.DisplayClearShield();
		yield return new WaitForSeconds(0.1f);

		ShieldManager.Instance.HideClearShield();
		if (LoadingManager.Instance.IsDisplayingShortTransition()) {
			LoadingManager.Instance.HideShortTransitionLoading();
		}

		CyclingState state = CyclingLogic.GetState();

        // Every window opened here is wrapped in PauseWaiting and ResumeWaiting on the UI
        // controller.
        uIController.PauseWaiting();
        OpenExplanationBoard(() => {
            uIController.ResumeWaiting();
            isWaiting = false;
        });
		while (isWaiting) {
			yield return 0;
		}
        Debug.Log("AbilityType has value:" + state.abilityType.HasValue);
		// Ability selection opens only when no ability is set; otherwise isWaiting stays false and
		// the loop below passes at once.
		if (!state.abilityType.HasValue) {
			isWaiting = true;
            uIController.PauseWaiting();
            OpenSelectAbilityWindow(() => {
                uIController.ResumeWaiting();
				isWaiting = false;
			});
		}
		while (isWaiting) {
			yield return 0;
		}
		
		isWaiting = true;
		WaitForFPS(20, 5, 5, () => {
			isWaiting = false;
		});
		
		while (isWaiting) {
			yield return 0;
		}

        Debug.Log("Start Show");
        Debug.Log("cycling State: " + _state.userCycling.gameStatus);
        // A game whose status is still Start goes straight back into play; any other status shows
        // the waiting screen.
        if(_state.userCycling.gameStatus == UserCyclingData.GameStatus.Start) {
            Debug.Log("restart game");
            _controller.StartGame();
            uIController.StartGame();
        } else {
            uIController.StartShow ();
        }
	}

    public void Setup(CyclingController controller) {
        _controller = controller;
        controller.SetUIController(uIController);
    }

    /// <summary>
    /// With enter true the event is entered again on the server and the avatar is set up in the
    /// callback; with false the controller just returns to standing.
    /// </summary>
    public void ReturnTop(bool enter) {
        if(enter){
            CyclingLogic.Enter(() =>{
                _controller.WaitStayAndSetUpAvatar();
                uIController.BackToEventTop();
            }, CyclingLogic.HandleError);
        } else {
            _controller.WaitStand();
            uIController.BackToEventTop();            
        }
    }

    #region ボタン

    public override void Awake() {
        base.Awake();
        // as the scene file wired: each button, named after its handler
        WireTaps("OnStartButtonClick", "OnJumpButtonClick", "OnQuitButtonClick", "OnHelpButtonClick", "OnSelectAbilityButtonClick", "OnRestartButtonClick", "OnReturnTopButton", "OnPauseBtnClick");
    }

    /// <summary>
    /// Stops the game first, which sets Animating and calls QuitGame on the controller, then leaves
    /// the scene.
    /// </summary>
    private void OnQuitButtonClick() {
        OnStopGame();
        CyclingLogic.BackScene();
    }

    private void OnReturnTopButton() {
        ReturnTop(false);
    }

	/// <summary>
	/// The back button only acts in the None (idle) state, and only from the Result or Waiting screens.
	/// </summary>
	public override void OnAndroidBackButton() {
		if (_state.gameState != EventStageState.GameState.None)
			return;

		if (uIController.uiType == CyclingUIController.UIType.Result) {
            OnReturnTopButton();
		}
		else if(uIController.uiType == CyclingUIController.UIType.Waiting) {
			OnQuitButtonClick();
        }
	}

    private void OnJumpButtonClick() {
        _controller.Jump();
    }

    private void OnHelpButtonClick() {
        uIController.PauseWaiting();
        OpenExplanationBoard(() => {
            uIController.ResumeWaiting();
        }, true);
    }

    private void OnSelectAbilityButtonClick() {
        uIController.PauseWaiting();
        OpenSelectAbilityWindow(() => {
            uIController.ResumeWaiting();
        });
    }

    /// <summary>
    /// Runs only in the None state; low stamina opens the recovery dialog. If the waiting screen's
    /// amulet option is on but no amulets are left, the dialog's Continue calls
    /// SwitchAmuletForWaiting and then starts.
    /// </summary>
    private void OnStartButtonClick() {
        Debug.Log("OnStartButtonClick");
        if (_state.gameState != CyclingState.GameState.None)
            return;

        SoundManager.Instance.PlaySE(SeId.OK);
        if(MyUserData.Instance.physical < _state.needPhysical) {
            OpenRecoveryDialog();
            return;
        }

        var amuletState = uIController.IsAmuetEnabledForWaiting();
        var amuletNum = _state.GetChanceAmuletAmount();
        if(amuletState && amuletNum == 0) {
            OpenAmuletNotEnoughWindow(()=>{
                uIController.SwitchAmuletForWaiting();                
                PrepareGame();
            });
            return;
        }

        PrepareGame();
    }

    /// <summary>
    /// Controller and UI start only after the server accepts the start request.
    /// </summary>
    void PrepareGame() {
        CyclingLogic.PrepareStart(() => {
            _controller.StartGame();
            uIController.StartGame();
        }, CyclingLogic.HandleError);
    }

    /// <summary>
    /// The controller is paused before the menu opens; the menu's give-up leaves the scene, its
    /// other action resumes the controller.
    /// </summary>
    void OnPauseBtnClick() {
        _controller.Pause();

        PracticeMenu.Open(OnGiveUp, () => {
            _controller.Resume();
        }, false);
    }

	public void OnFinishGame() {
	}

	/// <summary>
	/// Same checks as the start button, but uses the result screen's amulet option and the restart
	/// path.
	/// </summary>
	public void OnRestartButtonClick() {
        if (_state.gameState != CyclingState.GameState.None)
			return;

		SoundManager.Instance.PlaySE(SeId.OK);

        if(MyUserData.Instance.physical < _state.needPhysical) {
            OpenRecoveryDialog();
            return;
        }

        var amuletState = uIController.IsAmuletEnabledForResult();
        var amuletNum = _state.GetChanceAmuletAmount();
        if(amuletState && amuletNum == 0) {
            OpenAmuletNotEnoughWindow(()=>{
                uIController.SwitchAmuletForResult();
                PrepareGameOnRestart();
            });
            return;
        }
		
        PrepareGameOnRestart();
	}

    private void PrepareGameOnRestart() {
        CyclingLogic.PrepareStart(() => {
            // Before the new run, the current ranking and point data are copied into the state's
            // init fields.
            _state.SavePreviousGameState();

            _controller.StartGame();
            uIController.RestartGame();

            // Animating is set after the restart, so start and restart input are ignored until the
            // state returns to None.
            _state.gameState = EventStageState.GameState.Animating;
        }, CyclingLogic.HandleError);
    }

	private void OnGiveUp() {
		CyclingLogic.BackScene();
	}

	/// <summary>
	/// On backgrounding, the game pauses only if the pause button is enabled, neither shield is
	/// showing and a controller is bound.
	/// </summary>
	private void OnApplicationPause(bool pause) {
		if (pause) {
			var canPause = false;
            canPause = uIController.IsPauseButtonEnable() &&
				!ShieldManager.Instance.isDisplayingClearShield &&
				!ShieldManager.Instance.isDisplayingWindowShield &&
				_controller != null;
			if (canPause) {
				OnPauseBtnClick();
			}
		}
	}
    #endregion

    protected override EventStageState GetState() {
		return CyclingLogic.GetState();
    }

    protected override void OnPauseGame() {

    }

    /// <summary>
    /// Setting Animating makes the start, restart and back-button handlers return without acting.
    /// </summary>
    protected override void OnStopGame() {
        var state = GetState();
        state.gameState = EventStageState.GameState.Animating;
        _controller.QuitGame();        
    }

    protected override void OnResumeGame() {

    }

    protected override List<UserItemBase> GetEventCards() {
        return MyUserData.Instance.GetUserItemByType(ItemBase.ItemType.LoveCard);
    }

    protected override string GetNoCardErrorMessage() {
       return Localization.instance.Get("go_to_shop_to_buy_lp_up_card_message");
    }
    
    protected override void OnUserCardButtonSelect(Obtero.Models.Data.UserItemLargeData userCard) {
        var state = CyclingLogic.GetState();

        // The consumed card's result is handled in OnConsumeLoveCardSuccess; failures go to the
        // shared error handler.
        CyclingService.New().ConsumeItem(
            (int)state.eventId,
            userCard.itemId, 
            (cardResult) => {
                OnConsumeLoveCardSuccess(userCard, cardResult);
            }, 
            CyclingLogic.HandleError);
    }

    private void OnConsumeLoveCardSuccess(Obtero.Models.Data.UserItemLargeData userCard, object cardResult) {
        ShieldManager.Instance.DisplayClearShield();
        if(userCard.item == null) {
            Debug.LogError("userCard.item is null");
            return;
        }

        // The server result is parsed from its string form, and the returned cheer entry is added
        // to or updated in the state.
        var result = JsonConvert.DeserializeObject<CardUserEventCheerResultData>(cardResult.ToString());
        _state.AddOrUpdateUserEventCheer(result.userEventCheer);

        var avatarData = new CutieAvatarAnimationData(_state.cutieId);
        _lovePointUpCard.Setup(avatarData);

        // When the confirm window is open it is closed; if not, the card animation starts here
        // directly.
        var window = SceneManager.Instance.GetActiveScene<CardConfirmWindow>();
        if(window != null) {
            window.SetActiveCardObject(false);
            window.Close ();
            
        } else {
            Debug.LogError("CardConfirmWindow無表示");
            UseCard ();
        }
    }

    protected override void UseCard() {
        StartCoroutine(CoUseCard());
    }

    private IEnumerator CoUseCard() {
        uIController.ShowShield();
        _lovePointUpCard.gameObject.SetActive(true);

        // The ratio is cast to int for display, so 1.5 shows as 1.
        var ratio = _state.GetLoveCardRatio();
        yield return _lovePointUpCard.Show((int)ratio);

        uIController.UpdateLPCardAmount();
        uIController.UpdateLoveCardTimer();

        ShieldManager.Instance.HideClearShield();
        uIController.HideShield();
    }

    /// <summary>
    /// The board opens when it has not been read or when forced, and is marked read as soon as it
    /// opens; otherwise onComplete runs at once.
    /// </summary>
    private void OpenExplanationBoard(ExplanationBoardScene.CompleteDelegate onComplete, bool forceShow = false) {
        var state = CyclingLogic.GetState();
        var eventId = (int)state.eventId;

        var explanation = TutorialManager.Explanation.Cycling;
        var hasRead = TutorialManager.Instance.HasReadExplanation(eventId, explanation);

        if (!hasRead || forceShow) {
            CyclingHelpWindow.Open(false, () => {
                if (onComplete != null) {
                    onComplete();
                }
            });
            TutorialManager.Instance.ReadExplanation(eventId, explanation);
        }
        else {
            if (onComplete != null) {
                onComplete();
            }
        }
    }

    public void OpenAmuletNotEnoughWindow(System.Action onContinueCallback) {
        var title = Localization.instance.Get("amulet_not_enough_title");
        var message = Localization.instance.Get("amulet_not_enough_message");
        var buttons = new { 
            canceled = new Button.ButtonParams(Button.CommonButtonSpriteName.Back),
            ok = new Button.ButtonParams(Button.CommonButtonSpriteName.Continue, 
                () => {
                    if(onContinueCallback != null) {
                        onContinueCallback();
                    }
                }
            )
        };
	    
        // The Back button only closes the dialog; Continue runs the callback.
        DialogWindow.Open(
                title: title, 
                body: message, 
                buttonParams2: buttons.ok, 
                buttonParams1: buttons.canceled);
    }
}
