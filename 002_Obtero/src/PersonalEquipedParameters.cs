/*
 * Shows a player's equipped ability numbers as either four fielder values or four pitcher values,
 * switching between two groups of PersonalProfileParameter widgets by position. Awake puts zeros
 * in place and shows the fielder group, but only if SetParameter has not already run; the
 * _setAlready flag lets an earlier SetParameter call keep its values. SetParameter fills the
 * active group and, when given a non-negative stamina, colours each of that group's four values
 * with a stamina penalty. Clear zeroes all eight values and leaves group visibility as it is.
 */
using static Obtero.Const;
using Obtero.Models;
using Obtero.Models.Data;
using UnityEngine;

public class PersonalEquipedParameters : Beltelio.Scene.BaseScript
{
	#region Serialized Fields

	[SerializeField]
	private GameObject _fielderParameterGroup;

	[SerializeField]
	private PersonalProfileParameter _power;

	[SerializeField]
	private PersonalProfileParameter _meet;

	[SerializeField]
	private PersonalProfileParameter _run;

	[SerializeField]
	private PersonalProfileParameter _fielding;

	[SerializeField]
	private GameObject _pitcherParameterGroup;

	[SerializeField]
	private PersonalProfileParameter _velocity;

	[SerializeField]
	private PersonalProfileParameter _controll;

	[SerializeField]
	private PersonalProfileParameter _breakingBall;

	[SerializeField]
	private PersonalProfileParameter _pitcherFielding;

	#endregion Serialized Fields

	/// <summary>
	/// Set by SetParameter so that a later Awake does not overwrite real values with placeholder
	/// zeros.
	/// </summary>
	private bool _setAlready = false;

	public override void Awake()
	{
		base.Awake();

		if(_setAlready) {
			return;
		}

		_fielderParameterGroup.SetActive(true);
		_pitcherParameterGroup.SetActive(false);

		// 能力値が見えていると困るので仮値を入れておく
		_velocity.SetNumber(0);
		_controll.SetNumber(0);
		_breakingBall.SetNumber(0);

		_power.SetNumber(0);
		_meet.SetNumber(0);
		_run.SetNumber(0);
		_fielding.SetNumber(0);
	}

	public void SetParameter(FieldingPositionType position, AbilityEntity ability, int stamina = -1)
	{
		_setAlready = true;

		if(position == FieldingPositionType.Pitcher) {
			_fielderParameterGroup.SetActive(false);
			_pitcherParameterGroup.SetActive(true);
			_velocity.SetNumber(ability.velocity);
			_controll.SetNumber(ability.control);
			_breakingBall.SetNumber(ability.breakingBall);
			_pitcherFielding.SetNumber(ability.fielding);

			// The default stamina of -1 skips the penalty colouring; 0 and above go to each
			// widget's SetPenalty.
			if(0 <= stamina) {
				_velocity.SetPenalty(stamina);
				_controll.SetPenalty(stamina);
				_breakingBall.SetPenalty(stamina);
				_pitcherFielding.SetPenalty(stamina);
			}
		} else { // 野手
			_fielderParameterGroup.SetActive(true);
			_pitcherParameterGroup.SetActive(false);
			_power.SetNumber(ability.power);
			_meet.SetNumber(ability.meet);
			_run.SetNumber(ability.run);
			// ability.fielding feeds both layouts, but each layout shows it in its own widget.
			_fielding.SetNumber(ability.fielding);

			if(0 <= stamina) {
				_power.SetPenalty(stamina);
				_meet.SetPenalty(stamina);
				_run.SetPenalty(stamina);
				_fielding.SetPenalty(stamina);
			}
		}
	}

	public void Clear()
	{
		// 能力値が見えていると困るので仮値を入れておく
		_velocity.SetNumber(0);
		_controll.SetNumber(0);
		_breakingBall.SetNumber(0);
		_pitcherFielding.SetNumber(0);
		_power.SetNumber(0);
		_meet.SetNumber(0);
		_run.SetNumber(0);
		_fielding.SetNumber(0);
	}
}
