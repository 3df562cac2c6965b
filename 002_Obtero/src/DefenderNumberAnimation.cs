/*
 * Shows a defender's name and number filled in from the SetUp arguments. Play then runs the base
 * class coroutine for the "DefenderNumber" clip and passes it the completion callback.
 */
using UnityEngine;
using Obtero.Logic;

public class DefenderNumberAnimation : SpeedScaleAnimation
{
	[SerializeField]
	private NumberImage _number;

	[SerializeField]
	private UILabel _name;

	private BaseGameAnimation.OnBaseGameAnimationComplete _callback;

	public override void SetUp(params object[] args)
	{
		base.SetUp(args);

		// Expects args[0] to be the name string and args[1] the int number. With fewer than two
		// arguments the labels keep their earlier values. The number starts at zero scale, so it
		// stays invisible until something scales it up.
		if (args.Length > 1)
		{
			string name = (string)args[0];
			int number = (int)args[1];

			_name.text = name;
			_number.SetNumber(number);
			this._number.gameObject.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
		}
	}

	/// <summary>
	/// 実行
	/// </summary>
	public override void Play(BaseGameAnimation.OnBaseGameAnimationComplete callback, params object[] args)
	{
		base.Play(callback, args);

		_callback = callback;
		StartCoroutine(CoPlayAnimation(_callback, "DefenderNumber"));
	}
}
