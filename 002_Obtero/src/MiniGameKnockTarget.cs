/*
 * Marks a ball's landing point. Setup hides it with a transparent, sevenfold circle. Play fades it
 * in at the given position and shrinks the circle to normal size over the given time. Stop kills
 * that tween and hides the marker.
 */
using Beltelio.Scene;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class MiniGameKnockTarget : BaseScript
{
	[SerializeField]
	Transform _circle;

	ColorObject _colorObject;

	Tweener _tweener;

	public override void Awake()
	{
		base.Awake();
		// as the prefab held it: the target carried its ColorObject
		_colorObject = gameObject.GetComponent<ColorObject>() ?? gameObject.AddComponent<ColorObject>();
	}

	public void Setup()
	{
		_colorObject.alpha = 0;
		_circle.transform.localScale = new Vector3(7,7,1);
		gameObject.SetActive(false);
	}

	public void Play(Vector3 position, float time)
	{
		_colorObject.ChangeAlpha(1, 0.1f);
		gameObject.SetActive(true);
		transform.position = position;
		_tweener = HOTween.To (_circle, time, new TweenParms ().Prop ("localScale", new Vector3 (1, 1, 1)).Ease (EaseType.Linear));
	}

	public void Stop()
	{
		// Killing the tween keeps a stopped target from continuing to shrink while hidden.
		if (_tweener != null)
		{
			_tweener.Kill();
			_tweener = null;
		}
		gameObject.SetActive(false);
	}
}
