/*
 * Switches the cycling screen between its waiting, game and result views and records which one is
 * showing in uiType. Setup activates all three views, then uses the game status in CyclingState to
 * set up the matching view and exit the other two. Each switch sets uiType to Changing and
 * prepares the next view. It then subscribes to the current view's exit-complete event to start
 * the next view's show, and only after that triggers the exit. uiType therefore takes its new
 * value only when the show finishes. The other methods forward calls to the view that owns the
 * control.
 */
using Obtero.Models.Data;
using Obtero.Models.State;
using UnityEngine;

public class CyclingUIController : EventStageUIController
{
	public enum UIType
	{
		None,
		Waiting,
		Game,
		Result,
		/// <summary>
		/// Marks a view switch still in progress; set at the start of every transition.
		/// </summary>
		Changing = 9999
	}

	[SerializeField]
	private CyclingWaitingUIController _waitingUI;

	[SerializeField]
	private CyclingGameUIController _gameUI;

	[SerializeField]
	private CyclingResultUIController _resultUI;

	[SerializeField]
	private GameObject _shield;

	private CyclingState _state;

	public UIType uiType
	{
		get;
		set;
	}

	public override void Awake()
	{
		base.Awake();
		// as the prefab held them: the waiting, game and result views with their meters and boards, deeper than the placeholders reach
		_waitingUI = FromPrefab(_waitingUI);
		_gameUI = FromPrefab(_gameUI);
		_resultUI = FromPrefab(_resultUI);
	}

	public void Setup()
	{
		uiType = UIType.None;
		_waitingUI.gameObject.SetActive(true);
		_gameUI.gameObject.SetActive(true);
		_resultUI.gameObject.SetActive(true);
		_waitingUI.SetupCutieFace();
		_resultUI.SetupCutieFace();
		_state = CyclingLogic.GetState();
		// Enter and PrepareStart show the waiting view, Start the game view and Complete the
		// result view; any other status sets none of them up.
		switch (_state.userCycling.gameStatus)
		{
		case UserCyclingData.GameStatus.Enter:
		case UserCyclingData.GameStatus.PrepareStart:
			_gameUI.ExitStatus();
			_resultUI.ExitStatus();
			_waitingUI.Setup();
			break;
		case UserCyclingData.GameStatus.Start:
			_waitingUI.ExitStatus();
			_resultUI.ExitStatus();
			_gameUI.Setup();
			break;
		case UserCyclingData.GameStatus.Complete:
			_waitingUI.ExitStatus();
			_gameUI.ExitStatus();
			_resultUI.Setup();
			break;
		}
	}

	public override EventStageState GetState()
	{
		return CyclingLogic.GetState();
	}

	public void StartShow()
	{
		uiType = UIType.Changing;
		_waitingUI.StartShow(delegate
		{
			uiType = UIType.Waiting;
		});
	}

	public void StartGame()
	{
		uiType = UIType.Changing;
		_gameUI.Setup();
		// The handler is attached before ExitStatus so it is in place when the exit finishes.
		_waitingUI.onExitActionComplete += delegate
		{
			_gameUI.StartShow(delegate
			{
				uiType = UIType.Game;
			});
		};
		_waitingUI.ExitStatus();
	}

	public void ShowResult()
	{
		uiType = UIType.Changing;
		_resultUI.Setup();
		_gameUI.onExitActionComplete += delegate
		{
			_resultUI.StartShow(delegate
			{
				uiType = UIType.Result;
			});
		};
		_gameUI.ExitStatus();
	}

	public void BackToEventTop()
	{
		uiType = UIType.Changing;
		_waitingUI.Setup();
		_resultUI.onExitActionComplete += delegate
		{
			_waitingUI.RestartShow(delegate
			{
				uiType = UIType.Waiting;
			});
		};
		_resultUI.ExitStatus();
	}

	public void RestartGame()
	{
		uiType = UIType.Changing;
		_gameUI.Setup();
		_resultUI.onExitActionComplete += delegate
		{
			_gameUI.StartShow(delegate
			{
				uiType = UIType.Game;
			});
		};
		_resultUI.ExitStatus();
	}

	public void EnableJumpButton()
	{
		_gameUI.ChangeJumpButtonStatus(true);
	}

	public void UnableJumpButton()
	{
		_gameUI.ChangeJumpButtonStatus(false);
	}

	/// <summary>
	/// Disables the jump button now and re-enables it after delay seconds through Invoke by method
	/// name.
	/// </summary>
	public void UnableJumpButton(float delay)
	{
		_gameUI.ChangeJumpButtonStatus(false);
		Invoke("EnableJumpButton", delay);
	}

	public void UpdateScore(int point)
	{
		_gameUI.UpdateScore(point);
	}

	public void GetItem(Vector3 position)
	{
		_gameUI.GetItem(position);
	}

	public void UpdateDistance(float percent)
	{
		// Clamps to 0..1: 1.2 becomes 1 and -0.1 becomes 0.
		percent = Mathf.Min(1f, percent);
		percent = Mathf.Max(0f, percent);
		_gameUI.UpdateDistance(percent);
	}

	public void UpdateInfo()
	{
		_waitingUI.UpdateInfo();
	}

	public void PauseWaiting()
	{
		_waitingUI.PauseGame();
	}

	public void ResumeWaiting()
	{
		_waitingUI.ResumeGame();
	}

	public void UpdateLPCardAmount()
	{
		_waitingUI.UpdateLPCardAmount();
	}

	public void UpdateLoveCardTimer()
	{
		_waitingUI.UpdateLoveCardTimer();
	}

	public void ShowShield()
	{
		_shield.SetActive(true);
	}

	public void HideShield()
	{
		_shield.SetActive(false);
	}

	public void ChangePauseButtonStatus(bool enable)
	{
		_gameUI.ChangePauseButtonStatus(enable);
	}

	public void HideGameDistance()
	{
		_gameUI.HideDistance();
	}

	public bool IsPauseButtonEnable()
	{
		return _gameUI.IsPauseButtonEnable();
	}

	public void UpdateGoldHeartStageViwer()
	{
		_waitingUI.UpdateGoldHeartStageViwer(false);
	}

	public override void Format()
	{
		base.Format();
		_state = null;
	}

	/// <summary>
	/// The amulet state is read from the waiting and result views separately.
	/// </summary>
	public bool IsAmuetEnabledForWaiting()
	{
		return _waitingUI.IsAmuletEnabled();
	}

	public bool IsAmuletEnabledForResult()
	{
		return _resultUI.IsAmuletEnabled();
	}

	public void SwitchAmuletForWaiting()
	{
		_waitingUI.SwitchAmulet();
	}

	public void SwitchAmuletForResult()
	{
		_resultUI.SwitchAmulet();
	}
}
