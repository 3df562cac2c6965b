/*
 * Turns a growing cheer count into a paced burst of cheer items. Setup(info) keeps only the growth
 * since the last accepted count. The int overload caps that growth at three items per whole second
 * of the time window and recolours every item. Play starts a coroutine that switches items on in
 * turn, spread evenly over the window. Stop halts the burst, and Kill also hides every item.
 */
using Obtero.Models.Data;
using UnityEngine;
using System.Collections;

/// <summary>
/// 応援アニメーション
/// </summary>
public class CheerAnimation : MonoBehaviour {

    [SerializeField]
    private CheerItemAnimation[] _cheers;

    /// <summary>
    /// この秒数に対しあげる文字の最大数は 3*time
    /// </summary>
    private const int _amountRate = 3;

    private int _amount;
    private int _count;
    private float _time;

    private IEnumerator _coPlay;

    /// <summary>
    /// _prevCount holds the cheer count from the last accepted Setup, so each Setup measures only
    /// the growth since then.
    /// </summary>
    private int _prevCount;
    private int _currentCount;

    /// <summary>
    /// みんなの応援データから表示するかどうかと表示する数
    /// </summary>
    public bool Setup(GameCheerInfoData info, bool isRed = true)
    {
        // Returns false and changes nothing when the count has not grown, including when it falls
        // below the stored value.
        if (info == null || info.currentCheerCount <= _prevCount)
        {
            return false;
        }

        _currentCount = info.currentCheerCount;
        // Example: with _prevCount at 10 and a new count of 25, added is 15 and _prevCount becomes
        // 25, so the next Setup measures from 25.
        int added = _currentCount - _prevCount;
        _prevCount = _currentCount;
        return Setup(added, 30.0f, isRed);
    }


    public bool Setup(int count, float time, bool isRed)
    {
        // The cap is min(count, whole seconds × 3), and time is cut to an int before the multiply.
        // For a 30 second window the cap is 90; for a time of 2.5 it is 6.
        _amount = (count < (int)time * _amountRate) ? count : (int)time * _amountRate;
        _time = time;

        foreach (var cheer in _cheers)
        {
            cheer.Setup(isRed);
        }

        return true;
    }

    public void Play()
    {
        if (_coPlay != null)
        {
            // Restarting drops the rest of the earlier burst, but items already switched on play
            // out.
            StopCoroutine(_coPlay);
        }

        _coPlay = CoPlay();

        StartCoroutine(_coPlay);
    }

    private IEnumerator CoPlay()
    {
        for (int i = 0; i < _amount; i++)
        {
			// _count survives across bursts, so a new burst continues the rotation where the last
			// one stopped instead of starting again at item 0.
			_cheers[_count % _cheers.Length].gameObject.SetActive(true);
            _cheers[_count % _cheers.Length].Play();

            _count++;
            _count %= _cheers.Length;

            // Items are spaced evenly: 15 items over 30 seconds gives one every 2 seconds. With
            // _amount at 0 the loop never runs, so there is no divide by zero.
            yield return new WaitForSeconds(_time / _amount);
        }
    }

    public void Stop()
    {
        if (_coPlay != null)
        {
            StopCoroutine(_coPlay);
        }        
    }

    public void Kill()
    {
        Stop();

        foreach (var cheer in _cheers)
        {
            cheer.gameObject.SetActive(false);
        }
    }

}
