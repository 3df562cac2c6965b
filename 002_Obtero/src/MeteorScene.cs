/*
 * Runs the meteor event stage on top of state held by MeteorLogic. InitAsync enters the event,
 * runs a pending supply, and initialises and sets up the controller before finishing base
 * initialisation. StartScene then shows the explanation and, if needed, the ability choice, saves
 * resume data and plays the opening show before the scene allows scene changes. The state's
 * gameState acts as the pause flag, None while playing and Animating while stopped. The button
 * handlers check it or CanChangeScene, and collect all drops and save resume data before leaving
 * or opening windows.
 */
using UnityEngine;
using System;
using System.Collections;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using System.Collections.Generic;
using Beltelio;

public class MeteorScene : EventStageSceneBase
{
	/// <summary>
	/// Number of player avatar animations pooled by CheckPoolingObject.
	/// </summary>
	const int _playerAvatarPoolingCount = 1;

	[SerializeField] PlayerAvatarAnimation _playerAvatarAnimationPrefab;

	[SerializeField] MeteorController _meteorController;

	public MeteorController meteorController
	{
		get { return _meteorController; }
	}

	protected override EventStageUIController uiController
	{
		get { return _meteorController.uiController; }
	}

	protected override EventStageState GetState()
	{
		return MeteorLogic.GetState();
	}

	/// <summary>
	/// False until CoStartScene has finished; CanChangeScene refuses while it is false.
	/// </summary>
	bool isStartedScene = false;

	protected override void OnPauseGame()
	{
		// Pauses only from None, whereas OnStopGame forces Animating from any state; OnResumeGame
		// acts only from Animating.
		var state = MeteorLogic.GetState();
		if (state.gameState == EventStageState.GameState.None)
		{
			state.gameState = EventStageState.GameState.Animating;
			_meteorController.Pause();
		}
	}

	protected override void OnStopGame()
	{
		var state = MeteorLogic.GetState();
		state.gameState = EventStageState.GameState.Animating;
		_meteorController.Pause();
	}

	protected override void OnResumeGame()
	{
		var state = MeteorLogic.GetState();
		if (state.gameState == EventStageState.GameState.Animating)
		{
			state.gameState = EventStageState.GameState.None;
			_meteorController.Resume();
		}
	}

	protected override void OnUserCardButtonSelect(UserItemLargeData userCard)
	{
		var state = MeteorLogic.GetState();
		// The total is read before the request so the collect animation can count up from the old
		// value.
		var beforePoint = state.meteorInfo.GetTotalPoint(EventPointType.BP);

		if (MeteorLogic.IsBossMeteorAppeared() == true)
		{
			MeteorLogic.MeteorBossConsumeItem(state.eventId.Value, userCard.itemId, (cardResult) =>
			{
				OnSuccessConsumeItem(cardResult, userCard, beforePoint);
			}, MeteorLogic.HandleError);
		}
		else
		{
			MeteorLogic.ConsumeItem(state.eventId.Value, userCard.itemId, (cardResult) =>
				{
					OnSuccessConsumeItem(cardResult, userCard, beforePoint);
				}, MeteorLogic.HandleError
			);
		}
	}

	/// <summary>
	/// Starts the collect animation before the base success handling and the cheer update in
	/// OnConsumeCardSuccess.
	/// </summary>
	private void OnSuccessConsumeItem(object cardResult, UserItemLargeData userCard, long beforePoint)
	{
		//演出開始
		_meteorController.gameController.PlayCollectAnimation(beforePoint, false, MeteorLogic.GetState().meteorInfo.destroyedMks, false);

		OnConsumeCardSuccess(userCard, cardResult);
	}

	public void OpenExplanationBoard(ExplanationBoardScene.CompleteDelegate onComplete)
	{
		var state = MeteorLogic.GetState();
		var eventId = state.eventId.Value;
		// Boss and normal explanations are tracked as read separately.
		var explanationType = state.meteorInfo.boss.userBoss != null ? TutorialManager.Explanation.MeteorBoss : TutorialManager.Explanation.Meteor;

		var isRead = Beltelio.Singleton<TutorialManager>.Instance.HasReadExplanation(eventId, explanationType);

		if (!isRead)
		{
			MeteorLogic.OpenHelpWindow(false, () =>
			{
				if (onComplete != null)
				{
					onComplete();
				}
			});
			// The explanation is marked read as soon as the help window is opened, not when it
			// closes; onComplete runs when the window reports done.
			Beltelio.Singleton<TutorialManager>.Instance.ReadExplanation(eventId, explanationType);
		}
		else
		{
			if (onComplete != null)
			{
				onComplete();
			}
		}
	}

	public override void Awake()
	{
		base.Awake();
		// as the scene file wired: the got items, help and quit buttons
		WireTaps("OnGetItemsButtonClick", "OnHelpClick", "OnQuitButtonClick");
	}

	public override void Init()
	{
		base.Init();

		// Paired with the removal in Format so repeated Init/Format cycles do not stack handlers.
		_meteorController.onRecoveryPhysical += AddPhysicalButtonClick;
	}

	public override void Format()
	{
		base.Format();

		_meteorController.onRecoveryPhysical -= AddPhysicalButtonClick;
	}

	public override void InitAsync(Action onComplete)
	{
		var state = MeteorLogic.GetState();
		if (state.eventId == null)
		{
			// Without an event id, base init still completes so loading can end, and then a client
			// error is reported.
			Debug.LogError("!state.eventId.HasValue");
			base.InitAsync(onComplete);
			var errorMeta = Metadata.CreateError(ErrorData.ErrorId.ClientError);
			Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(errorMeta);
			return;
		}

		StartCoroutine(CoInitAsync(onComplete));
	}

	/// <summary>
	/// Each step polls isWaiting every frame until its callback clears it before the next step
	/// runs.
	/// </summary>
	IEnumerator CoInitAsync(Action onComplete)
	{
		//プーリング
		CheckPoolingObject();

		bool isWaiting = false;
		bool isError = false;

		isWaiting = true;

		//メテオ開始
		MeteorLogic.Enter(true, () =>
		{
			isWaiting = false;
		}, (Metadata meta) =>
		{
			// On failure, base init is completed here and isError stops the coroutine after the
			// wait, since the success steps below are skipped.
			isError = true;
			Beltelio.Singleton<SceneManager>.Instance.CancelLoading();
			base.InitAsync(onComplete);
			isWaiting = false;

			if (!MeteorLogic.CheckError(meta))
			{
				Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(meta);
			}
		});

		while (isWaiting) yield return new WaitForEndOfFrame();

		//エラー時は呼ばれないのでエラーの場合、続行しない
		if (isError)
		{
			yield break;
		}

		var state = MeteorLogic.GetState();
		var meteorInfo = state.meteorInfo;

		// A DirectActions status becomes the boss default or the normal default, depending on
		// whether a boss exists.
		if (meteorInfo.meteorGameStatus == MeteorInfo.MeteorGameStatus.DirectActions)
		{
			meteorInfo.meteorGameStatus = meteorInfo.boss.userBoss != null ? MeteorInfo.MeteorGameStatus.BossDefault : MeteorInfo.MeteorGameStatus.Default;
		}

		//収集画面を開く
		if (meteorInfo.meteorGameStatus == MeteorInfo.MeteorGameStatus.Supply)
		{
			isWaiting = true;

			//レゾ中に配布API叩いて落ちたら、よくわからん状態になるので、レゾ配布APIだけ連打OFF
			MeteorLogic.Supply(
				(beforePoint, reinitRequired, destroyed, isSkip) =>
				{
					isWaiting = false;
				},
				(meta) =>
				{
					isWaiting = false;
				},
				true);

			while (isWaiting) yield return 0;

			// Set to Default whichever callback ended the wait.
			meteorInfo.meteorGameStatus = MeteorInfo.MeteorGameStatus.Default;
		}

		//GameObject初期化
		isWaiting = true;
		_meteorController.Initialize(() =>
		{
			isWaiting = false;
		});
		while (isWaiting)
		{
			yield return null;
		}

		//コインのアニメーションを待つ
		yield return new WaitForSeconds(0.3f);

		_meteorController.Setup();

		isWaiting = true;
		// Base init completes only after this frame-rate wait ends.
		this.WaitForFPS(20, 5, 2, () =>
		{
			isWaiting = false;
		});
		while (isWaiting) yield return 0;

		//complete
		base.InitAsync(onComplete);
	}

	void CheckPoolingObject()
	{
		Singleton<PoolingManager>.Instance.CheckAndAddPoolingObject<PlayerAvatarAnimation>(_playerAvatarAnimationPrefab, _playerAvatarPoolingCount);
		_meteorController.gameController.CheckPoolingObject();
	}

	public override void StartScene()
	{
		base.StartScene();

		StartCoroutine(CoStartScene());
	}

	IEnumerator CoStartScene()
	{
		isStartedScene = false;
		Beltelio.Singleton<ShieldManager>.Instance.DisplayClearShield();
		yield return new WaitForSeconds(0.2f);
		Beltelio.Singleton<ShieldManager>.Instance.HideClearShield();

		bool isWaiting = true;
		var state = MeteorLogic.GetState();

		// ウィンドウ表示
		isWaiting = true;
		OpenExplanationBoard(() => { isWaiting = false; });
		while (isWaiting) yield return 0;

		Beltelio.Singleton<ShieldManager>.Instance.DisplayClearShield();
		yield return 0;
		Beltelio.Singleton<ShieldManager>.Instance.HideClearShield();

		// パーソナリティ選択ウィンドウを表示
		if (state.abilityType == null && state.player.positionData != null && state.meteorInfo.IsGameStatusDefault())
		{
			isWaiting = true;
			OpenSelectAbilityWindow(() => { isWaiting = false; });
		}

		while (isWaiting) yield return 0;

		Beltelio.Singleton<ShieldManager>.Instance.DisplayClearShield();
		state.SaveResumeInitialData();//リロード復元用

		isWaiting = true;
		this.WaitForFPS(20, 5, 5, () =>
			{
				isWaiting = false;
			});
		while (isWaiting) yield return 0;

		//演出
		isWaiting = true;
		_meteorController.StartShow(() =>
			{
				isWaiting = false;
			});
		while (isWaiting) yield return 0;

		Beltelio.Singleton<ShieldManager>.Instance.HideClearShield();

		// From here on, CanChangeScene can allow scene changes.
		isStartedScene = true;
	}

	public void AddPhysicalButtonClick()
	{
		// Ignored while drops are being collected.
		if (meteorController.gameController.isCollecting == true)
		{
			return;
		}

		var eventRefillId = 0;
		// The id of the selected offer is forwarded when the refill window is open; otherwise 0 is
		// sent.
		var refillWindow = Beltelio.Singleton<SceneManager>.Instance.GetScene<MeteorRefillBallWindow>();
		if (refillWindow != null)
		{
			eventRefillId = refillWindow.selectedId;
		}

		MeteorLogic.OpenRecoveryPhysicalWindow(_meteorController.OnSelectRefillId, eventRefillId);
	}

	bool CanChangeScene()
	{
		var state = MeteorLogic.GetState();

		// The rules are: game not paused, scene started and no system dialog open; while the event
		// term is open, the controller must also be able to shoot and must not be collecting. An
		// ended or missing term skips those two checks.
		if (state.gameState != EventStageState.GameState.None)
		{
			return false;
		}

		var eventData = state.GetEventData();
		if (eventData != null
			&& eventData.term != null
			&& eventData.term.termType == EventTermLargeData.TermType.Open)
		{
			if (!_meteorController.IsCanShot())
			{
				return false;
			}

			if (meteorController.gameController.isCollecting)
			{
				return false;
			}
		}

		if (!isStartedScene)
		{
			return false;
		}

		if (Beltelio.Singleton<SystemMessageManager>.Instance.isDialogOpened)
		{
			return false;
		}

		return true;
	}

	protected override void OnCardButtonClick()
	{
		if (!CanChangeScene())
		{
			return;
		}

		var state = MeteorLogic.GetState();

		// With no cheer left, drops are collected before the base card flow runs.
		if (state.GetTeamEventCheerAmount() == 0)
		{
			// アニメーションを終了してからダイアログを表示する
			meteorController.gameController.CollectAllDrops(() =>
			{
				base.OnCardButtonClick();
			});
			return;
		}

		base.OnCardButtonClick();
	}

	protected override void OnAddChanceBallButtonClick()
	{
		if (!CanChangeScene())
		{
			return;
		}

		var state = MeteorLogic.GetState();

		//一旦アニメーションを停止
		OnStopGame();

		// アニメーションを終了してから画面遷移する
		meteorController.gameController.CollectAllDrops(() =>
		{
			// Resume data is saved after every drop is collected and before leaving for the shop;
			// the game stays stopped.
			state.SaveResumeData();
			Beltelio.Singleton<SceneManager>.Instance.ChangeScene<ShopEventScene>(null, true);
		});
	}

	private void OnQuitButtonClick()
	{
		if (!CanChangeScene())
		{
			return;
		}

		if (_meteorController.isQuitingScene)
		{
			return;
		}

		// Set before the stop so a second quit tap returns early; BackScene clears it.
		_meteorController.isQuitingScene = true;

		OnStopGame();

		var state = MeteorLogic.GetState();

		var eventData = state.GetEventData();
		if (eventData != null
			&& eventData.term != null
			&& eventData.term.termType == EventTermLargeData.TermType.End)
		{
			// When the term has ended, drops are not collected before going back.
			BackScene();
		}
		else
		{
			//全ての収集物を報酬に付与 
			_meteorController.gameController.CollectAllDrops(() =>
			{
				BackScene();
			});
		}
	}

	private void BackScene()
	{
		var state = MeteorLogic.GetState();

		// Only in the default status is the ability choice cleared, and the initial data is saved
		// before the regular resume data.
		if (state.meteorInfo.IsGameStatusDefault())
		{
			state.abilityType = null;
			state.SaveResumeInitialData();//ホームに戻ったときにはパーソナリティ選択に行くように
		}
		state.SaveResumeData();

		MeteorLogic.BackScene();
		// Cleared after MeteorLogic.BackScene so taps during the transition stay blocked.
		_meteorController.isQuitingScene = false;
	}

	public override void OnAndroidBackButton()
	{
		// An open refill window takes the back press; the quit path runs only when there is none.
		var refillBallWindow = Beltelio.Singleton<SceneManager>.Instance.GetActiveScene<MeteorRefillBallWindow>();
		if (refillBallWindow != null)
		{
			refillBallWindow.Close();
		}
		else
		{
			OnQuitButtonClick();
		}
	}

	public void OnGetItemsButtonClick()
	{
		var state = MeteorLogic.GetState();

		// Ignored unless the game is playing; the pause is undone by the dialog's first callback.
		if (state.gameState != EventStageState.GameState.None)
		{
			return;
		}

		OnPauseGame();

		// Captured before the dialog so the collect animation from the second callback counts up
		// from the earlier total.
		var beforePoint = state.meteorInfo.GetTotalPoint(EventPointType.BP);

		MeteorDropItemListDialogWindow.Open(() =>
		{
			OnResumeGame();
		}, () =>
		{
			//演出開始
			_meteorController.gameController.PlayCollectAnimation(beforePoint, false, state.meteorInfo.destroyedMks, false);
		});
	}

	public void OnHelpClick()
	{
		var state = MeteorLogic.GetState();

		if (state.gameState != EventStageState.GameState.None)
		{
			return;
		}

		OnPauseGame();

		// Pending drops are collected and resume data saved before help opens; either way, the
		// game resumes when help closes.
		if (state.meteorInfo.currentDrops.Count > 0 || state.meteorInfo.collectedDrops.Count > 0)
		{
			// アニメーションを終了してから報酬を回収する
			_meteorController.gameController.CollectAllDrops(() =>
			{
				state.SaveResumeData();

				MeteorLogic.OpenHelpWindow(true, () =>
				{
					OnResumeGame();
				});
			});
		}
		else
		{
			MeteorLogic.OpenHelpWindow(true, () =>
			{
				OnResumeGame();
			});
		}
	}

	protected override void OnConsumeCardSuccess(UserItemLargeData userCard, object cardResult)
	{
		base.OnConsumeCardSuccess(userCard, cardResult);

		// cardResult is parsed from its string form into the cheer detail result.
		var result = Newtonsoft.Json.JsonConvert.DeserializeObject<CardTeamEventCheerDetailResultData>(cardResult.ToString());

		var state = MeteorLogic.GetState();

		// The cheer is stored, resume data is saved, and the bonus balloon is redrawn to match.
		state.AddOrUpdateTeamEventCheerDetail(result.teamEventCheer);
		state.SaveResumeData();

		_meteorController.uiController.bonusBalloon.UpdateBalloon();
	}
}
