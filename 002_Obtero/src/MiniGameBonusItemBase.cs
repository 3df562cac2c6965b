using System.Collections;
using UnityEngine;

/// <summary>
/// A bonus shown in a mini-game's bonus balloon with its rate ("x1.5"); ShootDouble sends a copy
/// of the rate flying to the score number, then reports the end.
/// </summary>
public class MiniGameBonusItemBase : Beltelio.Scene.BaseScript
{
	public delegate void OnCompleteDelegate();

	[SerializeField]
	protected Transform _shootTransform;

	[SerializeField]
	protected UILabel _numberLabel;

	private const float shootTime = 0.4f;

	protected float _bonusNum;

	public float bonusNum
	{
		get { return _bonusNum; }
	}

	public virtual void Setup(float num)
	{
		_bonusNum = num;
		if (_numberLabel != null)
		{
			_numberLabel.text = "x" + num.ToString("0.0#");
		}
	}

	public virtual void Show()
	{
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		StopAllCoroutines();
		_shootTransform.gameObject.SetActive(false);
		gameObject.SetActive(false);
	}

	public virtual void ShootDouble(Vector3 position, OnCompleteDelegate callback)
	{
		// A hidden item has nothing to shoot; the caller goes on at once.
		if (!gameObject.activeInHierarchy)
		{
			if (callback != null)
			{
				callback();
			}
			return;
		}
		StartCoroutine(CoShootDouble(position, callback));
	}

	private IEnumerator CoShootDouble(Vector3 position, OnCompleteDelegate callback)
	{
		Vector3 start = transform.position;
		_shootTransform.position = start;
		_shootTransform.gameObject.SetActive(true);
		float elapsed = 0f;
		while (elapsed < shootTime)
		{
			elapsed += Time.deltaTime;
			_shootTransform.position = Vector3.Lerp(start, position, Mathf.Clamp01(elapsed / shootTime));
			yield return null;
		}
		_shootTransform.gameObject.SetActive(false);
		_shootTransform.localPosition = Vector3.zero;
		if (callback != null)
		{
			callback();
		}
	}
}
