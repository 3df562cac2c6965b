// Stand-in for HOTween (outside code that can't be had here): the callback and ease delegates.

namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();

		public delegate void TweenCallbackWParms(TweenEvent p_callbackData);

		/// <summary>An ease: time, start, change, duration, overshoot or amplitude, period.</summary>
		public delegate float EaseFunc(float t, float b, float c, float d, float overshootOrAmplitude, float period);
	}
}
