using System.Collections;
using UnityEngine;

/// <summary>
/// A white flash over the cutie screen: Setup readies it unseen, Play lights it at once and lets it
/// fade out; isPlaying holds until it has faded.
/// </summary>
public class CutieFlash : MonoBehaviour
{
	[SerializeField]
	private UIWidget _flashWidget;

	[SerializeField]
	private float _fadeTime = 0.5f;

	private bool _isPlaying;

	public bool isPlaying
	{
		get { return _isPlaying; }
	}

	public void Setup()
	{
		StopAllCoroutines();
		_isPlaying = false;
		_flashWidget.alpha = 0f;
		gameObject.SetActive(true);
	}

	public void Play()
	{
		gameObject.SetActive(true);
		StopAllCoroutines();
		StartCoroutine(CoPlay());
	}

	private IEnumerator CoPlay()
	{
		_isPlaying = true;
		float elapsed = 0f;
		_flashWidget.alpha = 1f;
		while (elapsed < _fadeTime)
		{
			yield return null;
			elapsed += Time.deltaTime;
			_flashWidget.alpha = 1f - Mathf.Clamp01(elapsed / _fadeTime);
		}
		_flashWidget.alpha = 0f;
		_isPlaying = false;
	}
}
