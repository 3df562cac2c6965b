/*
 * Runs three prize boxes as one sequence. Show gives each box its number list and depth, drops the
 * boxes from last to first 0.1 s apart, and for band play also pops in a band label. Each Roll
 * reads the current box's reel value, queues it and reports it; each Open takes the oldest queued
 * value, opens the current box with it and moves on to the next box. Box callbacks are counted, so
 * the box-hidden and completion callbacks from SetUp fire only after all three boxes have
 * reported. Completion also deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Beltelio;
using UnityEngine;

public class PracticeThreeRoulette : MonoBehaviour
{
    public delegate void OnComplete();
    public delegate void OnRolled(int rolledValue);
    public delegate void OnHitIcon();
    public delegate void OnBoxHide();

    [SerializeField] CoinGetAnimation[] _coinGetAnimation;
    [SerializeField] int[] _depths;
    [SerializeField] Transform _coinTarget;
    [SerializeField] UISprite _bandText;
    
	OnComplete	_onShowComplete;
	OnRolled	_onRolled;
	OnHitIcon	_onHitCoin;
	OnComplete	_onComplete;
	OnBoxHide	_onBoxHide;
    
    const int maxRoulette = 3;
    int[][] _numbers;
    List<int> _rolledNumbers;
    int _currentRoulette;
    int _completeCounter;
    int _boxHideCounter;
    
    public void SetUp(OnComplete onShowComplete, OnRolled onRolled, OnHitIcon onHitCoin, OnBoxHide onBoxHide, OnComplete onComplete)
    {
        _onRolled = onRolled;
        _onHitCoin = onHitCoin;
        _onBoxHide = onBoxHide;
        _onComplete = onComplete;
        _onShowComplete = onShowComplete;
    }
    
    public void Show(int[] numbers1, int[] numbers2, int[] numbers3, bool isBand)
    {
        // Show resets every counter and the queue, so the object can run again after a finished
        // sequence.
        _numbers = new[]{ numbers1, numbers2, numbers3 };
        _currentRoulette = 0;
        _completeCounter = 0;
        _boxHideCounter = 0;
        _rolledNumbers = new List<int>();
        _bandText.gameObject.SetActive(false);
        
        // _numbers, _coinGetAnimation and _depths must each hold at least maxRoulette entries.
        for (var i = 0; i < maxRoulette; i++)
        {
            _coinGetAnimation[i].Setup(_coinTarget, _numbers[i], _depths[i], isBand);
        }
        gameObject.SetActive(true);
        StartCoroutine(CoShowAnimation());
        if (isBand)
        {
            StartCoroutine(CoShowTeamBand());
        }
    }

    IEnumerator CoShowTeamBand()
    {
        yield return new WaitForSeconds(0.8f);

        _bandText.gameObject.SetActive(true);
        _bandText.transform.localScale = Vector3.zero;
        HOTween.To(_bandText.transform, 0.3f,
                   new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
    }
    
    IEnumerator CoShowAnimation()
    {
        // Counts down, so the third box drops first and the first box last.
        for (var i = maxRoulette - 1; i >= 0; i--)
        {
            _coinGetAnimation[i].Show(null);

            Singleton<SoundManager>.Instance.PlaySE(SeId.GetCoinL, 1);
            yield return new WaitForSeconds(0.1f);
            Singleton<SoundManager>.Instance.PlayLoopSE(SeId.GetCoinL, 2, 1.0f);
        }

        // Fires right after the three staggered starts, about 0.3 s in. The boxes get a null
        // callback, so this does not wait for their drops.
        if (_onShowComplete != null)
        {
            _onShowComplete();
        }
    }
    
    public void Roll()
    {
        Singleton<SoundManager>.Instance.PlaySE(SeId.PunchBox, 0);
        Singleton<SoundManager>.Instance.PlaySE(SeId.GetCoinL, 3);
        // On the last box (index 2, since 2 + 1 >= 3) the looping coin sound stops.
        if (_currentRoulette+1 >= maxRoulette)
        {
            Singleton<SoundManager>.Instance.StopLoopSE();
        }
        
        // Roll does not advance _currentRoulette; only Open does. Each Roll therefore queues a
        // value from the box that Open will open next.
        if (_currentRoulette < maxRoulette)
        {
            var rolledNumber = _coinGetAnimation[_currentRoulette].currentNumber;
            _rolledNumbers.Add(rolledNumber);

            if (_onRolled != null)
            {
                _onRolled(rolledNumber);
            }
        }
    }

    public void Open()
    {
        // With nothing queued, an error is logged. A queued value after all three boxes are open
        // is ignored without a log.
        if (_rolledNumbers != null && _rolledNumbers.Count > 0)
        {
            if (_currentRoulette < maxRoulette)
            {
                // Takes the oldest rolled value, first in, first out.
                var n = _rolledNumbers[0];
                _rolledNumbers.RemoveAt(0);
                Singleton<SoundManager>.Instance.PlaySE(SeId.GetCoinL, 4);
                _coinGetAnimation[_currentRoulette].Open(n, OnBoxHiden, OnHitToIcon, OnCompleted);
            
                _currentRoulette++;	
            }
        }
        else
        {
            Debug.LogError("OnRoll活動結束後、有想打開箱子的時機請說一聲");
        }
    }

    void OnBoxHiden()
    {
        _boxHideCounter++;
        // Once all three boxes have hidden, the band label shrinks to zero over 0.2 s.
        if (_boxHideCounter >= maxRoulette)
        {
            HOTween.To(_bandText.transform, 0.2f,
               new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInCubic));

            if (_onBoxHide != null)
            {
                _onBoxHide();
            }
        }
    }

    void OnHitToIcon()
    {
        if (_onHitCoin != null)
        {
            _onHitCoin();
        }
    }
    
    void OnCompleted()
    {
        _completeCounter++;
        // After the third completion the caller is told and the whole object is turned off.
        if (_completeCounter >= maxRoulette)
        {
            if (_onComplete != null)
            {
                _onComplete();
            }
            gameObject.SetActive(false);
        }
    }
}
