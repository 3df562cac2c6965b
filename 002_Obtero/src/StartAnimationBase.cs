/*
 * Base for start screen animations that move an avatar along a track as loading progresses.
 * SetProgress tweens a marker toward the point that share of the way from the start to the end
 * position and makes the avatar follow it. When a tween ends with progress at 1 or more, the
 * avatar slides further right and the callback given to Setup runs once. Subclasses supply Play,
 * LoadingStart and Stop, which do nothing here.
 */
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using UnityEngine;

public class StartAnimationBase : BaseScript
{
	protected const float END_POSITION_OFFSET_X = 200f;

	[SerializeField]
	protected StartPlayerAvatarController _mainAvatarController;
	[SerializeField]
	protected GameObject _avatarContainer;
	[SerializeField]
	protected Transform _startPosition;	//スタート位置
	[SerializeField]
	protected Transform _endPosition;	//終了位置(ゆっくり)
	[SerializeField]
	protected Transform _progressPosition;

	private Tweener _progressTweener;
	private float _duration = 0.6f;

	protected float _progress;
	/// <summary>
	/// Gates SetProgress; this class only clears it, in Setup.
	/// </summary>
	protected bool _isLoadingStart;

	private StartAnimation.OnCompleteDelegate _callback;

	public virtual void Setup(StartAnimation.OnCompleteDelegate callback)
	{
		this._callback = callback;
		this._progress = 0;
		this._isLoadingStart = false;
	}

	public override void Format()
	{
		this._callback = null;
		this._progressTweener = null;
		base.Format();
	}

	public virtual void Play()
	{
	}

	public virtual void LoadingStart()
	{
	}

	public virtual void SetProgress(float progress)
	{
		this._progress = progress;

		if (this._isLoadingStart)
		{
			// With the start at x 0 and the end at x 500, a progress of 0.4 gives an offset of
			// 200, so the marker heads for x 200.
			Vector3 offsetProgress = (_endPosition.localPosition - _startPosition.localPosition) * progress;

			if (this._progressTweener != null)
			{
				// Killing the previous tween lets only the latest target animate, each over the
				// full 0.6 seconds from wherever the marker is now.
				this._progressTweener.Kill();
			}
			// 進捗に合わせて減速していくように
			this._progressTweener = HOTween.To(this._progressPosition.transform, this._duration,
				new TweenParms()
					.Prop("localPosition", _startPosition.localPosition + offsetProgress)
					.Ease(EaseType.Linear)
					.OnUpdate(() =>
					{
						_mainAvatarController.transform.position = this._progressPosition.transform.position;
					})
					.OnComplete(() => { if (this._progress >= 1f) { this.ProgressComplete(); } }));
		}
	}

	private void ProgressComplete()
	{
		Vector3 offsetEndPosition = _mainAvatarController.transform.localPosition + new Vector3(END_POSITION_OFFSET_X, 0, 0);

		HOTween.To(_mainAvatarController.transform, 0.8f,
			new TweenParms()
				.Prop("localPosition", offsetEndPosition)
				.Ease(EaseType.EaseInOutSine)
				.OnComplete(() =>
				{
					if (this._callback != null)
					{
						this._callback();
						// Clearing after the call makes the completion callback fire at most once
						// per Setup.
						this._callback = null;
					}
				}));
	}

	public virtual void Stop()
	{
	}
}
