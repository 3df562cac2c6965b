/*
 * Moves a named Animation clip to a given time, clamped to the clip's length, and starts playback
 * if nothing is playing.
 */
using UnityEngine;

public class SeekAnimation : MonoBehaviour
{
	[SerializeField]
	private Animation _animation;

	[SerializeField]
	private string _clipName;

	private float length;

	private AnimationState animationState;

	private bool initialize;

	private void Initialize()
	{
		if (!initialize)
		{
			// The clip and its length are looked up once; a missing clip gives length 0, and then
			// every Seek returns false.
			animationState = _animation[_clipName];
			length = (animationState != null) ? animationState.length : 0f;
			initialize = true;
		}
	}

	public bool Seek(float time)
	{
		Initialize();

		bool result = false;
		if (0f < length && animationState != null)
		{
			// Only a time before the end returns true; a later time pins the clip at its end.
			if (time < length)
			{
				animationState.time = time;
				result = true;
			}
			else
			{
				animationState.time = length;
			}

			if (!_animation.isPlaying)
			{
				_animation.Play();
			}
		}
		return result;
	}
}
