// Stand-in for HOTween (outside code that can't be had here): the enums the game names.

namespace Holoville.HOTween
{
	/// <summary>The eases the game asks for (Linear first, so an unset field means Linear).</summary>
	public enum EaseType
	{
		Linear,
		EaseInSine,
		EaseOutSine,
		EaseInOutSine,
		EaseOutQuad,
		EaseInCubic,
		EaseOutCubic,
		EaseInOutCubic,
		EaseOutQuart,
		EaseInOutQuart,
		EaseInQuint,
		EaseOutQuint,
		EaseInExpo,
		EaseOutExpo,
		EaseInOutExpo,
		EaseInCirc,
		EaseOutCirc,
		EaseInBack,
		EaseOutBack,
		EaseInOutBack,
		EaseOutElastic
	}

	/// <summary>How a looping tween starts its next cycle.</summary>
	public enum LoopType
	{
		Restart,
		Yoyo
	}

	/// <summary>Which clock drives a tween.</summary>
	public enum UpdateType
	{
		Update,
		TimeScaleIndependentUpdate
	}

	/// <summary>How a path tween goes through its points.</summary>
	public enum PathType
	{
		Linear,
		Curved
	}
}
