/*
 * Start button that shows the stamina cost and turns its tap collider, pulse animation and button
 * effect on or off together; the teamwork flag from PlayEffect is reused when tapping is enabled
 * again.
 */
using UnityEngine;

public class TeamShowdownStartButton : Beltelio.Scene.BaseScript
{
	[SerializeField]
	private Collider _collider;
	[SerializeField]
	private Animation _animation;
	[SerializeField]
	private NumberImage _needPhysical;

	[SerializeField]
	private TeamShowdownVsButtonEffect _buttonEffect;

	private bool _isTeamwork;

	public void Setup(int needPhysical)
	{
		// The cost is shown negated, so a cost of 10 displays as -10.
		_needPhysical.number = -needPhysical;
		_buttonEffect.Setup();
	}

	public void CanTap(bool canTap)
	{
		_collider.enabled = canTap;
		if (canTap)
		{
			_animation.Play();		// ボタンのアニメ開始
			PlayEffect(_isTeamwork);	// NPCならバフのキラキラ開始
		}
		else
		{
			_animation.Stop();
			_buttonEffect.Stop();
			// Scale is reset to one after the animation stops.
			transform.localScale = UnityEngine.Vector3.one;
		}
	}

	public void PlayEffect(bool isTeamwork)
	{
		_isTeamwork = isTeamwork;
		// The effect plays only while the button is tappable; otherwise the flag is just stored
		// for CanTap.
		if (_collider.enabled)
		{
			_buttonEffect.Play(!isTeamwork);	// NPCならバフのキラキラを開始する
		}		
	}
}
