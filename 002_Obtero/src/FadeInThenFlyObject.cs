/*
 * Runs a two-stage effect on one object: it fades in while sliding from an offset back to its
 * recorded origin, then flies to a target and disables itself. Setup must run first, because
 * FadeIn, CompleteShow and Fly read the cached transform and origin. CompleteShow and Cancel stop
 * whatever tween the other calls started.
 */
using Holoville.HOTween;
using Beltelio.Scene;
using UnityEngine;

public class FadeInThenFlyObject : BaseScript
{
	[SerializeField]
	private Transform _flyTarget;

	[SerializeField]
	private ColorObject _colorObject;

	[SerializeField]
	private Vector3 _showOffset;

	private Transform _cacheTransform;

	private Vector3? _originPosition;

	private Tweener _tweener;

	private FadeInThenFlyObject.CompleteDelegate _onComplete;

	/// <summary>
	/// Caches the transform and records its local position as the origin. Passing false keeps an
	/// origin that was already recorded, so repeated setups do not capture a mid-animation
	/// position.
	/// </summary>
	public void Setup(bool updateOriginPosition = true)
	{
		this._cacheTransform = base.transform;
		if (updateOriginPosition || this._originPosition == null)
		{
			this._originPosition = new Vector3?(this._cacheTransform.localPosition);
		}
	}

	public void SetAlpha(float alpha)
	{
		this._colorObject.UpdateWidgets();
		this._colorObject.alpha = alpha;
	}

	/// <summary>
	/// Starts at origin plus _showOffset, fades alpha to 1 linearly, and eases position back to
	/// origin with EaseOutCubic, both over fadeInTime.
	/// </summary>
	public void FadeIn(float fadeInTime)
	{
		this._cacheTransform.localPosition = this._originPosition.Value + this._showOffset;
		this._colorObject.ChangeAlpha(1f, fadeInTime, null, EaseType.Linear);
		this._tweener = HOTween.To(this._cacheTransform, fadeInTime, new TweenParms().Prop("localPosition", this._originPosition.Value).Ease(EaseType.EaseOutCubic));
	}

	/// <summary>
	/// Snaps the object to its fully shown state: alpha 1 and sitting at its origin.
	/// </summary>
	public void CompleteShow()
	{
		this._colorObject.Stop();
		this._colorObject.alpha = 1f;
		if (this._tweener != null)
		{
			this._tweener.Kill();
			this._tweener = null;
		}
		this._cacheTransform.localPosition = this._originPosition.Value;
	}

	/// <summary>
	/// The target's world position is read once, at call time. EaseInCubic makes the flight speed
	/// up toward the target.
	/// </summary>
	public void Fly(float flyTime, FadeInThenFlyObject.CompleteDelegate onComplete)
	{
		this._onComplete = onComplete;
		this._tweener = HOTween.To(this._cacheTransform, flyTime, new TweenParms().Prop("position", this._flyTarget.position).Ease(EaseType.EaseInCubic).OnComplete(new Holoville.HOTween.Core.TweenDelegate.TweenCallback(this.OnFlyComplete)));
	}

	/// <summary>
	/// Hides the object before the callback runs. The callback is cleared after use, so it fires at
	/// most once per Fly.
	/// </summary>
	private void OnFlyComplete()
	{
		base.gameObject.SetActive(false);
		if (this._onComplete != null)
		{
			this._onComplete();
			this._onComplete = null;
		}
	}

	/// <summary>
	/// Stops the effect and hides the object without invoking the Fly callback.
	/// </summary>
	public void Cancel()
	{
		base.StopAllCoroutines();
		this._colorObject.Stop();
		if (this._tweener != null)
		{
			this._tweener.Kill();
		}
		base.gameObject.SetActive(false);
	}

	public delegate void CompleteDelegate();
}
