/*
 * Drives one coin roulette box through its coin animation in three steps that the caller must run
 * in order. Show sets it up and plays the spin sounds, Roll fixes the result once, and Open plays
 * the reveal with that result. Callbacks passed to Show are stored and fired from the animation's
 * own callbacks, and the object deactivates itself when the reveal completes. When isBand is set,
 * a band label pops in shortly after showing and shrinks away when the box hides.
 */
using System.Collections;
using Holoville.HOTween;
using Beltelio;
using Obtero.Models.Data;
using UnityEngine;

public class PracticeOneRoulette : MonoBehaviour {
    // ----------------------------------------------------
    // Delegate 宣言

    public delegate void OnComplete();
    public delegate void OnHitIcon();
    public delegate void OnRolled(int rolledValue);
    public delegate void OnBoxHide();

    // -------------------------------------------------------
    // インスペクタのUI

    [SerializeField]
    private CoinGetAnimation _coinGetNormalAnimation;

    [SerializeField]
    private int _depth;

    [SerializeField]
    private Transform _coinTarget;

    [SerializeField]
    private UISprite _bandText;
    // ----------------------------------------------------

    private int?       _rolledNumber        = null;
    private int[]      _numbers             = new int[3];
    private OnComplete _onShowComplete      = null;
    private OnRolled   _onRolled            = null;
    private OnHitIcon  _onHitCoin           = null;
    private OnBoxHide  _onBoxHide           = null;
    private OnComplete _onComplete          = null;
    private bool       _isClicked           = false;

    public void Show( int[] numbers,
                      OnComplete onShowComplete,
                      OnRolled onRolled,
                      OnHitIcon onHitCoin,
                      OnBoxHide onBoxHide,
                      OnComplete onComplete,
                      bool isBand)
    {
        _numbers              = numbers;
        _onRolled             = onRolled;
        _onHitCoin            = onHitCoin;
        _onBoxHide            = onBoxHide;
        _onComplete           = onComplete;
        _onShowComplete       = onShowComplete;
        // Resetting _isClicked and _rolledNumber lets the same object be shown again for another
        // roll.
        _isClicked            = false;
        _rolledNumber         = null;

        gameObject.SetActive(true);
        _coinGetNormalAnimation.Setup(_coinTarget, _numbers, _depth, isBand);
        _coinGetNormalAnimation.Show(OnShowComplete);
        SoundManager.Instance.PlaySE(SeId.GetCoinS, 1);
        SoundManager.Instance.PlayLoopSE(SeId.GetCoinS, 2);
        _bandText.gameObject.SetActive(false);
        if (isBand) StartCoroutine(CoShow());
    }

    //----------------------------------
    // コルーチン
    //----------------------------------
    IEnumerator CoShow()
    {
        // Waits 0.4 s, then grows the label from scale zero to one over 0.3 s; EaseOutBack
        // overshoots slightly before it settles.
        yield return new WaitForSeconds( 0.4f );
        _bandText.gameObject.SetActive(true);
        _bandText.transform.localScale = Vector3.zero;
        HOTween.To( _bandText.transform,
                    0.3f,
                    new TweenParms()
                    .Prop( "localScale", Vector3.one )
                    .Ease( EaseType.EaseOutBack ) );
    }
    private void OnShowComplete()
    {
        if (_onShowComplete != null)
        {
            _onShowComplete();
        }
    }

    public void Open()
    {
        if (_rolledNumber != null)
        {
            SoundManager.Instance.PlaySE(SeId.GetCoinS, 4);
            _coinGetNormalAnimation.Open((int)_rolledNumber, OnBoxHiden, OnHitToIcon, OnCompleted);
        }
        else
        {
            Debug.LogError("OnRoll活動結束後、有想打開箱子的時機請說一聲");
        }
    }

    public void Roll()
    {
        // Only the first Roll after Show counts; later calls do nothing until Show resets the
        // flag.
        if (!_isClicked)
        {
            SoundManager.Instance.PlaySE(SeId.PunchBox, 0);
            SoundManager.Instance.PlaySE(SeId.GetCoinS, 3);
            SoundManager.Instance.StopLoopSE();
            _isClicked = true;
            // During the first tutorial the result is always the first entry of numbers, so that
            // array must not be empty; otherwise the result is whatever value the animation shows
            // at that moment.
            if (MyUserData.Instance.IsInFirstTutorial())
            {
                _rolledNumber = _numbers[0];
            }
            else
            {
                _rolledNumber = _coinGetNormalAnimation.currentNumber;
            }

            if (_onRolled != null)
            {
                _onRolled((int)_rolledNumber);
            }
        }
    }

    private void OnBoxHiden()
    {
        // The shrink runs even when isBand was false, in which case it acts on the label that Show
        // already hid.
        HOTween.To(_bandText.transform, 
                   0.2f, 
                   new TweenParms()
                   .Prop("localScale", Vector3.zero)
                   .Ease(EaseType.EaseInCubic));
        if (_onBoxHide != null)
        {
            _onBoxHide();
        }
    }

    private void OnHitToIcon()
    {
        if (_onHitCoin != null)
        {
            _onHitCoin();
        }
    }

    private void OnCompleted()
    {
        if (_onComplete != null)
        {
            _onComplete();
        }
        // The object hides itself only after onComplete has run.
        gameObject.SetActive(false);
    }
}
