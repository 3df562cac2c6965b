using System;
using UnityEngine;

/// <summary>
/// Alpha shield whose maxAlpha and duration can be set per call and return to their inspector
/// values once fully hidden.
/// </summary>
// The alpha shield prefab carried the sprite it fades, so its fades take their time and call back after it.
[RequireComponent(typeof(UISprite))]
public class ShieldAlpha : ShieldColor {

	private float originMaxAlpha;
	private float originDuration;
	private bool inited;
	private Action onHideComplete;

	public override void Awake()
	{
		base.Awake();
		if (!inited) {
			Init();
		}
	}

	/// <summary>
	/// Saves the inspector values as defaults; each public method calls this first in case it runs
	/// before Awake.
	/// </summary>
	private void Init()
	{
		originDuration = duration;
		originMaxAlpha = maxAlpha;
		inited = true;
	}

	public void Display(Action onComplete)
	{
		if (!inited) {
			Init();
		}
		this.Display(originMaxAlpha, originDuration, onComplete);
	}

	public void Display(float alpha, Action onComplete)
	{
		if (!inited) {
			Init();
		}
		this.Display(alpha, originDuration, onComplete);
	}

	public void Display(float alpha, float duration, Action onComplete)
	{
		if (!inited) {
			Init();
		}
		maxAlpha = alpha;
		this.duration = duration;
		base.Display(onComplete);
	}

	public override void Hide(Action onComplete)
	{
		if (!inited) {
			Init();
		}
		duration = originDuration;
		// Callbacks pile up until one hide completes, then all run and are cleared.
		onHideComplete += onComplete;
		base.Hide(OnHideCompleted);
	}

	public void Hide(float duration, Action onComplete)
	{
		if (!inited) {
			Init();
		}
		this.duration = duration;
		onHideComplete += onComplete;
		base.Hide(OnHideCompleted);
	}

	private void OnHideCompleted()
	{
		// Defaults come back only once the count is at zero and no Persist holds the shield up; at
		// zero alpha the change is unseen.
		if (0 >= displayCounter) {
			displayCounter = 0;
			if (!isPersisting) {
				RestoreDefault();
			}
		}
		if (null != onHideComplete) {
			onHideComplete();
			onHideComplete = null;
		}
	}

	public void RestoreMaxAlpha()
	{
		if (!inited) {
			Init();
		}
		maxAlpha = originMaxAlpha;
	}

	public void RestoreDuration()
	{
		if (!inited) {
			Init();
		}
		duration = originDuration;
	}

	public void RestoreDefault()
	{
		this.RestoreMaxAlpha();
		this.RestoreDuration();
	}
}
