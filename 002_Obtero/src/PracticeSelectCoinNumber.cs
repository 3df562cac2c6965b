using System.Collections;
using UnityEngine;

/// <summary>
/// The coins the player holds on the practice select screen; PlayNumber counts from the shown
/// number to the new one.
/// </summary>
public class PracticeSelectCoinNumber : MonoBehaviour
{
	[SerializeField]
	private NumberImage _number;

	[SerializeField]
	private float _countTime = 0.5f;

	private int _current;

	public int current
	{
		get { return _current; }
	}

	public void SetNumber(int coin)
	{
		StopAllCoroutines();
		_current = coin;
		_number.SetNumber(coin);
	}

	public void PlayNumber(int coin)
	{
		if (!gameObject.activeInHierarchy)
		{
			SetNumber(coin);
			return;
		}
		StopAllCoroutines();
		StartCoroutine(CoPlayNumber(_current, coin));
	}

	private IEnumerator CoPlayNumber(int from, int to)
	{
		float elapsed = 0f;
		while (elapsed < _countTime)
		{
			elapsed += Time.deltaTime;
			_current = (int)Mathf.Lerp(from, to, Mathf.Clamp01(elapsed / _countTime));
			_number.SetNumber(_current);
			yield return null;
		}
		_current = to;
		_number.SetNumber(to);
	}
}
