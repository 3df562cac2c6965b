/*
 * Switches between the waiting, battle and result panels and forwards battle events to the battle
 * panel. SwitchUI sets up the next panel, hides the current one, then shows the next, holding the
 * Changing type in between so a second switch during a transition is refused. Setup hands the
 * battle controller to the waiting and result panels and hides all three. The icon update methods
 * act only on whichever of the waiting or result panels is current.
 */
using UnityEngine;


using Obtero.Models.State;
using Obtero.Models.Data;
using Obtero.Common;

using Beltelio.Scene;

public class DungeonUIController : EventStageUIController
{
	[Header("Controller")]
	[SerializeField] private DungeonWaitingUIController _waitUI;
	[SerializeField] private DungeonBattleUIController	_battleUI;
	[SerializeField] private DungeonResultUIController	_resultUI;

	/// <summary>
	/// Current panel: None before the first switch, Changing while a switch is pending.
	/// </summary>
	private DungeonSettings.UIType _uiType = DungeonSettings.UIType.None;
	public DungeonSettings.UIType uiType
	{
		get { return _uiType; }
	}

	public bool isPlayingResultAnimation
	{
		get { return _resultUI.isPlayingResultAnimation; }
	}

	public void Setup(DungeonBattleController controller)
	{
		_waitUI.SetController(controller);
		_resultUI.SetController(controller);

		_waitUI.Hide(null);
		_battleUI.Hide(null);
		_resultUI.Hide(null);
	}

	public override EventStageState GetState()
	{
		return DungeonLogic.GetState();
	}

	public void SwitchUI(DungeonSettings.UIType nextUIType)
	{
		// Switching to the current type becomes a fresh switch from None: nothing is hidden, and
		// the panel is set up and shown again.
		if (nextUIType == _uiType)
		{
			_uiType = DungeonSettings.UIType.None;
		}

		IDungeonUIController lastUI = null;
		IDungeonUIController nextUI = null;

		switch (_uiType)
		{
			case DungeonSettings.UIType.None:
				lastUI = null;
				break;
			case DungeonSettings.UIType.Waiting:
				lastUI = _waitUI;
				break;
			case DungeonSettings.UIType.Battle:
				lastUI = _battleUI;
				break;
			case DungeonSettings.UIType.Result:
				lastUI = _resultUI;
				break;
			// While a transition is pending the request is dropped with a warning.
			case DungeonSettings.UIType.Changing:
				Debug.LogWarning("UI is changing, cannot change to: " + nextUIType);
				return;
		}

		switch (nextUIType)
		{
			case DungeonSettings.UIType.Waiting:
				nextUI = _waitUI;
				break;
			case DungeonSettings.UIType.Battle:
				nextUI = _battleUI;
				break;
			case DungeonSettings.UIType.Result:
				nextUI = _resultUI;
				break;
			// None and Changing are not valid targets, leaving nextUI null so nothing changes.
			case DungeonSettings.UIType.None:
			case DungeonSettings.UIType.Changing:
				Debug.LogWarning("Invalid UI type");
				break;
		}

		// failed to change UI
		if (nextUI == null)
		{
			return;
		}

		Debug.Log("<color=yellow>Prev UI: " + _uiType + "</color>");

		_uiType = DungeonSettings.UIType.Changing;

		// Setup runs before the old panel hides, so the next panel is filled from the state first.
		nextUI.Setup();

		if (lastUI != null)
		{
			lastUI.Hide(() => {
				// The type becomes nextUIType only when the show callback runs; for the result
				// panel that is after its animation, so Changing lasts until then.
				nextUI.Show(() => {
					_uiType = nextUIType;
				});
			});
		}
		else
		{
			nextUI.Show(() => {
				_uiType = nextUIType;
			});
		}

		// May still log Changing when the show completes later.
		Debug.Log("<color=yellow>Next UI: " + _uiType + "</color>");
	}

	public void ShowResult()
	{
		SwitchUI(DungeonSettings.UIType.Result);
	}

	public void PlayerDamage(int damage)
	{
		_battleUI.PlayerDamage(damage);
	}

	public void PlayAddExpAnimation()
	{
		_battleUI.PlayAddExpAnimation();
	}

	public void SetAttackButton(bool isActive)
	{
		_battleUI.SetAttackButton(isActive);
	}

	public void UpdateProgressBar()
	{
		_battleUI.UpdateProgressBar();
	}

	public void UpdateChest(int dropItemGrade, int number = 1)
	{
		_battleUI.UpdateChest(dropItemGrade, number);
	}

	public void UpdateCheerAllyCount(bool allyIncreased)
	{
		_battleUI.UpdateCheerAllyCount(allyIncreased);
	}

	public override void UpdateAbilitySelectButtonIcon()
	{
		// Battle and None do nothing here.
		switch(_uiType)
		{
			case DungeonSettings.UIType.Waiting:
				_waitUI.UpdateAbilityIcon();
				break;
			case DungeonSettings.UIType.Result:
				_resultUI.challengeRoot.UpdateAbilityIcon();
				break;
		}
	}

	public void UpdateGameItemIcon()
	{
		switch (_uiType)
		{
			case DungeonSettings.UIType.Waiting:
				_waitUI.UpdateGameItem();
				break;
			case DungeonSettings.UIType.Result:
				_resultUI.challengeRoot.UpdateGameItem();
				break;
		}
	}

	public void UpdateBPUpCard()
	{
		switch (_uiType)
		{
			case DungeonSettings.UIType.Waiting:
				_waitUI.UpdateBPCardButton();
				break;
			case DungeonSettings.UIType.Result:
				_resultUI.challengeRoot.UpdateBPCard();
				break;
		}
	}

	public void PlayBpAnimation(int initBp, int finalBp, Vector3 bpPosition)
	{
		_battleUI.PlayBpAnimation(initBp, finalBp, bpPosition);
	}

	/// <summary>
	/// Refreshes the waiting panel whatever the current type.
	/// </summary>
	public void UpdateInfoByPolling()
	{
		_waitUI.UpdateBP();
		_waitUI.UpdateMemberInfo();
		_waitUI.UpdateBPCardButton();
		_waitUI.UpdateBPBreakMeter();
		_waitUI.UpdateHeroTime();
	}

	public void ShowBossHpGauge(int currentHp, int maxHp, int bossId)
	{
		_battleUI.ShowBossHpGauge(currentHp, maxHp, bossId);
	}

	public void UpdateBossHpTo(int currentHp)
	{
		_battleUI.UpdateBossHpTo(currentHp);
	}

	public void UpdateBossHpBy(int damage)
	{
		_battleUI.UpdateBossHpBy(damage);
	}

	public void HideBossHpGauge(bool isInstantly)
	{
		_battleUI.HideBossHpGauge(isInstantly);
	}

	public void SetPauseButton(bool isEnable)
	{
		_battleUI.SetPauseButton(isEnable);
	}
}
