/*
 * Shows a skill's signed number: positive values in red with the up sound, negative in blue with
 * the down sound, counting from 0 to the value over 0.3 s while an Animation clip plays, then
 * invoking the callback. Zero shows nothing and calls back at once.
 */
using UnityEngine;
using Beltelio.Scene;

public class UseSkillNumber : BaseScript
{

	public delegate void OnCompleteDelegate();

	[SerializeField]
	private NumberImage _number;

	private const float _tweenTime = 0.3f;

	private int _value;
	private OnCompleteDelegate _callback;

	public override void Init()
	{
		base.Init();
		_number.gameObject.SetActive(false);
	}

	public void Setup(int value)
	{
		// Only selects the digit prefix; zero leaves the previous prefix in place.
		if (value > 0)
		{
			_number.numberPrefixName = "skill_num_red_";
		}
		else if (value < 0)
		{
			_number.numberPrefixName = "skill_num_blue_";
		}
	}

	public void Play(int value, OnCompleteDelegate callback)
	{
		_value = value;
		_callback = callback;


		if (value == 0)
		{
			if (callback != null)
			{
				callback();
			}
			return;
		}
		_number.gameObject.SetActive(true);

		if (value > 0)
		{
			SoundManager.Instance.PlaySE(SeId.GameSkillUp);
			_number.numberPrefixName = "skill_num_red_";
		}
		else if (value < 0)
		{
			SoundManager.Instance.PlaySE(SeId.GameSkillDown);
			_number.numberPrefixName = "skill_num_blue_";
		}

		// Counting starts at 0, so for example -5 tweens from 0 to -5 while the down clip plays.
		_number.number = 0;
		Holoville.HOTween.HOTween.To(_number, _tweenTime,
																				new Holoville.HOTween.TweenParms().
																				Prop("number", new PlugLong(value)));

		StartCoroutine(CoPlayAnimation());
	}

	System.Collections.IEnumerator CoPlayAnimation()
	{
		var animation = this.GetComponent<Animation>();

		if (_value < 0)
		{
			animation.Play("UseSkillNumberDownAnimation");
		}
		else
		{
			animation.Play("UseSkillNumberUpAnimation");
		}

		// Polls at the end of each frame; the callback waits for the clip to stop, not for the 0.3
		// s number tween.
		while (animation.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}

		if (_callback != null)
		{
			_callback();
		}
	}
}
