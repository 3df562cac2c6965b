/*
 * Pressing passes the start tap to the gauge animation manager and hides this object.
 */
using UnityEngine;
using DG.Tweening;

public class AbilityUpStartTap : Beltelio.Scene.BaseScript
{
	[SerializeField]
	AbilityGaugeAnimationManager _animationManager;

	public void OnPress(bool isPress)
	{
		if(isPress)
		{
			_animationManager.StartTap();
			gameObject.SetActive(false);
		}
	}
}
