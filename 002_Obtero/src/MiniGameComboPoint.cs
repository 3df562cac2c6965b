/*
 * Displays a combo score number that pops in with a shake and then flies to a target point. Awake
 * records the starting local position, so every Show puts the point back there before shaking it.
 * Shoot tweens the point away and reports isPlaying as true until the tween finishes and the
 * object deactivates itself.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Beltelio;
using Beltelio.Scene;

public class MiniGameComboPoint : BaseScript
{
	[SerializeField]
	private NumberImage				_numberImage = null;
	
	private MotionObject			_motion = null;
	private Vector3					_defaultPosition = Vector3.zero;
	private bool					_isPlaying = false;

	/// <summary>
	/// Fetches the component when the cached field is still null.
	/// </summary>
	private MotionObject			motion
	{
		get
		{
			if (_motion == null)
			{
				_motion = gameObject.GetComponent<MotionObject>();
			}
			return _motion;
		}
	}
	
	public bool isPlaying
	{
		get
		{
			return _isPlaying;
		}
	}

	public override void Awake()
	{
		base.Awake();
		_motion = gameObject.GetComponent<MotionObject>();
		_defaultPosition = transform.localPosition;
	}

	public void Setup(int point)
	{
		_numberImage.SetNumber(point);
	}
	
	public void Show()
	{
		transform.localPosition = _defaultPosition;
		motion.Setup();
		motion.Shake(20f, null, 0.1f);
	}
	
	public void Shoot(Vector3 position)
	{
		_isPlaying = true;
		// Tweens the world position, so the target is a world-space point, over 0.2 seconds; the
		// next Show restores the saved local position.
		HOTween.To(transform, 0.2f, new TweenParms()
			.Prop("position", position)
			.Ease(EaseType.EaseInCubic)
			.OnComplete(new TweenDelegate.TweenCallback(() => {
				_isPlaying = false;
				gameObject.SetActive(false);
			}))
		);
	}
}
