/*
 * Scales the title from zero to full size over 0.3 seconds with an overshooting ease, checking the
 * tween once per frame. PlayComplete ends the animation either early or normally: it stops the
 * coroutine and the tween and forces full scale, so isPlaying drops in both cases.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// The heading of a mini-game result: it pops in from nothing to its full size.
/// </summary>
public class MiniGameResultTitle : Beltelio.Scene.BaseScript
{
	Tweener _tweener;
	Coroutine _playCoroutine;
	bool _isPlaying;

	public bool isPlaying
	{
		get { return _isPlaying; }
	}

	public void Play()
	{
		gameObject.SetActive(true);
		_playCoroutine = StartCoroutine(CoPlay());
	}

	IEnumerator CoPlay()
	{
		_isPlaying = true;
		transform.localScale = Vector3.zero;
		_tweener = HOTween.To(transform, 0.3f, new TweenParms()
			.Prop("localScale", Vector3.one)
			.Ease(EaseType.EaseOutBack));

		while (!_tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}

		PlayComplete();
	}

	public void PlayComplete()
	{
		_isPlaying = false;
		if (_playCoroutine != null)
		{
			StopCoroutine(_playCoroutine);
			_playCoroutine = null;
		}
		if (_tweener != null)
		{
			// Complete jumps the tween to its end, and the scale is then set to one as well.
			_tweener.Complete();
			_tweener = null;
		}
		gameObject.SetActive(true);
		transform.localScale = Vector3.one;
	}
}
