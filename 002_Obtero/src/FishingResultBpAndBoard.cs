/*
 * Runs the whole result sequence in a fixed order: an item-received animation for collection
 * items, then the gained-BP animation, then FishingResultBoard. Setup prepares the board and the
 * BP animation, and Play starts a coroutine that waits for each part in turn by callback or by
 * polling its isPlaying. _requireSkip shortens the pauses between parts and is passed to the BP
 * animation; it is cleared before each later part. When the board finishes, isPlaying falls to
 * false and the callback given to Play is invoked once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Obtero.Service;
using Obtero.Models.Data;
using Beltelio;
using Beltelio.Scene;
using static Obtero.Const;

public class FishingResultBpAndBoard : BaseScript
{
    public delegate void CompleteDelegate();

    [SerializeField]
    private GameObject _skipButton;
    /// <summary>
    /// 獲得BP演出
    /// </summary>
    [SerializeField]
    private FishingGotBattlePointAnimation _gotBattlePointAnimation;
    [SerializeField]
    private NumberImageTweener _gotBattlePoint;
    [SerializeField]
    private GameObject _bpNumberRoot;
    [SerializeField]
    private FishingResultBoard _resultBoard;
    [SerializeField]
    private FishingGoodsGetAnimation _goodsGetAnimation;

    private CompleteDelegate _onComplete;
    private bool _requireSkip = false;
    
    /// <summary>
    /// Root of the BP number display, exposed so other code can reach that object.
    /// </summary>
    public GameObject bpNumberObject
    {
        get { return _bpNumberRoot; }
    }

    public bool isPlaying
    {
        get;
        private set;
    }

    /// <summary>
    /// Setup must run before Play; it also sets up the result board, which Play later starts.
    /// </summary>
    public void Setup()
    {
        _resultBoard.Setup();
        SetActiveBpNumber(true);

        _gotBattlePointAnimation.Setup();
        _goodsGetAnimation.gameObject.SetActive(false);

        _skipButton.SetActive(false);
    }

    public void Play(CompleteDelegate onComplete = null)
    {
        isPlaying = true;
        _onComplete = onComplete;
        StartCoroutine(CoPlayAnimation());
    }

    /// <summary>
    /// The event id is required; without it the sequence stops before anything is shown.
    /// </summary>
    private IEnumerator CoPlayAnimation()
    {
        var state = FishingService.New().GetState();
        if (!state.eventId.HasValue)
        {
            Debug.LogError("state.eventId must has value");
            yield break;
        }

        _requireSkip = false;
        _skipButton.SetActive(true);

        yield return new WaitForSeconds(0.08f);


        // ミニアプリ終了後に取得アイテムを表示する
        var isWaiting = true;

        // Only the first collection item is shown, with the total count passed along; isWaiting is
        // cleared by its callback or at once when nothing was received.
        var collectionItems = state.GetReceivedCollectionItems();

        if (collectionItems != null && collectionItems.Count > 0)
        {
            _goodsGetAnimation.Play(collectionItems[0].item,
                                    () =>
                                    {
                                        isWaiting = false;
                                    }, collectionItems.Count);
        }
        else
        {
            isWaiting = false;
        }
        while (isWaiting)
        {
            yield return null;
        }

        // A skip replaces the 0.2 s pause by a button sound.
        if (!_requireSkip)
        {
            yield return new WaitForSeconds(0.2f);
        }
        else
        {
            Singleton<SoundManager>.Instance.PlaySE(SeId.Button);
        }

        // The skip flag goes to the BP animation and is then cleared so later pauses only react to
        // a new skip.
        _gotBattlePointAnimation.Play(_requireSkip);
        _requireSkip = false;
        while (_gotBattlePointAnimation.isPlaying)
        {
            yield return null;
        }

        // 0.05 s always, plus up to two 0.1 s pauses dropped once a skip is requested.
        yield return new WaitForSeconds(0.05f);

        if (!_requireSkip)
        {
            yield return new WaitForSeconds(0.1f);
        }

        if (!_requireSkip)
        {
            yield return new WaitForSeconds(0.1f);
        }
        if(_requireSkip)
        {
            Singleton<SoundManager>.Instance.PlaySE(SeId.Button);
        }

        _requireSkip = false;
        // The board is started without a callback and polled instead.
        _resultBoard.Play();
        while (_resultBoard.isPlaying)
        {
            yield return null;
        }

        OnAnimationComplete();
    }

    /// <summary>
    /// Invokes and clears the callback, so it runs at most once per Play.
    /// </summary>
    private void OnAnimationComplete()
    {
        isPlaying = false;
        _skipButton.SetActive(false);

        if (_onComplete != null)
        {
            _onComplete();
            _onComplete = null;
        }
    }

    private void Skip()
    {
        _requireSkip = true;
    }

    public void SetActiveBpNumber(bool isActive)
    {
        _bpNumberRoot.SetActive(isActive);
    }

    #region Scene

    public override void Format()
    {
        _onComplete = null;
        base.Format();
    }

    #endregion
}
