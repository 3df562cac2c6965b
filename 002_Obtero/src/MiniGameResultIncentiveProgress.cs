/*
 * Shows progress toward a special incentive: its icon and name, term-specific decorations and a
 * remaining count that counts down, with a completion stamp when the count reaches zero. Setup
 * decides whether there is anything to animate, Play runs it, and Complete snaps to the end.
 * isPlaying lets a caller wait.
 */
using System.Collections;
using Obtero;
using Obtero.Models.Data;
using UnityEngine;

public class MiniGameResultIncentiveProgress : MonoBehaviour
{
	[SerializeField]
	ItemIcon _incentiveIcon;

	[SerializeField]
	UILabel _incentiveName;

	[SerializeField]
	GameObject[] _termFirstObjects;

	[SerializeField]
	GameObject[] _termSecondObjects;

	[SerializeField]
	PopCountObject _remainCount;

	[SerializeField]
	StampAnimation _completeAnim;

	bool _hasChange;
	long? _remainAfter;

	public bool isPlaying { get; private set; }

	public void Setup(EventSpecialIncentiveProductLargeData incentiveProduct, EventTermLargeData termData, long remainBefore, long remainAfter)
	{
		_remainAfter = remainAfter;

		// icon.
		_incentiveIcon.SetData(incentiveProduct);
        
        // name.
        _incentiveName.text = incentiveProduct.GetProductName();

		// 期間によって表示切り替え
		var isTerm1 = (termData != null && termData.termNumber == 1);
		SetActiveObjects(_termFirstObjects, isTerm1);
		SetActiveObjects(_termSecondObjects, !isTerm1);

		// remain count.
		if (remainBefore <= 0)
		{
			_completeAnim.gameObject.SetActive(true);
			_completeAnim.Complete();
			_hasChange = false;
			_remainCount.Setup(0, 0);
		}
		else
		{
			_completeAnim.gameObject.SetActive(false);
			// For example, 3 to 3 means no change, so Play is skipped; 3 to 0 counts down and then
			// stamps.
			_hasChange = (remainBefore != remainAfter);
			_remainCount.Setup(remainBefore, remainAfter);
		}

		isPlaying = false;
	}

	void SetActiveObjects(GameObject[] objs, bool isActive)
	{
		if (objs==null || objs.Length == 0)
		{
			return;
		}

		foreach (var o in objs)
		{
			if (o != null)
			{
				o.SetActive(isActive);
			}
		}
	}

	public void Play()
	{
		if (_hasChange == false)
		{
            isPlaying = false;
            return;
        }

		isPlaying = true;
		StartCoroutine("CoPlay");
	}

	IEnumerator CoPlay()
	{
		if (_remainCount == null)
		{
			Debug.LogError("invalid term number");
            isPlaying = false;
            yield break;
		}

		yield return _remainCount.Play();
        // The stamp plays only when the value after is zero or below; one frame is yielded before
        // its isPlaying is polled.
        var isComplete = (_remainAfter.HasValue && _remainAfter.Value <= 0);
        if (isComplete)
        {
            _completeAnim.Setup();
            _completeAnim.Play();
            yield return 0;
            while (_completeAnim.isPlaying)
            {
                yield return 0;
            }
        }

        isPlaying = false;
    }

	/// <summary>
	/// Snaps the counter and, when complete, the stamp to their final state, whether or not CoPlay
	/// was running.
	/// </summary>
	public void Complete()
	{
		StopCoroutine("CoPlay");
		_remainCount.Complete();
        var isComplete = (_remainAfter.HasValue && _remainAfter.Value <= 0);
        if (isComplete)
        {
            _completeAnim.Setup();
            _completeAnim.Complete();
        }
		isPlaying = false;
	}
}
