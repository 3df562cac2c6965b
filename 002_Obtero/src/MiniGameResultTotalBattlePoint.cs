using System.Collections;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// A running total on a mini-game result: it counts from the value before the game to the value
/// after it with a pop of scale.
/// </summary>
public class MiniGameResultTotalBattlePoint : Beltelio.Scene.BaseScript
{
	[SerializeField]
	MiniGamePointObject _point;

	[SerializeField]
	UILabel _label;

	long _beforePoint;
	long _targetPoint;
	bool _isPlaying;
	Tweener _tweener;
	Coroutine _playCoroutine;

	public override void Awake()
	{
		base.Awake();
		// The prefab held its title label and its number, as the prefab file built it.
		_label = MiniGameController.Own<UILabel>(_label, transform);
		_point = MiniGameController.Own<MiniGamePointObject>(_point, transform);
	}

	public bool isPlaying
	{
		get { return _isPlaying; }
	}

	public long beforePoint
	{
		get { return _beforePoint; }
	}

	public long targetPoint
	{
		get { return _targetPoint; }
	}

	public long currentPoint
	{
		get { return _point.currentPoint; }
	}

	public void SetTitle(string title)
	{
		_label.text = title;
	}

	/// <summary>Shows the value before the game; Play counts on to the value after it.</summary>
	public void Setup(long before, long after)
	{
		_beforePoint = before;
		_targetPoint = after;
		_point.currentPoint = before;
	}

	public void Play(float time = 0.6f)
	{
		gameObject.SetActive(true);
		// Nothing to count: the value already shows.
		if (_targetPoint == _point.currentPoint)
		{
			return;
		}
		_playCoroutine = StartCoroutine(CoPlay(time));
	}

	IEnumerator CoPlay(float time)
	{
		_isPlaying = true;

		_point.SetNumber(_targetPoint, time);

		_tweener = HOTween.To(transform, 0.2f, new TweenParms()
			.Prop("localScale", Vector3.one * 1.2f)
			.Ease(EaseType.EaseOutBack));
		while (!_tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}

		_tweener = HOTween.To(transform, 0.1f, new TweenParms()
			.Prop("localScale", Vector3.one)
			.Ease(EaseType.EaseOutBack));
		while (!_tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}

		// The count takes time of its own; the total is done when it reaches the target.
		while (_point.currentPoint != _targetPoint && !_point.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}

		PlayComplete(0);
	}

	/// <summary>Ends at once on the value after the game plus num (points added later).</summary>
	public void PlayComplete(long num)
	{
		_isPlaying = false;
		if (_playCoroutine != null)
		{
			StopCoroutine(_playCoroutine);
			_playCoroutine = null;
		}
		if (_tweener != null)
		{
			_tweener.Complete();
			_tweener = null;
		}
		transform.localScale = Vector3.one;
		_point.Complete();
		_point.currentPoint = _targetPoint + num;
	}
}
