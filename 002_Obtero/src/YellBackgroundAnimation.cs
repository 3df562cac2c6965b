using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The background behind a cheer: it fades in, stays for the cheer, and fades out on Hide.
/// </summary>
public class YellBackgroundAnimation : BaseGameAnimation
{
	[SerializeField]
	private UIWidget _background;

	[SerializeField]
	private float _fadeTime = 0.3f;

	public override void SetUp(params object[] args)
	{
		StopAllCoroutines();
		_background.alpha = 0f;
	}

	/// <summary>Fades in, then reports.</summary>
	public void Play(Action onComplete)
	{
		gameObject.SetActive(true);
		StopAllCoroutines();
		StartCoroutine(CoFade(_background.alpha, 1f, () =>
		{
			if (onComplete != null)
			{
				onComplete();
			}
		}));
	}

	/// <summary>Fades out and goes.</summary>
	public void Hide()
	{
		if (!gameObject.activeInHierarchy)
		{
			_background.alpha = 0f;
			gameObject.SetActive(false);
			return;
		}
		StopAllCoroutines();
		StartCoroutine(CoFade(_background.alpha, 0f, () => gameObject.SetActive(false)));
	}

	private IEnumerator CoFade(float from, float to, Action onComplete)
	{
		float elapsed = 0f;
		while (elapsed < _fadeTime)
		{
			_background.alpha = Mathf.Lerp(from, to, elapsed / _fadeTime);
			yield return null;
			elapsed += Time.deltaTime;
		}
		_background.alpha = to;
		onComplete();
	}
}
