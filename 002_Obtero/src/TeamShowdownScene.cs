/*
 * Runs the team showdown event screen. InitWithParam builds shared state from the event id and the
 * main player. InitAsync checks that state, then runs a task chain: an optional entry call and two
 * atlas loads, followed by pooling, music and controller setup. After loading, CoStartScene shows
 * the ranking window and the ability window in turn before starting the controller. Button
 * handlers act only while showdownState is None; OnLeaveGame and OnEnterGame move it between None
 * and Animating and pause or resume teammate batting. Card use goes through a server consume call,
 * a check for another user's cheer, and a stored card instance that UseCard plays.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Beltelio;
using Obtero.Assets;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.State;
using Obtero.Models.Data;
using Obtero.Service;

/// <summary>
/// TeamShowdown用のシーン
/// </summary>
public class TeamShowdownScene : SceneRoot
{
	/// <summary>
	/// 成功時処理
	/// </summary>
	public delegate void CompleteDelegate ();
	/// <summary>
	/// 失敗時処理
	/// </summary>
	public delegate void FailureDelegate (Metadata meta);

	/// <summary>
	/// プレイヤーアバターの動き(小)プレハブ
	/// </summary>
	[SerializeField]
	private PlayerAvatarAnimation _playerAvatarAnimationPrefab;

	/// <summary>
	/// コントローラ
	/// </summary>
	[SerializeField]
	private TeamShowdownController _teamShowdownController;

	/// <summary>
	/// ステージ背景用アトラス
	/// </summary>
	[SerializeField]
	private UIAtlas _stageBackgroundAtlas;

	/// <summary>
	/// 経験値, BP上昇残り時間用アトラス
	/// </summary>
	[SerializeField]
	private UIAtlas _expAndBpUpTimeAtlas;

	/// <summary>
	/// カードを使用する時に一時的に保持するカードインスタンス
	/// </summary>
	private CardBase _usingCard;

	/// <summary>
	/// 非同期初期化終了通知
	/// </summary>
	private Action _onInitAsyncComplete;

	/// <summary>
	/// 能力選択ウィンドウ、乱数表ウィンドウが閉じたときに実行する処理
	/// </summary>
	private CompleteDelegate _onSelectAbilityWindowClosed;

	public override void Awake ()
	{
		base.Awake ();
		// as the scene file wired: the add-stamina, card, ability, chance ball and quit buttons
		WireTaps ("OnAddPhysicalButtonClick", "OnCardButtonClick", "OnSelectAbilityButtonClick", "OnAddChanceBallButtonClick", "OnQuitButtonClick");
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	public override void Init ()
	{
		base.Init ();

		// Format removes this handler with -=, so the subscription made here does not outlive the
		// scene.
		_teamShowdownController.onRecoveryPhysical += OpenRecoveryDialog;
	}

	/// <summary>
	/// 引数付き初期化処理
	/// </summary>
	/// <param name="sceneParam">シーンパラメータ</param>
	public override void InitWithParam (object sceneParam)
	{
		// sceneParam must be a boxed int event id. Unboxing another type throws
		// InvalidCastException, and null throws NullReferenceException.
		int teamEventId = (int)sceneParam;

		// Setup runs before base.InitWithParam, so the state for this event and the main player
		// already exists when the base continues.
		TeamShowdownLogic.Setup (teamEventId, MyUserData.Instance.mainPlayer.id);

		base.InitWithParam (sceneParam);
	}

	/// <summary>
	/// 非同期の初期化処理
	/// </summary>
	/// <param name="onComplete">成功時に呼ばれる処理</param>
	public override void InitAsync (Action onComplete)
	{
		TeamShowdownState state = TeamShowdownLogic.GetState ();
		// When a player object is present, its id replaces playerId. Otherwise any playerId
		// already stored is kept.
		if (state.player != null) {
			state.playerId = state.player.id;
		}
		// With no event id or player id there is nothing to load. The base still gets onComplete,
		// but loading is cancelled and a client error is shown.
		if (!state.eventId.HasValue || !state.playerId.HasValue) {
			base.InitAsync (onComplete);
			SceneManager.Instance.CancelLoading ();

			// 例外処理
			Metadata error = Metadata.CreateError (ErrorData.ErrorId.ClientError);
			SystemMessageManager.Instance.HandleError (error);
			return;
		}

		// Both callbacks hand onComplete to base.InitAsync. The failure path also cancels loading
		// and routes the error through CheckError.
		DoInitAsync (
			() => {
				base.InitAsync (onComplete);
			},
			(Metadata meta) => {
				base.InitAsync (onComplete);
				SceneManager.Instance.CancelLoading ();
				CheckError (meta);
			}
		);
	}

	/// <summary>
	/// 非同期初期化処理本体
	/// </summary>
	/// <param name="onSuccess">成功時処理</param>
	/// <param name="onFailure">失敗時処理</param>
	private void DoInitAsync (CompleteDelegate onSuccess, FailureDelegate onFailure)
	{
		TeamShowdownState state = TeamShowdownLogic.GetState ();

		Task<object> task = new Task<object> ();
		// The entry call is skipped for a resumed state, or when ignoreEnterCheck is set and a
		// userShowdown already exists. Example: resumed false, ignoreEnterCheck true, userShowdown
		// null gives needEnterCheck true.
		bool needEnterCheck = !state.resumed && !(state.ignoreEnterCheck && state.userShowdown != null);
		if (needEnterCheck) {
			task.Add ((Task<object>.Callbacks callbacks, object lastResult) => {
				TeamShowdownLogic.Enter (
					() => {
						callbacks.onFinish (Metadata.CreateSuccess ());
					},
					(Metadata meta) => {
						callbacks.onFinish (meta);
					}
				);
			});
		}
		// The flag is cleared on every load, so setting ignoreEnterCheck affects only the next
		// initialisation.
		state.ignoreEnterCheck = false;

		// イベントではミニクエストと背景が変わることがあるため、背景をイベントから取得する。
		task.Add ((Task<object>.Callbacks callbacks, object lastResult) => {
			// The background id comes from the state rather than a fixed asset, because an event
			// can change the stage background.
			AssetInfo assetInfo = AssetInfo.FromMinigameStageBackground (state.stageBackgroundId);

            this.GetContext ()
                .BeginLoad<UIAtlas>(assetInfo.AssetBundleName, assetInfo.AssetName)
                .ContinueWith(op => {
                    UIAtlas loadedAtlas = op.Result;
                    if (loadedAtlas != null) {
                        // The loaded atlas is set as the replacement of the serialized atlas. A
                        // null result finishes the step with ClientCantLoadAssetBundle instead.
                        _stageBackgroundAtlas.replacement = loadedAtlas;
                        callbacks.onFinish (Metadata.CreateSuccess ());
                    } else {
                        Metadata error = Metadata.CreateError (ErrorData.ErrorId.ClientCantLoadAssetBundle);
                        callbacks.onFinish (error);
                    }
                });
		});

		// イベント経験値 ビッグ経験値UP (Event EXP, Big EXP UP)
		task.Add ((Task<object>.Callbacks callbacks, object lastResult) => {
			// eventId.Value is read without a check because InitAsync returns early when it has no
			// value.
			EventAssetBundleBookData eventAssetBundleBook = MasterDataManager.GetEventAssetBundleBook (state.eventId.Value, EventAssetBundleBookData.AssetBundleType.ExperienceAndBattlePointUp);
			AssetInfo assetInfo = AssetInfo.GetExperienceAndBattlePointUpAssetInfo (eventAssetBundleBook);

            this.GetContext ()
                .BeginLoad<UIAtlas>(assetInfo.AssetBundleName, assetInfo.AssetName)
                .ContinueWith(op => {
                    UIAtlas loadedAtlas = op.Result;
                    if (loadedAtlas != null) {
                        _expAndBpUpTimeAtlas.replacement = loadedAtlas;
                        callbacks.onFinish (Metadata.CreateSuccess ());
                    } else {
                        Metadata error = Metadata.CreateError (ErrorData.ErrorId.ClientCantLoadAssetBundle);
                        callbacks.onFinish (error);
                    }
                });
		});

		task.OnFinish (delegate {
			// On failure, only onFailure runs. Pooling, BGM and controller setup happen only after
			// every step ends in success metadata.
			if (!task.LastMetadata.isSuccess) {
                if (onFailure != null) {
                    onFailure (task.LastMetadata);
                }
                return;
			}

			// The pool of five avatar animations is created only when none exists, so reloading
			// the scene reuses it.
			if (!PoolingManager.Instance.IsPooling<PlayerAvatarAnimation> ()) {
				PoolingManager.Instance.AddPoolingObject (_playerAvatarAnimationPrefab, 5, PoolingManager.ShortageBehaviour.Add, true);
			}

			TeamShowdownLogic.PlayBGM (true);

			_teamShowdownController.Setup ();

			// onSuccess, and with it the base completion, is delayed until WaitForFPS calls back.
			WaitForFPS (20, 5, 2, () => {
				if (onSuccess != null) {
					onSuccess ();
				}
			});
		});
		// All steps are added before Start, so the chain runs in order: entry check, background
		// atlas, then experience/BP atlas.
		task.Start ();
	}

	/// <summary>
	/// シーン開始時に呼ばれる
	/// </summary>
	public override void StartScene ()
	{
		base.StartScene ();

		// ロード画面が消えてからスタート
		StartCoroutine (CoStartScene ());
	}

	/// <summary>
	/// シーン開始時の演出
	/// </summary>
	private IEnumerator CoStartScene ()
	{
		// A clear shield is shown for 0.2 seconds at the start, then hidden before any window
		// opens.
		ShieldManager.Instance.DisplayClearShield ();
		yield return new WaitForSeconds (0.2f);
		ShieldManager.Instance.HideClearShield ();

        TeamShowdownState state = TeamShowdownLogic.GetState ();
        bool isWaiting = false;

        // 順位表
        if (state.isShownRanking == false && state.showdownState != TeamShowdownState.ShowdownState.Gaming) {
            isWaiting = true;
            // The ranking window opens only when it has not been shown yet and the state is not
            // Gaming. The loop below polls every frame until its close callback clears isWaiting.
            TeamShowdownDailyRankingWindow.Open (state.teamDailyRankings, state.phase, state.phaseEndAt, () => {
                isWaiting = false;
            });
        }
        while (isWaiting) {
            yield return 0;
        }
        // This is set even when the window was skipped, so later starts with the same state do not
        // show the ranking.
        state.isShownRanking = true;

        // 能力選択
        if (state.abilityType.HasValue == false) {
            isWaiting = true;
            // When no ability has been chosen, the player must pick one before play starts. The
            // callback is stored in _onSelectAbilityWindowClosed and fired by OnSelectAbilityType.
            OpenSelectAbilityWindow (() => {
                isWaiting = false;
            });
        }
        while (isWaiting) {
            yield return 0;
        }

        isWaiting = true;
		// 動き出す前に少し FPS に余裕もたせる (Have some room for FPS before his movements move)
		WaitForFPS (20, 5, 2, delegate {
            isWaiting = false;
		});
        while (isWaiting) {
            yield return 0;
        }

		// The controller starts only after the ranking window, the ability window and the FPS wait
		// have all finished.
		_teamShowdownController.StartScene ();
	}

	/// <summary>
	/// エラーハンドリング
	/// </summary>
	/// <param name="meta">SystemMessageManagerに渡す入力情報</param>
	private void CheckError (Metadata meta)
	{
		// Errors are first offered to TeamShowdownLogic. Only errors it does not claim reach
		// SystemMessageManager.
		if (TeamShowdownLogic.CheckError (meta)) {
			return;
		}

		SystemMessageManager.Instance.HandleError (meta);
	}

	/// <summary>
	/// 体力追加ボタンが押された場合、画面遷移後に体力追加ウィンドウを開く
	/// </summary>
	private void OnAddPhysicalButtonClick ()
	{
		TeamShowdownState state = TeamShowdownLogic.GetState ();
		// Taps are ignored unless the state is None. OnLeaveGame then sets Animating, so repeated
		// taps do nothing until OnEnterGame runs.
		if (state.showdownState != TeamShowdownState.ShowdownState.None) {
			return;
		}
		OnLeaveGame ();

		OpenRecoveryDialog ();
	}

	/// <summary>
	/// 回復ダイアログを開きます（Opens dialog to recover）
	/// </summary>
	private void OpenRecoveryDialog ()
	{
		// The recovery flow receives the scene's leave and enter handlers besides success and
		// failure. Each handler checks showdownState first, so extra calls to either have no
		// further effect.
		RecoveryPhysicalLogic.OpenRecoveryDialog (
			OnRecoveryPhysicalSuccess,
			OnRecoveryPhysicalFailure,
			OnEnterGame,
			OnLeaveGame,
			OnLeaveGame,
			OnEnterGame
		);
	}

	/// <summary>
	/// 体力回復 
	/// </summary>
	private void OnRecoveryPhysicalSuccess ()
	{
		_teamShowdownController.uiController.UpdatePhysical ();
	}

	/// <summary>
	/// 体力回復失敗
	/// </summary>
	private void OnRecoveryPhysicalFailure (Metadata meta)
	{
		// DialogAlert and ApplicationDecide errors get a local dialog whose close resumes the
		// game. Other errors go to SystemMessageManager, and OnEnterGame is not called here.
		if (meta.error != null && (meta.error.actionType == ErrorData.ActionType.DialogAlert || meta.error.actionType == ErrorData.ActionType.ApplicationDecide)) {
			Button.ButtonParams closeButton = new Button.ButtonParams (
				                                  "btn_txt_close",
				                                  null,
				                                  SeId.Button);

			DialogWindow.Open (
				Localization.instance.Get ("error_title"),
				meta.message,
				closeButton,
				onCloseComplete: () => OnEnterGame ()
			);
		} else {
			SystemMessageManager.Instance.HandleError (meta);
		}
	}

	/// <summary>
	/// ゲーム退場
	/// 体力回復やカードの使用の流れでアイテム関連の確認ウィンドウ(体力回復・カード使用)を表示する時は、バトルの描画を一旦停止させておく
	/// </summary>
	private void OnLeaveGame ()
	{
		TeamShowdownState state = TeamShowdownLogic.GetState ();
		// The transition happens only from None. A Gaming or already Animating state is left as
		// is.
		if (state.showdownState == TeamShowdownState.ShowdownState.None) {
			state.showdownState = TeamShowdownState.ShowdownState.Animating;
			_teamShowdownController.teammateAvatarController.StopBatting ();
		}
	}

	/// <summary>
	/// ゲーム入場
	/// </summary>
	private void OnEnterGame ()
	{
		TeamShowdownState state = TeamShowdownLogic.GetState ();
		// The transition happens only from Animating, so a Gaming state is never reset to None
		// here.
		if (state.showdownState == TeamShowdownState.ShowdownState.Animating) {
			state.showdownState = TeamShowdownState.ShowdownState.None;
			_teamShowdownController.teammateAvatarController.PlayBatting ();
		}
	}

	/// <summary>
	/// ミニゲーム開始遷移画面終了
	/// </summary>
	public void PlayMiniGameComplete ()
	{
		// Forwards the end of the minigame transition to the controller.
		_teamShowdownController.OnMinigameComplete ();
	}

	/// <summary>
	/// カードボタンが押された場合、カード選択ウィンドウを開く
	/// </summary>
	private void OnCardButtonClick ()
	{
		TeamShowdownState state = TeamShowdownLogic.GetState ();
		if (state.showdownState != TeamShowdownState.ShowdownState.None) {
			return;
		}
		OnLeaveGame ();

		OpenCardWindow ();
	}

	/// <summary>
	/// カード選択ウィンドウを開く
	/// </summary>
	private void OpenCardWindow ()
	{
		TeamShowdownState state = TeamShowdownLogic.GetState ();
		// The card window's Back actions reopen it through OpenCardWindow. An owned card leads to
		// the consume-and-use confirm; an unowned card leads to the shop.
		TeamShowdownCardWindow.Open (
			state.eventId.Value,
			onUseCardButtonClick: (UserItemLargeData data) => {
				CardConfirmWindow.Open (data, OnUserCardButtonSelect, UseCard, OpenCardWindow);
			},
			onNoneCardButtonClick: (ItemData data) => {
				CardConfirmWindow.Open (data, GoToCardShop, OpenCardWindow);
			},
			onShop: GoToCardShop,
			onCancel: OnCardCancel
		);
	}

	/// <summary>
	/// ショップへ遷移する
	/// </summary>
	private void GoToCardShop ()
	{
		// Leaving for the shop changes scene without calling OnEnterGame.
		SceneManager.Instance.ChangeScene<ShopEventScene> ();
	}

	/// <summary>
	/// カード選択キャンセル時の処理
	/// </summary>
	private void OnCardCancel ()
	{
		// Cancelling resumes batting paused by OnCardButtonClick.
		OnEnterGame ();
	}

	/// <summary>
	/// カードウィンドウ
	/// </summary>
	/// <param name="userCard">使用するカード情報</param>
	private void OnUserCardButtonSelect (UserItemLargeData userCard)
	{
		TeamShowdownState state = TeamShowdownLogic.GetState ();

		// BP購入したてだと、現在適用中のチームイベント応援が無いのでnullにしないと鯖側でエラーになる
		// (nullにすることで、鯖側は、現在BP適用していなくて効果有効期限無いの新規BP効果をかけることになる)
		string expiredAt = null;
		// An expiry is sent only when a cheer exists and isFirstUseBpCard is false. Otherwise null
		// is sent and the flag is cleared. Example: with the flag true, null goes out and the flag
		// becomes false; the next use with a cheer sends its expiry in "yyyy-MM-dd HH:mm:ss" form.
		if (state.HasEventCheer () && !state.isFirstUseBpCard) {
			expiredAt = state.teamEventCheer.expiredAt.ToString ("yyyy-MM-dd HH:mm:ss");
		} else {
			state.isFirstUseBpCard = false;
		}

		// A failed consume goes straight to HandleError. The game is not re-entered on this path.
		ShowdownServiceGenerated.New ().ConsumeItem (state.eventId.Value, userCard.itemId, expiredAt, 
			(object cardResult) => OnConsumeCardSuccess (userCard, cardResult),
			SystemMessageManager.Instance.HandleError
		);
	}

	/// <summary>
	/// カード使用成功時
	/// </summary>
	/// <param name="userCard">使用したカードのユーザデータ</param>
	/// <param name="cardResult">使用したカードの結果</param>
	private void OnConsumeCardSuccess (UserItemLargeData userCard, object cardResult)
	{
		// If the server applied another user's cheer, the dialog path takes over. No card is
		// stored and isFirstUseBpCard is not set.
		if (IsUsedOtherTeamEventCheer (userCard, cardResult)) {
			ShowBpcardConfirmDialog (userCard, cardResult);
			return;
		}

		// The shield shown here is hidden again in UseCard, either on its null path or in the
		// card's completion.
		ShieldManager.Instance.DisplayClearShield ();

		_usingCard = null;
		if (userCard.item == null) {
			Debug.LogError ("userCard.item is null");
			return;
		}

		// Item types other than these two leave _usingCard null, so UseCard logs and resumes the
		// game.
		switch (userCard.item.type) {
		case ItemBase.ItemType.CardEventCheer:
			_usingCard = CardBase.New<CardEventCheerShowdown> (userCard.itemId);
			(_usingCard as CardEventCheerShowdown).Setup (_teamShowdownController, cardResult);
			break;
		// 経験値倍化
		case ItemBase.ItemType.CardExperienceImprovement:
			_usingCard = CardBase.New<CardExpUpShowdown> (userCard.itemId);
			(_usingCard as CardExpUpShowdown).Setup (_teamShowdownController, cardResult);
			break;
		}

		CardConfirmWindow cardConfirmWindow = SceneManager.Instance.GetActiveScene<CardConfirmWindow> ();
		// When no confirm window is active, UseCard runs directly instead of after the window
		// closes.
		if (cardConfirmWindow != null) {
			cardConfirmWindow.SetActiveCardObject (false);
			cardConfirmWindow.Close ();
		} else {
            Debug.LogError ("CardConfirmWindow無表示");
            UseCard ();
		}

		TeamShowdownState updatedState = TeamShowdownLogic.GetState ();
		// After each successful use that is not a conflict, the flag is set back to true.
		updatedState.isFirstUseBpCard = true;
	}

	/// <summary>
	/// カード演出実行
	/// </summary>
	private void UseCard ()
	{
		// Without a stored card, the game resumes and the shield is hidden, so the screen is not
		// left blocked.
		if (_usingCard == null) {
			Debug.LogError ("_usingCard is null");
			OnEnterGame ();
			ShieldManager.Instance.HideClearShield ();
			return;
		}

		// Clearing the shield, the card and the paused state happens only once the card's effect
		// finishes.
		_usingCard.Use (delegate {
			ShieldManager.Instance.HideClearShield ();
			_usingCard = null;
			OnEnterGame ();
		});
	}

	/// <summary>
	/// 他のチームイベント応援が発動されたかどうかを見る
	/// </summary>
	/// <param name="userCard">どのカードが使われたか(本来のユーザーデータ)</param>
	/// <param name="cardResult">発動したカードが帰ってきたデータ</param>
	/// <returns><c>true</c>, if used other team event cheer was ined, <c>false</c> otherwise.</returns>
	private bool IsUsedOtherTeamEventCheer (UserItemLargeData userCard, object cardResult)
	{
		// The result is turned back into text with ToString and parsed as a cheer result. The
		// answer is true only for a cheer card whose returned cheer belongs to a different user
		// id.
		CardTeamEventCheerResultData eventCheerResult = Newtonsoft.Json.JsonConvert.DeserializeObject<CardTeamEventCheerResultData> (cardResult.ToString ());
		bool isUsedOtherTeamEventCheer = false;
		// チームイベント応援を使って帰ってきていて、かつ、それが、自分のユーザーIDと違う場合、他のチームイベント応援が発動したと分かる
		if (eventCheerResult.teamEventCheer != null && userCard.item.type == ItemBase.ItemType.CardEventCheer && eventCheerResult.teamEventCheer.userId != MyUserData.Instance.id) {
			isUsedOtherTeamEventCheer = true;
		}
		return isUsedOtherTeamEventCheer;
	}

	/// <summary>
	/// ユーザー依存に付与されている発動中チームイベント応援の確認ダイアログを表示する
	/// </summary>
	/// <param name="userCard">発動しようとしたカードのユーザーデータ</param>
	/// <param name="cardResult">他人の使用しているチームイベント応援の結果(使えない旨のメッセージなどが入っている)</param>
	private void ShowBpcardConfirmDialog (UserItemLargeData userCard, object cardResult)
	{
		CardTeamEventCheerResultData eventCheerResult = Newtonsoft.Json.JsonConvert.DeserializeObject<CardTeamEventCheerResultData> (cardResult.ToString ());
		TeamEventCheerDetailData userTeamEventCheer = eventCheerResult.teamEventCheer;

		// The other user's cheer is stored and shown before the player is asked whether to
		// continue.
		UpdateTeamEventCheer (userTeamEventCheer);

		CardConfirmWindow cardConfirmWindow = SceneManager.Instance.GetActiveScene<CardConfirmWindow> ();
		if (cardConfirmWindow != null) {
			// The window's onConfirm is replaced, so closing it leads to the BP confirm dialog
			// instead of its earlier action.
			cardConfirmWindow.onConfirm = delegate {
				OpenConfirmUseBpCardWindow (userCard, eventCheerResult);
			};
			cardConfirmWindow.SetActiveCardObject (false);
			cardConfirmWindow.Close ();
		} else {
			OpenConfirmUseBpCardWindow (userCard, eventCheerResult);
		}
	}

	/// <summary>
	/// 更新したTeamEventCheerDetailDataを引数にして、TeamShowdownState, MyUserDataを更新する
	/// </summary>
	/// <param name="teamEventCheer">更新された後のこのチームイベント応援の情報</param>
	private void UpdateTeamEventCheer (TeamEventCheerDetailData teamEventCheer)
	{
		TeamShowdownState state = TeamShowdownLogic.GetState ();
		state.AddOrUpdateTeamEventCheerDetail (teamEventCheer);
		// Resume data is saved right after the state changes, so a resumed session sees the
		// updated cheer.
		state.SaveResumeData ();
		MyUserData.Instance.AddOrUpdateTeamEventCheer (teamEventCheer);
		// MyUserDataを更新した後に、teamEventCheer見ているので、MyUserDataもUpdateしてからUpdateTeamEventCheerを呼ぶ
		_teamShowdownController.uiController.UpdateTeamEventCheer (true);
	}

	/// <summary>
	/// BPカード確認ウィンドウを開く
	/// </summary>
	/// <param name="userCard">使用するカード</param>
	/// <param name="cheerResult">現在進行しているユーザーのチームイベント応援(bpcardを使っていることになっているが、まだそれは確定していない)</param>
	private void OpenConfirmUseBpCardWindow (UserItemLargeData userCard, CardTeamEventCheerResultData cheerResult)
	{
		TeamEventCheerDetailData userTeamEventCheer = cheerResult.teamEventCheer;
		string title = Localization.instance.Get ("card_Confirm_window_title_use");
		string message = Localization.instance.Get ("practice_bp_dialog_message");
		// The message is filled with the other player's name and the cheer ratio.
		message = string.Format (message, userTeamEventCheer.player.name, userTeamEventCheer.ratio);
		// NO
		Button.ButtonParams cancelButton = new Button.ButtonParams (
			                                   Button.CommonButtonSpriteName.No,
			                                   () => {
				TeamShowdownState state = TeamShowdownLogic.GetState ();
				// Declining sets isFirstUseBpCard to true and resumes batting.
				state.isFirstUseBpCard = true;
				OnEnterGame ();
			},
			                                   SeId.Cancel);
		// YES
		Button.ButtonParams yesButton = new Button.ButtonParams (
			                                Button.CommonButtonSpriteName.Yes,
			                                () => OnUserCardButtonSelect (userCard),
			                                SeId.OK);

		DialogWindow.Open (
			title,
			message,
			cancelButton,
			yesButton,
			null,
			true);
	}

	/// <summary>
	/// 能力選択画面を開く
	/// </summary>
	private void OnSelectAbilityButtonClick ()
	{
		// Unlike the card and stamina buttons, OpenSelectAbilityWindow itself calls OnLeaveGame.
		TeamShowdownState state = TeamShowdownLogic.GetState ();
		if (state.showdownState != TeamShowdownState.ShowdownState.None) {
			return;
		}
		OpenSelectAbilityWindow ();
	}

	/// <summary>
	/// 能力選択ウィンドウを開く
	/// </summary>
	private void OpenSelectAbilityWindow (CompleteDelegate onComplete = null)
	{
		// The callback is kept for one closing only; OnSelectAbilityType clears it after calling
		// it. A button tap passes null.
		_onSelectAbilityWindowClosed = onComplete;

		OnLeaveGame ();
		TeamShowdownState state = TeamShowdownLogic.GetState ();
		AbilitySelectWindow.Open (state.abilityType, state.player, OnSelectAbilityType);
	}

	/// <summary>
	/// ウィンドウで選択選んだ能力をもとにUIのアイコンを調整する
	/// </summary>
	/// <param name="selectedAbilityType">選択した能力、この値がnullの場合は変異しない</param>
	private void OnSelectAbilityType (AbilityType? selectedAbilityType)
	{
		TeamShowdownState state = TeamShowdownLogic.GetState ();

		// A null selection keeps the current ability and icon.
		if (selectedAbilityType.HasValue) {
			state.abilityType = selectedAbilityType.Value;
			_teamShowdownController.uiController.UpdateAbilitySelectButtonIcon ();
		}

		if (_onSelectAbilityWindowClosed != null) {
			_onSelectAbilityWindowClosed ();
			_onSelectAbilityWindowClosed = null;
		}

		// The game resumes on every close, whether or not an ability was chosen.
		OnEnterGame ();
	}

	/// <summary>
	/// バトル中玉追加ボタンが押された場合、カードショップアウィンドウを開く
	/// </summary>
	private void OnAddChanceBallButtonClick ()
	{
		TeamShowdownState state = TeamShowdownLogic.GetState ();
		if (state.showdownState != TeamShowdownState.ShowdownState.None) {
			return;
		}

		// The scene changes directly, so no leave or enter call is needed.
		SceneManager.Instance.ChangeScene<ShopEventScene> ();
	}

	/// <summary>
	/// シーンから出る押下時の処理. 
	/// </summary>
	private void OnQuitButtonClick ()
	{
		TeamShowdownState state = TeamShowdownLogic.GetState ();
		if (state.showdownState != TeamShowdownState.ShowdownState.None) {
			return;
		}

		// The guard means quitting is ignored while a dialog flow or the game itself is active.
		TeamShowdownLogic.BackScene ();
	}

	/// <summary>
	/// アンドロイド用の戻るボタン押下時
	/// </summary>
	public override void OnAndroidBackButton ()
	{
		// The Android back button follows the same guard as the quit button.
		OnQuitButtonClick ();
	}

	/// <summary>
	/// 解放
	/// </summary>
	public override void Format ()
	{
		base.Format ();

		// Dropping the pending callback keeps a closing window from calling into a released scene.
		_onSelectAbilityWindowClosed = null;

		_teamShowdownController.onRecoveryPhysical -= OpenRecoveryDialog;
	}
}
