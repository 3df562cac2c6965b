/*
 * Walks one crowd avatar across the screen: Move puts it back at the position it had in Awake,
 * plays the named animation clip and tweens it linearly by the given offset over the given time,
 * returning the tween so callers can wait for it.
 */
using Holoville.HOTween;
using System.Collections.Generic;
using UnityEngine;

public class StartMobCrowdAvatarController : Beltelio.Scene.BaseScript
{
	private Tweener _tweener;

	private Vector3 _defaultPosition;
	private List<DepthSetting> _depthSettings;

	public Tweener Move(Vector3 position, float time, string animationName)
	{
		// Resetting first makes every walk start from the same place, so repeated calls do not
		// drift further each time.
		this.transform.localPosition = this._defaultPosition;

		this.gameObject.GetComponent<Animation>().Play(animationName);

		this._tweener = HOTween.To(this.transform, time,
			new TweenParms()
				.Prop("localPosition", position + this._defaultPosition)
				.Ease(EaseType.Linear));

		return this._tweener;
	}

	public override void Awake()
	{
		base.Awake();
		this._defaultPosition = this.transform.localPosition;
	}

	/// <summary>
	/// 上下関係
	/// </summary>
	public class DepthSetting
	{
		public int instanceID;
		public UIWidget widget;
		public int depth;
		public DepthSetting(int instanceID, UIWidget widget,int depth)
		{
			this.instanceID = instanceID;
			this.widget = widget;
			this.depth = depth;
		}

	}
}
