/*
 * Fronts the start screen animation: Setup picks the normal or the tutorial StartAnimationBase,
 * and later calls are forwarded to that one while progress also goes to the shared loading
 * display. Setup must run before Play, LoadingStart, SetProgress or Stop, since those use the
 * animation it selects.
 */
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using UnityEngine;

public class StartAnimation : BaseScript
{
	public enum AnimationType
	{
		Normal,
		Tutorial
	}

	public delegate void OnCompleteDelegate();

	[SerializeField] private StartAnimationBase _startNormalAnimation;
	[SerializeField] private StartAnimationBase _startTutorialAnimation;
	[SerializeField] private StartLodingAnimation _startLodingAnimation;
	[SerializeField] private Animation _logoAnimation;

	private StartAnimationBase _currentAnimation;
	private AnimationType _animationType;

	public override void Awake()
	{
		// The scene file pointed these at the normal and the tutorial start animation, not the fields' bare StartAnimationBase.
		if (!(_startNormalAnimation is StartNormalAnimation)) _startNormalAnimation = Instantiate(Resources.Load<StartNormalAnimation>("StartNormalAnimation"), transform);
		if (!(_startTutorialAnimation is StartTutorialAnimation)) _startTutorialAnimation = Instantiate(Resources.Load<StartTutorialAnimation>("StartTutorialAnimation"), transform);
		base.Awake();
	}

	public void Setup(AnimationType animationType, OnCompleteDelegate callback)
	{
		this._animationType = animationType;

		switch (_animationType)
		{
			case AnimationType.Normal:
				this._currentAnimation = this._startNormalAnimation;
				break;
			case AnimationType.Tutorial:
				this._currentAnimation = this._startTutorialAnimation;
				break;
		}

		this._currentAnimation.Setup(callback);
	}

	public void Play()
	{
		this._currentAnimation.Play();
	}

	public void LoadingStart()
	{
		this._currentAnimation.LoadingStart();
	}

	public void SetProgress(float progress)
	{
		// The label and the avatar animation get the same value, so 0.5 shows 50.00/100% while the
		// avatar heads for the halfway point.
		this._startLodingAnimation.progress = progress;
		this._currentAnimation.SetProgress(progress);
	}

	public void Stop()
	{
		this._currentAnimation.Stop();
	}

	public void HideLoadingAnimation()
	{
		this._startLodingAnimation.Hide();
	}
}
