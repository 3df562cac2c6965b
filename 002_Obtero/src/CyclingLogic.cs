/*
 * Static helpers that run a cycling session against the server and keep its progress in one
 * CyclingState held by StateManager. GetState creates that state on first use, and Setup fills in
 * the event, player and practice. Enter, PrepareStart and Complete then call the cycling service
 * in that order, and each needs the event id. PrepareStart saves resume data once the run has
 * started, Complete deletes it, and RestoreStateFromResumeData brings a started run back. Errors
 * pass through CheckError, which shows a dialog for a set of known ids and leaves the rest to the
 * shared handler.
 */
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using System;

public class CyclingLogic
{
	public delegate void SuccessDelegate();

	public delegate void FailureDelegate(Metadata meta);

	public static void Setup(int eventId, PlayerLargeData playerData, int practiceId)
	{
		CyclingState state = GetState();
		state.eventId = eventId;
		state.player = playerData;
		state.practiceId = practiceId;
	}

	public static CyclingState GetState()
	{
		// Lazily creates and registers the state, so callers share one instance until StateManager
		// is cleared.
		CyclingState state = StateManager.Instance.GetState<CyclingState>();
		if (state == null)
		{
			state = new CyclingState();
			StateManager.Instance.SetState(state);
		}
		return state;
	}

	public static void Enter(SuccessDelegate onSuccess, FailureDelegate onFailure)
	{
		CyclingState state = GetState();
		// With no player object, any stored playerId is kept.
		if (state.player != null)
		{
			state.playerId = state.player.id;
		}
		// Without an event id or player id, nothing is sent: the state and resume data are cleared
		// and a client error is reported.
		if (!state.eventId.HasValue || !state.playerId.HasValue)
		{
			Clear();
			Metadata clientError = Metadata.CreateError(ErrorData.ErrorId.ClientError);
			if (onFailure != null)
			{
				onFailure(clientError);
			}
		}
		else
		{
			CyclingService service = CyclingServiceGenerated.New();
			service.Enter(state.eventId.Value, state.practiceId, state.playerId.Value, delegate
			{
				// gameStatus becomes Enter only on success; onSuccess must not be null, while
				// onFailure may be.
				state.userCycling.gameStatus = UserCyclingData.GameStatus.Enter;
				onSuccess();
			}, delegate(Metadata meta)
			{
				if (onFailure != null)
				{
					onFailure(meta);
				}
			});
		}
	}

	public static void SafeClear()
	{
		// The cycling state is read before Clear so its event-unlock practices can be copied into
		// the practice state afterwards.
		CyclingState state = GetState();
		Clear();
		Obtero.Models.State.PracticeState practiceState = PracticeServiceGenerated.New().GetState();
		practiceState.eventUnlockPractices = state.cyclingInfo.eventUnlockPractices;
	}

	public static void Clear()
	{
		DeleteResumeData();
		StateManager.Instance.Clear();
	}

	public void UpdateInfo(bool showLoading, SuccessDelegate onSuccess, FailureDelegate onFailure)
	{
	}

	public static void DeleteResumeData(ErrorData error = null)
	{
		// No error, or an error whose action type is ApplicationDecide, deletes the saved resume
		// data; any other error keeps it.
		if (error == null || error.actionType == ErrorData.ActionType.ApplicationDecide)
		{
			CyclingState.DeleteResumeData();
		}
	}

	public static void BackScene()
	{
		Type previousMainScene = Beltelio.Singleton<SceneManager>.Instance.previousMainScene;
		// With no previous main scene, or the cycling main scene itself, this clears and goes to
		// My Page; from practice select it keeps the unlock practices through SafeClear and
		// reopens the special-area list; otherwise it clears and pops back.
		if ((object)previousMainScene == null || (object)previousMainScene == typeof(CyclingMainScene))
		{
			Clear();
			Beltelio.Singleton<SceneManager>.Instance.ChangeScene<MyPageScene>();
		}
		else if ((object)previousMainScene == typeof(PracticeSelectScene))
		{
			SafeClear();
			PracticeListScene.SceneParam sceneParam = new PracticeListScene.SceneParam();
			sceneParam.areaType = AreaLargeData.AreaType.Special;
			sceneParam.isResetList = true;
			Beltelio.Singleton<SceneManager>.Instance.ChangeScene<PracticeSelectScene>(sceneParam);
		}
		else
		{
			Clear();
			Beltelio.Singleton<SceneManager>.Instance.BackScene();
		}
	}

	public static bool CheckError(ErrorData error)
	{
		// Returns true only when it shows a dialog; null errors and unlisted ids return false, and
		// HandleError then hands them to SystemMessageManager.
		if (error == null)
		{
			return false;
		}
		Action action = null;
		switch (error.errorId)
		{
		case ErrorData.ErrorId.PracticeCantSyncAmulet:
		case ErrorData.ErrorId.EventOutOfDate:
		case ErrorData.ErrorId.EventUnderMaintenance:
		case ErrorData.ErrorId.MiniGameExpired:
			// These ids end the run: closing the dialog calls BackScene.
			action = delegate
			{
				BackScene();
			};
			break;
		case ErrorData.ErrorId.CyclingCutieChanged:
			action = delegate
			{
				// A cutie change sends the UI scene back to its top, which needs an active
				// CyclingUIScene.
				CyclingUIScene activeScene = Beltelio.Singleton<SceneManager>.Instance.GetActiveScene<CyclingUIScene>();
				activeScene.ReturnTop(true);
			};
			break;
		default:
			return false;
		}
		if (action == null && error != null && error.actionType == ErrorData.ActionType.ApplicationDecide)
		{
			action = new Action(BackScene);
		}
		// The server's message is shown under a localized title, and the chosen action runs on OK.
		Beltelio.Singleton<SystemMessageManager>.Instance.OpenDialog(Localization.instance.Get("error_title"), error.message, SystemMessageManager.DialogButtonType.Ok, action);
		return true;
	}

	public static void HandleError(Metadata meta)
	{
		if (!CheckError(meta.error))
		{
			Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(meta);
		}
	}

	public static void PrepareResume(SuccessDelegate onSuccess, FailureDelegate onFailure)
	{
		CyclingState state = GetState();
		// Only a run already in Start status can resume; any other status deletes the resume data
		// and fails with a generic error.
		if (state.userCycling.gameStatus == UserCyclingData.GameStatus.Start)
		{
			onSuccess();
		}
		else
		{
			DeleteResumeData();
			onFailure(Metadata.CreateError());
		}
	}

	public static bool RestoreStateFromResumeData()
	{
		CyclingState cyclingState = CyclingState.RestoreFromResumeData();
		if (cyclingState == null)
		{
			return false;
		}
		// Saved data in any status other than Start is deleted and ignored; a valid run replaces
		// all states.
		if (cyclingState.userCycling.gameStatus != UserCyclingData.GameStatus.Start)
		{
			DeleteResumeData();
			return false;
		}
		StateManager.Instance.Clear();
		StateManager.Instance.SetState(cyclingState);
		return true;
	}

	public static void PrepareStart(SuccessDelegate onSuccess, FailureDelegate onFailure)
	{
		Task<object> task = new Task<object>();
		task.Add(delegate(Task<object>.Callbacks callbacks, object lastResult)
		{
			CyclingService prepareService = CyclingServiceGenerated.New();
			CyclingState prepareState = GetState();
			// eventId and abilityType must have values here, or reading Value throws.
			prepareService.PrepareStart(prepareState.eventId.Value, prepareState.practiceId, prepareState.abilityType.Value, prepareState.cutieId, prepareState.IsAmuletEnabled, delegate
			{
				callbacks.onFinish(Metadata.CreateSuccess());
			}, delegate(Metadata meta)
			{
				callbacks.onFinish(meta);
			});
		});
		task.Add(delegate(Task<object>.Callbacks callbacks, object lastResult)
		{
			CyclingService cyclingService = CyclingServiceGenerated.New();
			CyclingState state = GetState();
			cyclingService.Start(state.eventId.Value, state.userCycling.token, delegate
			{
				// Resume data is saved only after the server confirms the start.
				state.SaveResumeInitialData();
				state.SaveResumeData();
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
				onSuccess();
			}
			else
			{
				// On failure, whether resume data is deleted depends on the error, as
				// DeleteResumeData decides.
				DeleteResumeData(task.LastMetadata.error);
				onFailure(task.LastMetadata);
			}
		});
		task.Start();
	}

	public static void Complete(SuccessDelegate onSuccess, FailureDelegate onFailure)
	{
		CyclingService cyclingService = CyclingServiceGenerated.New();
		CyclingState state = GetState();
		cyclingService.Complete(state.eventId.Value, state.userCycling.token, state.matchPoint, state.matchRawPoint, state.cyclingInfo.acquireItems, state.cyclingInfo.isPerfectRun, state.IsAmuletEnabled, delegate
		{
			// Success always deletes resume data; failure deletes it only as DeleteResumeData
			// decides for that error.
			CyclingState.DeleteResumeData();
			onSuccess();
		}, delegate(Metadata meta)
		{
			DeleteResumeData(meta.error);
			onFailure(meta);
		});
	}
}
