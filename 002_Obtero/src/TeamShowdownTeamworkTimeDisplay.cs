/*
 * Copies the shared showdown state's formatted teamwork remaining-time text into a number image on
 * each call.
 */
using Obtero.Models.State;
using UnityEngine;

public class TeamShowdownTeamworkTimeDisplay : Beltelio.Scene.BaseScript
{
	[SerializeField]
	private NumberImage _remainTime;

	public void UpdateRemainTime()
	{
		TeamShowdownState state = TeamShowdownLogic.GetState ();
		string text = state.GetTeamworkRemainTimeText ();
		_remainTime.SetNumberFormat (text);
	}
}
