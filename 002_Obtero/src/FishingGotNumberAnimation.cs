/*
 * Runs a fly-in animation, then tweens a number display to a target value and deactivates itself.
 * Setup stores the target, optionally presets the starting number and hides the object. Play
 * activates it and starts CoPlay. Complete cuts the sequence short by stopping coroutines,
 * finishing the flight and setting the number directly.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class FishingGotNumberAnimation : Beltelio.Scene.BaseScript
{
    [SerializeField]
    private FlyObjectAnimation _flyObject;
    [SerializeField]
    private NumberImageTweener _tweenNumber;

    private long _toNumber;
    private float _tweenNumberTime;

    public bool isFlying { get { return _flyObject.isFlying; } }
    public bool isPlaying { get; private set; }

    /// <summary>
    /// アニメーションに必要な情報をセットアップします。
    /// </summary>
    /// <param name="toNumber">最終的な表示数</param>
    /// <param name="fromNumber">Tweenアニメーション前の表示数</param>
    public void Setup(long toNumber, long? fromNumber = null)
    {
        _toNumber = toNumber;
        // A null fromNumber keeps the display's current number as the starting point.
        if (fromNumber != null)
        {
            _tweenNumber.SetNumber(fromNumber.Value);
        }

        _flyObject.Setup();
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// 演出を開始します。
    /// </summary>
    /// <param name="tweenNumberTime">数値Tween時間</param>
    public void Play(float tweenNumberTime)
    {
        isPlaying = true;
        _tweenNumberTime = tweenNumberTime;
        base.gameObject.SetActive(true);
        StartCoroutine(CoPlay());
    }

    /// <summary>
    /// 演出処理のコルーチン
    /// </summary>
    private IEnumerator CoPlay()
    {
        // コインが飛んでいく演出
        _flyObject.Play();

        // The number tween starts only after the flight has finished.
        while (_flyObject.isPlaying)
        {
            yield return null;
        }

        if (_tweenNumber != null)
        {
            _tweenNumber.TweenTo(_toNumber, _tweenNumberTime, Holoville.HOTween.EaseType.Linear, NumberImageTweener.ResetType.Complete);
        }

        // The wait starts with the tween and lasts at least 0.3 s. A tween time of 0.1 waits 0.3
        // s, and 1.0 waits 1.0 s.
        var waitTime = Mathf.Max(_tweenNumberTime, 0.3f);

        yield return new WaitForSeconds(waitTime);
        OnComplete();
    }

    /// <summary>
    /// 演出を完了、せきます。
    /// </summary>
    public void Complete()
    {
        // Coroutines stop first, so CoPlay cannot later start the tween or call OnComplete a
        // second time.
        base.StopAllCoroutines();
        _flyObject.Complete();
        if (_tweenNumber != null)
        {
            _tweenNumber.number = _toNumber;
        }

        OnComplete();
    }

    /// <summary>
    /// 演出完了処理
    /// </summary>
    private void OnComplete()
    {
        isPlaying = false;
        base.gameObject.SetActive(false);
    }
}
