/*
 * Animates the EXP bar toward the current EXP in the dungeon state. When the base meter overflows,
 * OnOverLimit restarts from zero against the next level's requirement and fires the level-up
 * callback. If EXP remains, it animates again, so each overflow adds one more step and several
 * level-ups run as a chain.
 */
using UnityEngine;

using Obtero.Models.State;
using Obtero.Models.Data;

public class DungeonExpMeter : Meter
{
	[SerializeField]
	private UILabel _currentExpLabel;

	[SerializeField]
	private UILabel _maxExpLabel;
	[SerializeField]
	private UISlider _expSlider;

	private System.Action _onLevelUp = null;

	/// <summary>
	/// Read fresh on each access, so every animation targets the EXP in the state at the time of
	/// the call.
	/// </summary>
	private int _finalExp
	{
		get
		{
			return DungeonLogic.GetState().tempDungeonPlayer.currentExp;
		}
	}

	[SerializeField]
	private float _time = 0.3f;

	public void Setup(int curExp, int maxExp, System.Action onLevelUp)
	{
		Setup(curExp, maxExp);
		UpdateExpGauge();
		_maxExpLabel.text = "/" + max;
		_onLevelUp = onLevelUp;
	}

	public void PlayAddExpAnimation()
	{
		ChangeInTime(_finalExp, null ,_time);
		Debug.Log("<color='green'>Final Player EXP;</color> " + _finalExp);
	}

	protected override void OnOverLimit()
	{
		iTween.Stop(gameObject);

		var dungeonState = DungeonLogic.GetState();

		number = 0;
		max = dungeonState.tempDungeonPlayer.totalExpToNextLevel;
		UpdateExpGauge();
		_maxExpLabel.text = "/" + max;
		// When the stored EXP is 0, the chain ends on an empty bar.
		if (_finalExp > 0)
		{
			PlayAddExpAnimation();
		}

		if (_onLevelUp != null)
		{
			_onLevelUp();
		}
	}

	protected override void OnChangeUpdate(float exp)
	{
		base.OnChangeUpdate(exp);
		UpdateExpGauge();
	}

	private void UpdateExpGauge()
	{
		_currentExpLabel.text = ((int)number) + string.Empty;
		_expSlider.value = percent;
	}
}
