/// <summary>
/// Plays the ResultDrawAnimaton clip through the inherited CoPlayAnimation, which is given the
/// caller's callback.
/// </summary>
public class ResultDrawAnimaton : ChildEffectGameAnimation
{
	private OnBaseGameAnimationComplete _callback;

	public override void Play(OnBaseGameAnimationComplete callback, params object[] args)
	{
		base.Play(callback, args);
		_callback = callback;
		StartCoroutine(CoPlayAnimation(_callback, "ResultDrawAnimaton"));
	}
}
