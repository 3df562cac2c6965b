/// <summary>
/// Plays the ResultLoseAnimaton clip through the inherited CoPlayAnimation, which is given the
/// caller's callback.
/// </summary>
public class ResultLoseAnimaton : ChildEffectGameAnimation
{
	private OnBaseGameAnimationComplete _callback;

	public override void Play(OnBaseGameAnimationComplete callback, params object[] args)
	{
		base.Play(callback, args);
		_callback = callback;
		StartCoroutine(CoPlayAnimation(_callback, "ResultLoseAnimaton"));
	}
}
