using System.Collections;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// A count that changes with a pop: Setup shows the count before, Play swells the number, turns it
/// to the count after and lets it settle (Play can be waited on); Complete ends on the count after
/// at once.
/// </summary>
public class PopCountObject : MonoBehaviour
{
	[SerializeField]
	private NumberImage _number;

	private long _before;
	private long _after;
	private Tweener _tweener;

	public long before
	{
		get { return _before; }
	}

	public long after
	{
		get { return _after; }
	}

	public void Setup(long before, long after)
	{
		StopAllCoroutines();
		KillTween();
		_before = before;
		_after = after;
		_number.SetNumber(before);
		_number.transform.localScale = Vector3.one;
	}

	public Coroutine Play()
	{
		if (!gameObject.activeInHierarchy)
		{
			Complete();
			return null;
		}
		return StartCoroutine(CoPlay());
	}

	private IEnumerator CoPlay()
	{
		_tweener = HOTween.To(_number.transform, 0.15f, new TweenParms()
			.Prop("localScale", Vector3.one * 1.4f)
			.Ease(EaseType.EaseOutCubic));
		while (!_tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}
		_number.SetNumber(_after);
		_tweener = HOTween.To(_number.transform, 0.2f, new TweenParms()
			.Prop("localScale", Vector3.one)
			.Ease(EaseType.EaseOutBack));
		while (!_tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}
		_tweener = null;
	}

	public void Complete()
	{
		StopAllCoroutines();
		KillTween();
		_number.SetNumber(_after);
		_number.transform.localScale = Vector3.one;
	}

	private void KillTween()
	{
		if (_tweener != null)
		{
			_tweener.Kill();
			_tweener = null;
		}
	}
}
