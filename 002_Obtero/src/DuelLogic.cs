using System;
using Beltelio;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

/// <summary>
/// Static helpers around DuelState: set up, enter, poll, start and complete the pitcher-versus-
/// batter mini-game, keep its ball/strike/out count, resume, leave and route errors.
/// </summary>
public static class DuelLogic
{
	public delegate void SuccessDelegate();
	public delegate void FailureDelegate(Metadata meta);

	/// <summary>ボール4つで四球</summary>
	const int maxBallCount = 4;
	/// <summary>ストライク3つでアウト</summary>
	const int maxStrikeCount = 3;

	/// <summary>
	/// Set by the action that took the first out of a mini-game, so the raw bonus damage is added
	/// once, on that action only.
	/// </summary>
	static bool _isFirstOutAction;

	/// <summary>
	/// デュエルのサービス状態への参照 (never null)
	/// </summary>
	public static DuelState GetState()
	{
		return DuelServiceGenerated.New().GetState();
	}

	public static void Setup(int eventId, PlayerLargeData player)
	{
		DuelState state = GetState();
		state.eventId = eventId;
		state.miniGame.eventId = eventId;
		state.player = player;
	}

	/// <summary>
	/// 突入要求
	/// </summary>
	public static void Enter(SuccessDelegate onSuccess, FailureDelegate onFailure)
	{
		DuelState state = GetState();
		if (state.player != null)
		{
			state.playerId = state.player.id;
		}
		// Without an event or player id no request is sent: the state is cleared and the caller
		// gets a ClientError.
		if (!state.eventId.HasValue || !state.playerId.HasValue)
		{
			Clear();
			if (onFailure != null)
			{
				onFailure(Metadata.CreateError(ErrorData.ErrorId.ClientError));
			}
			return;
		}
		DuelServiceGenerated.New().Enter(state.eventId.Value, state.playerId.Value,
			() =>
			{
				state.reentryRequired = false;
				if (onSuccess != null)
				{
					onSuccess();
				}
			},
			meta =>
			{
				if (onFailure != null)
				{
					onFailure(meta);
				}
			});
	}

	/// <summary>
	/// 情報更新 (ポーリング); the duel service's update has no loading switch, so showLoading
	/// changes nothing here.
	/// </summary>
	public static void UpdateInfo(bool showLoading, SuccessDelegate onSuccess, FailureDelegate onFailure)
	{
		DuelState state = GetState();
		DuelServiceGenerated.New().UpdateInfo(state.eventId.Value,
			() =>
			{
				if (onSuccess != null)
				{
					onSuccess();
				}
			},
			meta =>
			{
				if (onFailure != null)
				{
					onFailure(meta);
				}
			});
	}

	/// <summary>
	/// 対戦相手を決めて開始準備
	/// </summary>
	public static void PrepareStart(int rivalId, SuccessDelegate onSuccess, FailureDelegate onFailure)
	{
		DuelState state = GetState();
		DuelServiceGenerated.New().PrepareStart(state.eventId.Value, state.playerId.Value, rivalId, state.selectedGameItemId, state.IsAmuletEnabled,
			() =>
			{
				if (onSuccess != null)
				{
					onSuccess();
				}
			},
			meta =>
			{
				DeleteResumeData(meta.error);
				if (onFailure != null)
				{
					onFailure(meta);
				}
			});
	}

	/// <summary>
	/// ミニゲーム開始通知; the resume data is saved once the server accepted the start.
	/// </summary>
	public static void Start(SuccessDelegate onSuccess, FailureDelegate onFailure)
	{
		DuelState state = GetState();
		MiniGameHelper.SetMinigameStateType(typeof(DuelState));
		DuelServiceGenerated.New().Start(state.eventId.Value, state.duelInfo.duelToken,
			() =>
			{
				state.isStarted = true;
				state.SaveResumeInitialData();
				state.SaveResumeData();
				if (onSuccess != null)
				{
					onSuccess();
				}
			},
			meta =>
			{
				DeleteResumeData(meta.error);
				if (onFailure != null)
				{
					onFailure(meta);
				}
			});
	}

	/// <summary>
	/// ミニゲーム完了通知
	/// </summary>
	public static void Complete(SuccessDelegate onSuccess, FailureDelegate onFailure)
	{
		DuelState state = GetState();
		DuelInfo info = state.duelInfo;
		DuelServiceGenerated.New().Complete(state.eventId.Value, state.playerId.Value, state.abilityType.Value, info.actionPoint, info.rawActionPoint, IsApplyBonusDamage(info), info.duelToken, state.IsAmuletEnabled,
			() =>
			{
				state.isStarted = false;
				DuelState.DeleteResumeData();
				if (onSuccess != null)
				{
					onSuccess();
				}
			},
			meta =>
			{
				DeleteResumeData(meta.error);
				if (onFailure != null)
				{
					onFailure(meta);
				}
			});
	}

	/// <summary>
	/// Fetches the whole game of a tournament day and goes back to the duel with it; the duel then
	/// shows the NPC team level change the caller stored.
	/// </summary>
	public static void PlayGame(DuelGameMinimumData game)
	{
		DuelServiceGenerated.New().Game(game.eventId, game.duelPhase,
			(DuelGameLargeData largeGame) =>
			{
				SceneManager.Instance.ChangeScene<DuelScene>(largeGame.eventId);
			},
			HandleError);
	}

	public static void Clear()
	{
		DeleteResumeData();
		StateManager.Instance.Clear();
	}

	/// <summary>
	/// A null error or ApplicationDecide deletes the resume data; any other action type keeps it
	/// so the duel can still be resumed.
	/// </summary>
	public static void DeleteResumeData(ErrorData error = null)
	{
		if (error == null || error.actionType == ErrorData.ActionType.ApplicationDecide)
		{
			DuelState.DeleteResumeData();
		}
	}

	public static void BackScene()
	{
		Type previousMainScene = SceneManager.Instance.previousMainScene;
		// No previous scene, or the duel itself, goes to My Page so the player does not land back
		// in the event.
		if (previousMainScene == null || previousMainScene == typeof(DuelScene))
		{
			Clear();
			SceneManager.Instance.ChangeScene<MyPageScene>();
		}
		else if (previousMainScene == typeof(PracticeSelectScene))
		{
			Clear();
			var param = new PracticeListScene.SceneParam();
			param.areaType = AreaLargeData.AreaType.Special;
			param.isResetList = true;
			SceneManager.Instance.ChangeScene<PracticeSelectScene>(param);
		}
		else if (previousMainScene == typeof(DuelGameListScene))
		{
			// A game played from the game list goes back to the list, still in the duel: its state stays.
			SceneManager.Instance.BackScene();
		}
		else
		{
			Clear();
			SceneManager.Instance.BackScene();
		}
	}

	/// <summary>
	/// Handles the errors that end the event (leaving it after the dialog); returns false for any
	/// other error.
	/// </summary>
	public static bool CheckError(Metadata meta)
	{
		if (meta == null || meta.error == null)
		{
			return false;
		}
		switch (meta.error.errorId)
		{
			case ErrorData.ErrorId.EventOutOfDate:
			case ErrorData.ErrorId.EventUnderMaintenance:
			case ErrorData.ErrorId.MiniGameExpired:
				break;
			default:
				return false;
		}
		SystemMessageManager.Instance.OpenDialog(
			Localization.instance.Get("error_title"),
			meta.message,
			SystemMessageManager.DialogButtonType.Ok,
			BackScene,
			SeId.Button);
		return true;
	}

	public static void HandleError(Metadata meta)
	{
		if (!CheckError(meta))
		{
			SystemMessageManager.Instance.HandleError(meta);
		}
	}

	/// <summary>
	/// 中断から復帰する際の初動: Start is sent again only when it had not been accepted.
	/// </summary>
	public static void PrepareResume(SuccessDelegate onSuccess, FailureDelegate onFailure)
	{
		DuelState state = GetState();
		if (state.isStarted)
		{
			onSuccess();
			return;
		}
		Start(onSuccess, onFailure);
	}

	/// <summary>
	/// Restores a duel that stopped inside its mini-game; anything else is not resumed.
	/// </summary>
	public static bool RestoreStateFromResumeData()
	{
		DuelState state = DuelState.RestoreFromResumeData();
		if (state == null)
		{
			return false;
		}
		if (state.gameState != EventStageState.GameState.Gaming)
		{
			DuelState.DeleteResumeData();
			return false;
		}
		if (state.player != null)
		{
			state.playerId = state.player.id;
		}
		StateManager.Instance.Clear();
		StateManager.Instance.SetState(state);
		MiniGameHelper.SetMinigameStateType(typeof(DuelState));
		return true;
	}

	#region ミニゲーム

	/// <summary>
	/// Plays the mini-game against the rival: pitching when the player pitches, batting otherwise,
	/// with a fresh count.
	/// </summary>
	public static void StartMinigame(UserRivalData userRival, MiniGameController.OnCompleteDelegate onMiniGameComplete)
	{
		DuelState state = GetState();
		DuelInfo info = state.duelInfo;
		info.userRival = userRival;
		info.beforeUserRival = userRival;
		info.eventType = EventType.Duel;
		info.eventMinigameType = EventMinigameType.Duel;
		info.miniGameType = state.currentMinigameType;
		info.ballCount = 0;
		info.strikeCount = 0;
		info.outCount = 0;
		// The rival's level sets the throws and the damage of each result; three throws pitching, five swings batting.
		info.difficulty = userRival.levelData.difficulty;
		info.points = userRival.levelData.damages;
		info.actionCount = 0;
		info.actionPoint = 0;
		info.rawActionPoint = 0;
		_isFirstOutAction = false;
		MiniGameHelper.SetMinigameStateType(typeof(DuelState));

		var param = new MiniGameScene.SceneParam();
		param.onActionComplete = OnActionComplete;
		param.onComplete = onMiniGameComplete;
		if (state.currentMinigameType == MinigameType.PitchingDuel || state.currentMinigameType == MinigameType.PitchingDuelLeft)
		{
			info.actionAmount = 3;
			MiniGamePitchingDuelScene.PlayEventAnimation(param);
		}
		else
		{
			info.actionAmount = 5;
			MiniGameBattingScene.PlayEventAnimation(param);
		}
	}

	/// <summary>
	/// ミニゲームのアクションが完了した: the result goes to the server, then the scene shows it.
	/// </summary>
	static void OnActionComplete()
	{
		Complete(() =>
		{
			MiniGameScene scene = GetActiveMiniGameScene();
			if (scene != null)
			{
				scene.ShowResult();
			}
			else
			{
				Debug.LogError("Don't found MiniGameScene");
			}
		},
		meta =>
		{
			MiniGameScene scene = GetActiveMiniGameScene();
			if (scene != null && scene.minigameController != null)
			{
				scene.minigameController.ActiveCamera(false);
			}
			HandleError(meta);
		});
	}

	static MiniGameScene GetActiveMiniGameScene()
	{
		MiniGameScene scene = SceneManager.Instance.GetActiveScene<MiniGamePitchingDuelScene>();
		if (scene == null)
		{
			scene = SceneManager.Instance.GetActiveScene<MiniGameBattingScene>();
		}
		return scene;
	}

	/// <summary>
	/// Counts one pitch: a ball adds to the balls and four of them walk the batter; a strike adds
	/// to the strikes and the third is an out; a foul adds a strike below two; a hit ends the at-
	/// bat. Balls and strikes start again after every at-bat.
	/// </summary>
	public static void SetActionResult(MiniGamePitchingInfoEntity info, MiniGameAnimationController.ActionResultType actionResult)
	{
		_isFirstOutAction = false;
		switch (actionResult)
		{
			case MiniGameAnimationController.ActionResultType.Ball:
				info.ballCount++;
				if (info.ballCount >= maxBallCount)
				{
					info.ballCount = 0;
					info.strikeCount = 0;
				}
				break;
			case MiniGameAnimationController.ActionResultType.StrikeExcellent:
			case MiniGameAnimationController.ActionResultType.StrikeGood:
				info.strikeCount++;
				if (info.strikeCount >= maxStrikeCount)
				{
					info.ballCount = 0;
					info.strikeCount = 0;
					info.outCount++;
					_isFirstOutAction = (info.outCount == 1);
				}
				break;
			case MiniGameAnimationController.ActionResultType.MissHit:
				if (info.strikeCount < maxStrikeCount - 1)
				{
					info.strikeCount++;
				}
				break;
			case MiniGameAnimationController.ActionResultType.HitCenter:
				info.ballCount = 0;
				info.strikeCount = 0;
				break;
		}
	}

	/// <summary>
	/// アウトをとったらボーナスダメージ
	/// </summary>
	public static bool IsApplyBonusDamage(MiniGamePitchingInfoEntity info)
	{
		return info != null && info.outCount > 0 && info.bonusDamage > 0;
	}

	/// <summary>
	/// The bonus damage, on the action that took the first out only (0 otherwise).
	/// </summary>
	public static int GetRawBonusDamage(MiniGamePitchingInfoEntity info)
	{
		if (_isFirstOutAction && IsApplyBonusDamage(info))
		{
			return (int)info.bonusDamage;
		}
		return 0;
	}

	#endregion ミニゲーム
}
