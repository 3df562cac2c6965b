/*
 * Plays a clip on the object's Animation at the shared static timeScale and calls back once the
 * Animation stops playing.
 */
using System.Collections;

using UnityEngine;

public class SpeedScaleAnimation : BaseGameAnimation
{
	[SerializeField]
	private Animation _animation;

	private	static	float	_timeScale	= 1.0f;
	public	static	float	timeScale	{
		get{ return _timeScale;	}
		set{
			_timeScale	= value;
			// A zero or negative value becomes 100, so such a setting makes clips play at 100x
			// speed instead of freezing or reversing.
			if ( _timeScale <= 0f ) {
				_timeScale	= 100.0f;
			}
		}
	}
	public override void Awake()
	{
		// as the prefab file filled: the clips played on this object's own Animation, the one CoPlayAnimation waits on
		_animation = GetComponent<Animation>() ?? gameObject.AddComponent<Animation>();
		base.Awake();
	}

	public IEnumerator CoPlayAnimation(OnBaseGameAnimationComplete callback, string clipName)
	{
		var animationParam = _animation.PlayQueued(clipName, QueueMode.PlayNow);
		if (animationParam != null)
		{
			animationParam.speed = timeScale;
		}

		var animationComponent = GetComponent<Animation>();
		while (animationComponent.isPlaying)
		{
			yield return 0;
		}

		if (callback != null)
		{
			callback();
		}
	}
}
