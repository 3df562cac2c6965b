/*
 * Shows the boss-hunting remaining time. It is read from the CorpsLogic state on Show and again
 * each time UpdateRemainTime is called.
 */
using Beltelio.Scene;
using Obtero.Models.State;
using UnityEngine;

public class CorpsBossHuntingTime : BaseScript
{
	[SerializeField]
	private NumberImage _remainTime;

	public void Show()
	{
		gameObject.SetActive(true);

		UpdateRemainTime();
	}

	public void UpdateRemainTime()
	{
		CorpsState state = CorpsLogic.GetState();
		var timeText = state.GetBossHuntingRemainTimeText();

		_remainTime.SetNumberFormat(timeText);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
