/*
 * A scene root that fades its content in on StartScene and, when FadeOut is used, fades it out
 * before running the base removal. A clear shield is shown for each fade and hidden when the fade
 * completes. The no-fade objects stay hidden while a fade plays and return after the fade-in. Init
 * turns fade-out off, so a plain Remove acts at once and only FadeOut fades.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio.Scene;
using Beltelio;

public class CanFadeSceneRoot : SceneRoot
{
	public delegate void OnComplete();

	[SerializeField] protected FadeObject _fadeObject;
	[SerializeField] protected float _delayFadeIn;
	[SerializeField] protected GameObject[] _noFadeObjects;

	protected bool _isUseFadeIn = true;
	protected bool _isUseFadeOut = true;

	private OnComplete _onFadeOutComplete;

	public override void Init()
	{
		base.Init();
		_isUseFadeOut = false;
		_onFadeOutComplete = null;
		// The no-fade objects are hidden only if a fade-in will show them again in
		// OnFadeInComplete.
		if (_isUseFadeIn)
		{
			foreach (GameObject noFadeObject in _noFadeObjects)
			{
				noFadeObject.SetActive(false);
			}
		}
	}

	public override void StartScene()
	{
		base.StartScene();
		if (_isUseFadeIn)
		{
			ShieldManager.Instance.DisplayClearShield();
			StartCoroutine(CoFadeIn());
		}
	}

	private IEnumerator CoFadeIn()
	{
		_fadeObject.Prewarm();
		yield return new WaitForSeconds(_delayFadeIn);
		yield return StartCoroutine(CoWaitForFPS(20, 5, 1));
		// The shield and the no-fade objects are released only when this fade reports that it is
		// complete.
		_fadeObject.Show(new FadeObject.OnComplete(OnFadeInComplete));
	}

	protected virtual void OnFadeInComplete()
	{
		ShieldManager.Instance.HideClearShield();
		foreach (GameObject noFadeObject in _noFadeObjects)
		{
			noFadeObject.SetActive(true);
		}
	}

	public void FadeOut(bool isChangeScene = false, OnComplete onComplete = null)
	{
		_onFadeOutComplete = onComplete;
		// Setting the flag before Remove is what makes Remove take the fading path.
		_isUseFadeOut = true;
		Remove(isChangeScene);
	}

	public override void Remove(bool isChangeScene = false)
	{
		// An inactive root, or a removal that did not come through FadeOut, is passed straight to
		// the base removal.
		if (this.gameObject.activeInHierarchy && _isUseFadeOut)
		{
			ShieldManager.Instance.DisplayClearShield();
			foreach (GameObject noFadeObject in _noFadeObjects)
			{
				noFadeObject.SetActive(false);
			}
			_fadeObject.Hide(new FadeObject.OnComplete(() =>
			{
				OnFadeOutComplete();
				// The base removal runs only after the fade-out callback, so the scene stays in
				// place until the fade ends.
				base.Remove(isChangeScene);
			}));
		}
		else
		{
			base.Remove(isChangeScene);
		}
	}

	protected virtual void OnFadeOutComplete()
	{
		ShieldManager.Instance.HideClearShield();
		if (_onFadeOutComplete != null)
		{
			_onFadeOutComplete();
			// Cleared after the call, so each FadeOut callback runs once.
			_onFadeOutComplete = null;
		}
	}
}
