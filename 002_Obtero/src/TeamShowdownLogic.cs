/*
 * Static helpers that drive a team showdown run through the TeamShowdownState returned by the
 * showdown service. Setup stores the event and player ids that Enter checks before calling the
 * server. PrepareStart chains the server's prepare and start calls, and StartMinigame plays the
 * batting minigame, whose action callback sends the result via Complete before the result is
 * shown. CheckError turns a fixed set of error ids into a dialog whose OK button leaves via
 * BackScene, while other errors go to the system message manager. Clear and DeleteResumeData drop
 * saved resume data and state, and RestoreStateFromResumeData with PrepareResume bring a saved
 * in-game run back.
 */
using System;
using Beltelio;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

public static class TeamShowdownLogic
{
	public delegate void FailureDelegate(Metadata meta);

	public delegate void SuccessDelegate();

	public static TeamShowdownState GetState()
	{
		return ShowdownServiceGenerated.New().GetState();
	}

	public static void PlayBGM(bool isForce = false)
	{
		TeamShowdownState state = GetState();
		// NPC-team runs use the ShowdownExpImprovement track and all others Showdown.
		BgmId value = ((!state.isNpcTeam) ? BgmId.Showdown : BgmId.ShowdownExpImprovement);
		// prevBGM remembers the last track chosen here, so repeated calls do not restart music
		// already playing; isForce replays it anyway.
		if (isForce || !state.prevBGM.HasValue || state.prevBGM.Value != value)
		{
			state.prevBGM = value;
			SoundManager.Instance.PlayBGM(value);
		}
	}

	public static void Setup(int eventId, long playerId)
	{
		TeamShowdownState state = GetState();
		state.eventId = eventId;
		state.miniGame.eventId = eventId;
		state.playerId = playerId;
	}

	public static void Enter(SuccessDelegate onSuccess, FailureDelegate onFailure)
	{
		TeamShowdownState state = GetState();
		// When a player object is loaded, its id replaces the one stored by Setup.
		if (state.player != null)
		{
			state.playerId = state.player.id;
		}
		// Without both ids no server call is made: state and resume data are wiped by Clear and
		// onFailure receives ClientError metadata.
		if (!state.eventId.HasValue || !state.playerId.HasValue)
		{
			Clear();
			Metadata meta = Metadata.CreateError(ErrorData.ErrorId.ClientError);
			if (onFailure != null)
			{
				onFailure(meta);
			}
		}
		else
		{
			ShowdownServiceGenerated.New().Enter(state.eventId.Value, state.playerId.Value, delegate
			{
				if (onSuccess != null)
				{
					onSuccess();
				}
			}, delegate(Metadata meta)
			{
				if (onFailure != null)
				{
					onFailure(meta);
				}
			});
		}
	}

	public static void UpdateInfo(SuccessDelegate onSuccess, FailureDelegate onFailure)
	{
		TeamShowdownState state = GetState();
		// Both callbacks are invoked without null checks, so callers must pass non-null ones, and
		// Setup must already have stored the event id.
		ShowdownServiceGenerated.New().UpdateInfo(state.eventId.Value, delegate
		{
			onSuccess();
		}, delegate(Metadata meta)
		{
			onFailure(meta);
		});
	}

	public static void PrepareStart(SuccessDelegate onSuccess, FailureDelegate onFailure)
	{
		// Two steps run in order, the second reading state.showdownToken after the first finishes;
		// each reports success or the server's metadata through onFinish, and the final outcome is
		// judged from task.LastMetadata alone.
		Task<object> task = new Task<object>();
		task.Add(delegate(Task<object>.Callbacks callbacks, object lastresult)
		{
			ShowdownService showdownService = ShowdownServiceGenerated.New();
			TeamShowdownState state = showdownService.GetState();
			showdownService.PrepareStart(state.eventId.Value, state.abilityType.Value, state.IsAmuletEnabled, delegate
			{
				callbacks.onFinish(Metadata.CreateSuccess());
			}, delegate(Metadata meta)
			{
				callbacks.onFinish(meta);
			});
		});
		task.Add(delegate(Task<object>.Callbacks callbacks, object lastresult)
		{
			ShowdownService showdownService = ShowdownServiceGenerated.New();
			TeamShowdownState state = showdownService.GetState();
			showdownService.Start(state.eventId.Value, state.showdownToken, delegate
			{
				callbacks.onFinish(Metadata.CreateSuccess());
			}, delegate(Metadata meta)
			{
				callbacks.onFinish(meta);
			});
		});
		task.OnFinish(delegate
		{
			if (task.LastMetadata.isSuccess)
			{
				if (onSuccess != null)
				{
					onSuccess();
				}
			}
			else if (onFailure != null)
			{
				onFailure(task.LastMetadata);
			}
		});
		task.Start();
	}

	public static void StartMinigame()
	{
		MiniGameScene.SceneParam param = new MiniGameScene.SceneParam();
		// Show-complete does nothing, action-complete sends the score to the server, and complete
		// hands control back to the active TeamShowdownScene.
		param.onShowComplete = OnMinigameShowComplete;
		param.onActionComplete = OnActionComplete;
		param.onComplete = OnMinigameComplete;
		MiniGameBattingScene.PlayEventAnimation(param);
	}

	private static void OnMinigameShowComplete()
	{
	}

	private static void OnActionComplete()
	{
		ShowdownService showdownService = ShowdownServiceGenerated.New();
		TeamShowdownState state = showdownService.GetState();
		// Sends the action point, raw action point, precision-mode count and amulet flag with the
		// token; success shows the batting scene's result, failure turns off its camera and goes
		// through HandleError.
		showdownService.Complete(state.eventId.Value, state.showdownToken, state.miniGame.actionPoint, state.miniGame.rawActionPoint, state.miniGame.PrecisionModeCount, state.IsAmuletEnabled, OnCompleteSuccess, OnActionCompleteFailture);
	}

	private static void OnCompleteSuccess()
	{
		MiniGameBattingScene activeScene = SceneManager.Instance.GetActiveScene<MiniGameBattingScene>();
		if (activeScene != null)
		{
			activeScene.ShowResult();
		}
		else
		{
			UnityEngine.Debug.LogError("Don't found MiniGameBattingScene");
		}
	}

	private static void OnMinigameComplete()
	{
		TeamShowdownScene activeScene = SceneManager.Instance.GetActiveScene<TeamShowdownScene>();
		if (activeScene != null)
		{
			activeScene.PlayMiniGameComplete();
		}
		else
		{
			UnityEngine.Debug.LogError("Don't found TeamShowdownScene");
		}
	}

	public static void BackScene()
	{
		Type previousMainScene = SceneManager.Instance.previousMainScene;
		// Coming from no scene or from the showdown itself leads to MyPageScene, from
		// PracticeSelectScene to that scene reopened on the special area with a reset list, and
		// otherwise to a normal back; every branch calls Clear first.
		if (previousMainScene == null || previousMainScene == typeof(TeamShowdownScene))
		{
			Clear();
			SceneManager.Instance.ChangeScene<MyPageScene>();
		}
		else if (previousMainScene == typeof(PracticeSelectScene))
		{
			Clear();
			PracticeListScene.SceneParam sceneParam = new PracticeListScene.SceneParam();
			sceneParam.areaType = AreaLargeData.AreaType.Special;
			sceneParam.isResetList = true;
			SceneManager.Instance.ChangeScene<PracticeSelectScene>(sceneParam);
		}
		else
		{
			Clear();
			SceneManager.Instance.BackScene();
		}
	}

	public static bool RestoreStateFromResumeData()
	{
		TeamShowdownState teamShowdownState = TeamShowdownState.RestoreFromResumeData();
		if (teamShowdownState == null)
		{
			return false;
		}
		// Only a run saved mid-game is restored; it replaces every state in StateManager and marks
		// the minigame state type as a team showdown.
		if (teamShowdownState.showdownState != TeamShowdownState.ShowdownState.Gaming)
		{
			return false;
		}
		StateManager.Instance.Clear();
		StateManager.Instance.SetState(teamShowdownState);
		MiniGameHelper.SetMinigameStateType(typeof(TeamShowdownState));
		return true;
	}

	public static void PrepareResume(SuccessDelegate onSuccess, FailureDelegate onFailure)
	{
		TeamShowdownState state = GetState();
		// An already started run succeeds at once; otherwise the run is restarted with the saved
		// token, and on failure resume data is dropped under DeleteResumeData's rule before
		// onFailure is called.
		if (state.isStarted)
		{
			onSuccess();
		}
		else
		{
			ShowdownServiceGenerated.New().Start(state.eventId.Value, state.userShowdown.showdownToken, delegate
			{
				onSuccess();
			}, delegate(Metadata meta)
			{
				DeleteResumeData(meta.error);
				onFailure(meta);
			});
		}
	}

	private static void OnActionCompleteFailture(Metadata meta)
	{
		MiniGameBattingScene activeScene = SceneManager.Instance.GetActiveScene<MiniGameBattingScene>();
		if (activeScene != null && activeScene.minigameController != null)
		{
			activeScene.minigameController.ActiveCamera(false);
		}
		HandleError(meta);
	}

	private static void HandleError(Metadata meta)
	{
		if (!CheckError(meta))
		{
			SystemMessageManager.Instance.HandleError(meta);
		}
	}

	public static bool CheckError(Metadata meta)
	{
		if (meta.error == null)
		{
			return false;
		}
		Action onclick = null;
		// The four listed ids get a dialog that calls BackScene on OK and return true; every other
		// id, like a null error, returns false so HandleError passes it on.
		switch (meta.error.errorId)
		{
		case ErrorData.ErrorId.PracticeCantSyncAmulet:
		case ErrorData.ErrorId.EventOutOfDate:
		case ErrorData.ErrorId.TeamBattleNotMatch:
		case ErrorData.ErrorId.MiniGameExpired:
			onclick = delegate
			{
				BackScene();
			};
			break;
		default:
			return false;
		}
		if (onclick == null && meta.error.actionType == ErrorData.ActionType.ApplicationDecide)
		{
			onclick = BackScene;
		}
		SystemMessageManager.Instance.OpenDialog(Localization.instance.Get("error_title"), meta.message, SystemMessageManager.DialogButtonType.Ok, onclick);
		return true;
	}

	public static void Clear()
	{
		DeleteResumeData();
		StateManager.Instance.Clear();
	}

	public static void DeleteResumeData(ErrorData error = null)
	{
		// With no error the resume data is always deleted; with an error, only when its action
		// type is ApplicationDecide.
		if (error == null || error.actionType == ErrorData.ActionType.ApplicationDecide)
		{
			TeamShowdownState.DeleteResumeData();
		}
	}
}
