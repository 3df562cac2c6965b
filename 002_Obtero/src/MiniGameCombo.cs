using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// The combo panel of a mini-game: how many hits in a row and the points they add, which go up
/// with each hit (the teammates in the panel cheer), and fly off to what they are added to.
/// </summary>
public class MiniGameCombo : Beltelio.Scene.BaseScript
{
	public delegate void OnCompleteDelegate();
	public delegate void OnUpDelegate();

	[SerializeField]
	private NumberImage _comboNumber;

	[SerializeField]
	private NumberImage _pointNumber;

	[SerializeField]
	private Transform _shootTransform;

	private List<PlayerAvatarAnimation> _avatars = new List<PlayerAvatarAnimation>();
	private int _comboCount;
	private int _point;
	private Vector3 _defaultShootPosition;

	public int comboCount
	{
		get { return _comboCount; }
	}

	/// <summary>The points the combo adds so far.</summary>
	public int point
	{
		get { return _point; }
	}

	public override void Awake()
	{
		base.Awake();
		_defaultShootPosition = _shootTransform.localPosition;
	}

	public void Setup(List<PlayerAvatarAnimation> avatars)
	{
		_avatars = avatars != null ? avatars : new List<PlayerAvatarAnimation>();
		_comboCount = 0;
		_point = 0;
		_comboNumber.SetNumber(0);
		_pointNumber.SetNumber(0);
	}

	public void Show()
	{
		gameObject.SetActive(true);
		_shootTransform.localPosition = _defaultShootPosition;
		_shootTransform.gameObject.SetActive(true);
	}

	/// <summary>
	/// One more in the combo: the count and points go up, the teammates cheer, then the added
	/// points fly from the given position into the panel.
	/// </summary>
	public void UpDouble(Vector3 position, OnUpDelegate onUp, OnCompleteDelegate onComplete, int plusPoint)
	{
		++_comboCount;
		_point += plusPoint;
		_comboNumber.SetNumber(_comboCount);
		foreach (PlayerAvatarAnimation avatar in _avatars)
		{
			if (avatar != null)
			{
				avatar.Play(PlayerAvatarAnimation.AnimationName.Cheer);
			}
		}
		if (onUp != null)
		{
			onUp();
		}
		if (!gameObject.activeInHierarchy)
		{
			_pointNumber.SetNumber(_point);
			if (onComplete != null)
			{
				onComplete();
			}
			return;
		}
		StartCoroutine(CoUpDouble(position, onComplete));
	}

	private IEnumerator CoUpDouble(Vector3 position, OnCompleteDelegate onComplete)
	{
		_shootTransform.gameObject.SetActive(true);
		_shootTransform.position = position;
		Tweener tweener = HOTween.To(_shootTransform, 0.3f, new TweenParms()
			.Prop("localPosition", _defaultShootPosition)
			.Ease(EaseType.EaseOutCubic));
		while (!tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}
		_pointNumber.SetNumber(_point);
		if (onComplete != null)
		{
			onComplete();
		}
	}

	/// <summary>Flies the combo's points to the given world position and hides them there.</summary>
	public IEnumerator CoShootPoints(Vector3 position)
	{
		Tweener tweener = HOTween.To(_shootTransform, 0.4f, new TweenParms()
			.Prop("position", position)
			.Ease(EaseType.EaseInBack));
		while (!tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}
		_shootTransform.gameObject.SetActive(false);
		_shootTransform.localPosition = _defaultShootPosition;
	}
}
