/*
 * Static entry points for the fishing mini-game's server calls and its resume data. Each method
 * reads the fishing state through GetState, calls either the normal or the raid service, and
 * reports to the caller's success or failure delegate. Resume data is written before a Start
 * request and rewritten when it succeeds. It is deleted when a session completes. On failure it is
 * deleted only when DeleteResumeData's rule allows. The prepare methods chain two requests through
 * a Task, the complete methods end a session, and PrepareResume restarts a saved one. Helpers for
 * expiry dialogs, the extension tutorial transition and explanation boards are also here.
 */
using Beltelio;
using Obtero;
using Obtero.Assets;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

public static class FishingLogic
{

	public delegate void SuccessDelegate();

	public delegate void FailureDelegate(Metadata meta);

	public static FishingState GetState()
	{
		// Each call builds a new generated service and returns its state. The other methods here
		// write into and read from what this returns.
		var sv = FishingServiceGenerated.New();
		return sv.GetState();
	}

	public static void Enter(int eventId, PlayerLargeData player, SuccessDelegate onSuccess, FailureDelegate onFailure)
	{
		var sv = FishingServiceGenerated.New();
		var state = GetState();
		// The event id is written to both the state and its miniGame, and the player is stored.
		// Later calls read these, for example PrepareStart reads state.eventId.Value and
		// state.player.id.
		state.eventId = eventId;
		state.miniGame.eventId = eventId;
		state.player = player;
		sv.Enter(state.eventId.Value,
			onSuccess: () =>
			{
				onSuccess();
			},
			onFailure: meta =>
			{
				onFailure(meta);
			});
	}

	/// <summary>
	/// FishingStartSceneへの遷移前にFishingStartSceneヘッダーに表示する情報を取得する
	/// </summary>
	/// <param name="onSuccess"></param>
	/// <param name="onFailure"></param>
	public static void PrepareStart(SuccessDelegate onSuccess, FailureDelegate onFailure)
	{
		// タスク実行
		Task<object> task = new Task<object>();
		// Step one sends the event, player, ability type, selected item and amulet flag. Success
		// is turned into a success Metadata so both steps finish the task in the same way.
		task.Add((callbacks, lastResult) =>
		{
			var sv = FishingServiceGenerated.New();
			var state = GetState();
			sv.PrepareStart(state.eventId.Value, state.player.id, state.abilityType.Value, state.selectedGameItemId, state.IsAmuletEnabled,
				onSuccess: () =>
				{
					callbacks.onFinish(Metadata.CreateSuccess());
				},
				onFailure: (meta) =>
				{
					callbacks.onFinish(meta);
				});
		});
		// Step two marks FishingState as the mini-game state type, then writes both the initial
		// and the current resume data before Start. After Start succeeds, only the current resume
		// data is rewritten.
		task.Add((callbacks, lastResult) =>
		{
			var sv = FishingServiceGenerated.New();
			var state = GetState();
			// ミニゲームシーンの復帰データを作成する
			// （FishingStartSceneからゲームシーンの遷移時、Startが成功してゲームシーンからのレジューム時に利用される）
			MiniGameHelper.SetMinigameStateType(typeof(FishingState));
			state.SaveResumeInitialData();
			state.SaveResumeData();
			sv.Start(state.userFishing.id, state.eventId.Value,
					state.IsAmuletEnabled, //おまもり付けてるかフラグ
					() => //成功ならレジュームデータ更新して取得成功返す
					{
						state.SaveResumeData();
						callbacks.onFinish(Metadata.CreateSuccess());
					},
					//失敗ならそのまま失敗返す
					(meta) => callbacks.onFinish(meta));
		});
		// The task's last Metadata decides the outcome: success calls onSuccess. Otherwise the
		// resume data is deleted according to the error's action type, and then onFailure is
		// called.
		task.OnFinish(() =>
		{
			if (task.LastMetadata.isSuccess)
				onSuccess();
			else
			{
				DeleteResumeData(task.LastMetadata.error);
				onFailure(task.LastMetadata);
			}
		});
		task.Start();
	}

	/// <summary>
	/// FishingSceneクリア時に呼ばれる処理
	/// </summary>
	/// <param name="onSuccess"></param>
	/// <param name="onFailure"></param>
	public static void Complete(SuccessDelegate onSuccess, FailureDelegate onFailure)
	{
		var sv = FishingServiceGenerated.New();
		var state = GetState();
		// Sends the challenge result with the decide-button flag. Success removes the resume data
		// outright, because the session is over.
		sv.Challenge(state.userFishing.id, state.isTapDecideButton, state.eventId.Value, state.IsAmuletEnabled,
			onSuccess: () =>
			{
				FishingState.DeleteResumeData();
				onSuccess();
			},
			onFailure: (meta) =>
			{
				DeleteResumeData(meta.error);
				onFailure(meta);
			});
	}
	/// <summary>
	/// ボス釣りの開始前にヘッダーに表示する情報を取得する
	/// </summary>
	/// <param name="onSuccess"></param>
	/// <param name="onFailure"></param>
	public static void RaidPrepareStart(SuccessDelegate onSuccess, FailureDelegate onFailure)
	{
		// タスク実行
		Task<object> task = new Task<object>();
		task.Add((callbacks, lastResult) =>
		{
			var sv = RaidFishingServiceGenerated.New();
			var state = GetState();
			// The raid step identifies the session by the raid record's id instead of by event and
			// player.
			sv.PrepareStart(state.userFishingRaid.id, state.selectedGameItemId, state.IsAmuletEnabled,
				onSuccess: () =>
				{
					callbacks.onFinish(Metadata.CreateSuccess());
				},
				onFailure: (meta) =>
				{
					callbacks.onFinish(meta);
				});
		});
		task.Add((callbacks, lastResult) =>
		{
			var sv = RaidFishingServiceGenerated.New();
			var state = GetState();
			// ミニゲームシーンの復帰データを作成する
			// （FishingStartSceneからゲームシーンの遷移時、Startが成功してゲームシーンからのレジューム時に利用される）
			MiniGameHelper.SetMinigameStateType(typeof(FishingState));
			state.SaveResumeInitialData();
			state.SaveResumeData();
			// The raid Start uses the raid event id and token. Unlike the normal path, success
			// rewrites both the initial and the current resume data.
			sv.Start(state.userFishingRaid.eventId, state.userFishingRaid.token,
					() => //成功ならレジュームデータ更新して取得成功返す
					{
						state.SaveResumeInitialData();
						state.SaveResumeData();
						callbacks.onFinish(Metadata.CreateSuccess());
					},
					//失敗ならそのまま失敗返す
					(meta) => callbacks.onFinish(meta));
		});
		task.OnFinish(() =>
		{
			if (task.LastMetadata.isSuccess)
				onSuccess();
			else
			{
				DeleteResumeData(task.LastMetadata.error);
				onFailure(task.LastMetadata);
			}
		});
		task.Start();
	}


	/// <summary>
	/// FishingRaidSceneクリア時に呼ばれる処理
	/// </summary>
	/// <param name="onSuccess"></param>
	/// <param name="onFailure"></param>
	public static void RaidComplete(SuccessDelegate onSuccess, FailureDelegate onFailure)
	{
		var sv = RaidFishingServiceGenerated.New();
		var state = GetState();
		// Completion sends the action point from fishingInfo together with the player, ability
		// type and amulet flag.
		sv.Complete(state.userFishingRaid.eventId, state.userFishingRaid.token, state.fishingInfo.actionPoint, state.player.id, state.abilityType.Value, state.IsAmuletEnabled,
			onSuccess: () =>
			{
				FishingState.DeleteResumeData();
				onSuccess();
			},
			onFailure: (meta) =>
			{
				DeleteResumeData(meta.error);
				onFailure(meta);
			});
	}

	// ミニゲームシーンの復帰データからStateを復元する
	// （FishingSceneの中から Resume を利用した時に利用する）
	public static bool RestoreStateFromResumeData()
	{
		var state = FishingState.RestoreFromResumeData();
		// When nothing could be restored, this returns false and the StateManager is left
		// untouched.
		if (state == null) return false;

		StateManager.Instance.Clear();
		// Every existing state is cleared before the restored one is registered, so only the
		// restored fishing state remains.
		StateManager.Instance.SetState(state);
		MiniGameHelper.SetMinigameStateType(typeof(FishingState));

		return true;
	}

	// 復帰データからのレジューム時に
	// FishingStartSceneのヘッダーに表示する情報を利用できるレジュームの直前の処理
	// エラー時は頭からやり直させる
	public static void PrepareResume(SuccessDelegate onSuccess, FailureDelegate onFailure)
	{
		var state = GetState();

		// A session already marked as started needs no server call, so success is reported at
		// once.
		if (state.isStarted)
		{
			onSuccess();
			return;
		}

		// Normal and Boss modes repeat their Start request with the saved ids. A missing user
		// record, or any other mode, falls through to the invalid-data handling below.
		switch (state.fishingMode)
		{
			case FishingState.FishingMode.Normal:
				var data = state.userFishing;
				if (data == null) break;

				FishingServiceGenerated.New().Start(data.id, state.eventId.Value, state.IsAmuletEnabled,
					onSuccess: () =>
					{
						state.SaveResumeData();
						onSuccess();
					},
					onFailure: (meta) =>
					{
						// 失敗時は復帰データを削除する
						DeleteResumeData(meta.error);
						onFailure(meta);
					});
				return;

			case FishingState.FishingMode.Boss:
				var raidData = state.userFishingRaid;
				if (raidData == null) break;

				RaidFishingServiceGenerated.New().Start(raidData.eventId, raidData.token,
					onSuccess: () =>
					{
						state.SaveResumeInitialData();
						state.SaveResumeData();
						onSuccess();
					},
					onFailure: (meta) =>
					{
						// 失敗時は復帰データを削除する
						DeleteResumeData(meta.error);
						onFailure(meta);
					});
				return;
		}

		// ※ 無効な復帰データの場合は消しておく
		FishingState.DeleteResumeData();
		onFailure(Metadata.CreateError(ErrorData.ErrorId.InvalidData));
	}

	// 各種データを削除
	public static void Clear()
	{
		// Calling without an error always deletes the resume data.
		DeleteResumeData();

		StateManager.Instance.Clear();
	}

	public static void DeleteResumeData(ErrorData error = null)
	{
		// 端末の問題等でゲームを再開できない場合はresumeDataを削除する
		var isDeleteResumeData = (error == null || error.actionType == ErrorData.ActionType.ApplicationDecide);
		if (isDeleteResumeData)
			FishingState.DeleteResumeData();
	}


	// FishingScene起動前に期限切れがあり得るデータをチェック
	public static bool CheckExpired(FishingPracticeData fishingPracticeData, FailureDelegate onErrorCloseComplete = null)
	{
		// イベントの場合だけ
		if (fishingPracticeData.eventId != null)
		{
			var ev = MasterDataManager.GetEvent(fishingPracticeData.eventId.Value);
			// 釣りイベント開催期間外の場合はリストに戻る
			if (ev.IsOpen() == false)
			{
				// イベント開催期間外に表示されるエラー
				const int errorDataId = 28001;

				// エラー情報を表示
				var errorData = MasterDataManager.GetErrorData(errorDataId);
				Singleton<SystemMessageManager>.Instance.OpenDialog(
					title: Localization.instance.Get("error_title"),
					body: errorData.message,
					onCloseComplete: () =>
					{
						if (onErrorCloseComplete != null)
						{
							var meta = Metadata.CreateError(ErrorData.ErrorId.EventOutOfDate);
							meta.errorReportRequired = false; // エラー画面は表示済み
							// The callback fires only when the dialog closes and only if one was
							// supplied. The error report is switched off because the dialog has
							// already been shown.
							onErrorCloseComplete(meta);
						}
					});
				return true;
			}
		}

		var raidData = fishingPracticeData.userFishingRaid;
		if (raidData != null && raidData.IsExpired())
		{
			// 期限切れによるメッセージ表示
			Singleton<SystemMessageManager>.Instance.OpenDialog(
				title: Localization.instance.Get("practice_list_fishing_boss_expired_title"),
				body: Localization.instance.Get("practice_list_fishing_boss_expired_message"),
				onCloseComplete: () =>
				{
					if (onErrorCloseComplete != null)
					{
						var meta = Metadata.CreateError(ErrorData.ErrorId.FishingRaidExpired);
						meta.errorReportRequired = false; // エラー画面は表示済み
						onErrorCloseComplete(meta);
					}
				});
			return true;
		}

		// False means nothing has expired and no dialog was opened.
		return false;
	}

	// 拡張チュートリアルの開始処理
	public static void StartExtensionTutorial()
	{
		var state = TutorialServiceGenerated.New().GetExtensionTutorialState();
		var storyData = state.storyInfo.gameItemExperienceMaxAfter;
		TalkBase.TalkCompleteDelegate onTalkComplete = () =>
		{
			StartTransitionToExtensionTutorial();
		};
		var buttonParams = new Button.ButtonParamsForLabelText(Localization.instance.Get("tut_button_game_item_experience_max_after"), null, null, SeId.Button, false);
		// The talk scene shows the story data. Its completion starts the transition to the town.
		TalkLargeScene.Open(storyData, onTalkComplete, null, TalkSceneBase.CloseType.Auto, true, buttonParams, null, false);
	}

	// 拡張チュートリアルはTransitionからSceneChangeする
	private static void StartTransitionToExtensionTutorial()
	{
		// The clear shield goes up first. The loading display and alpha shield are shown inside
		// the transition animation's callback, and all of them are hidden once the scene change to
		// TownScene has finished.
		Singleton<ShieldManager>.Instance.DisplayClearShield();

		Singleton<LoadingManager>.Instance.PlayTransitionAnimation(() =>
		{
			const LoadingManager.TransitionAnimationType transitionType = LoadingManager.TransitionAnimationType.Dog;
			Singleton<LoadingManager>.Instance.DisplayTransitionLoading(transitionType);

			Singleton<ShieldManager>.Instance.DisplayAlphaShield(1f);

			var param = new LoadingSceneParam(typeof(TownScene), null, true);

			param.onChangeSceneFinished = () =>
			{
				Singleton<ShieldManager>.Instance.HideClearShield();

				Singleton<ShieldManager>.Instance.HideAlphaShield();

				Singleton<LoadingManager>.Instance.HideTransitionLoading();
				Singleton<LoadingManager>.Instance.HideTransitionAnimation();
			};

			// 町を読み込み
			Singleton<SceneManager>.Instance.ChangeScene<LoadingScene>(param, false);
		});
	}

	public static void PlayExplanationBoard(TutorialManager.Explanation explanation, ExplanationBoardScene.CompleteDelegate onComplete = null)
	{
		var fishingState = FishingLogic.GetState();
		var eventId = fishingState.eventId.Value;
		// Explanations are tracked per event id. An unread one opens the board and is marked read
		// straight after opening, and the board's scene parameters carry onComplete. An
		// already-read one calls onComplete directly, if one was given.
		bool read = Singleton<TutorialManager>.Instance.HasReadExplanation(eventId, explanation);
		if (read == false)
		{
			var p = new ExplanationBoardScene.SceneParam(explanation, onComplete);
			ExplanationBoardScene.Open(p);
			Singleton<TutorialManager>.Instance.ReadExplanation(eventId, explanation);
		}
		else if (onComplete != null)
		{
			onComplete();
		}
	}
}
