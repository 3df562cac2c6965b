using System;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Pops its object up from nothing to full size and back down again. With changeActive the object
/// is shown before popping up and hidden after popping down; popupOnInit pops it up when it starts.
/// </summary>
public class PopObject : MonoBehaviour
{
	public bool changeActive = true;
	public bool popupOnInit = false;
	public float popupTime = 0.2f;
	public float popdownTime = 0.15f;

	private Tweener _tweener;

	public bool isTweening
	{
		get { return _tweener != null && !_tweener.isComplete; }
	}

	protected virtual void Start()
	{
		if (popupOnInit)
		{
			PopUp();
		}
	}

	public void PopUp()
	{
		PopUp(null);
	}

	public void PopUp(Action onComplete)
	{
		KillTween();
		if (changeActive)
		{
			gameObject.SetActive(true);
		}
		transform.localScale = Vector3.zero;
		_tweener = HOTween.To(transform, popupTime, new TweenParms()
			.Prop("localScale", Vector3.one)
			.Ease(EaseType.EaseOutBack)
			.OnComplete(() =>
			{
				_tweener = null;
				if (onComplete != null)
				{
					onComplete();
				}
			}));
	}

	public void PopDown()
	{
		PopDown(null);
	}

	public void PopDown(Action onComplete)
	{
		KillTween();
		_tweener = HOTween.To(transform, popdownTime, new TweenParms()
			.Prop("localScale", Vector3.zero)
			.Ease(EaseType.EaseInBack)
			.OnComplete(() =>
			{
				_tweener = null;
				if (changeActive)
				{
					gameObject.SetActive(false);
				}
				transform.localScale = Vector3.one;
				if (onComplete != null)
				{
					onComplete();
				}
			}));
	}

	private void KillTween()
	{
		if (_tweener != null)
		{
			_tweener.Kill();
			_tweener = null;
		}
	}

	protected virtual void OnDestroy()
	{
		KillTween();
	}
}
