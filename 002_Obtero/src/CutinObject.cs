/*
 * Animates the object in and out as a flip about the X axis using HOTween. Show turns the object
 * on edge-on at 90 degrees and tweens its rotation to flat. Hide tweens it back to 90 degrees,
 * then turns the object off and resets its rotation. Each call stores one completion callback,
 * which replaces the previous one, and runs it when its tween completes.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CutinObject : MonoBehaviour
{
	// Delegate
	public delegate void OnShowComplete ();

	public delegate void OnHideComplete ();

	public void Show (OnShowComplete onComplete = null)
	{
		Show (0.3f, EaseType.EaseOutCubic, onComplete);
	}

    public void Show(float time, EaseType easeType = EaseType.Linear, OnShowComplete onComplete = null)
	{
		_onShowComplete = onComplete;
		gameObject.SetActive (true);
		transform.localScale = Vector3.one;
		transform.localRotation = Quaternion.Euler (90f, 0f, 0f);
		// Killing the tweens on this transform first stops an unfinished Hide from completing
		// later and turning off the object that Show has just turned on.
		HOTween.Kill (transform);
		HOTween
            .To(transform, time, new TweenParms()
                        .Prop("localRotation", Vector3.zero)
                        .Ease(easeType)
                        .OnComplete(ShowComplete)
            );
	}

	private void ShowComplete ()
	{
		if (_onShowComplete != null) {
			_onShowComplete ();
		}
	}

	public void Hide (OnHideComplete onComplete = null)
	{
		Hide (0.3f, EaseType.EaseInCubic, onComplete);
	}

    public void Hide(float time, EaseType easeType = EaseType.Linear, OnHideComplete onComplete = null)
	{
		_onHideComplete = onComplete;
		Vector3 rot = new Vector3 (90f, 0f, 0f);
		HOTween
            .Kill (transform);
		HOTween
            .To(transform, time, new TweenParms()
                        .Prop("localRotation", rot)
                        .Ease(easeType)
                        .OnComplete(HideComplete)
            );
	}

	private void HideComplete ()
	{
		transform.localRotation = Quaternion.Euler (0f, 0f, 0f);
		gameObject.SetActive (false);
		if (_onHideComplete != null) {
			_onHideComplete ();
		}
	}

	private event OnShowComplete _onShowComplete;

	private event OnHideComplete _onHideComplete;
}
