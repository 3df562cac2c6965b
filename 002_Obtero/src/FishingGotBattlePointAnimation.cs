/*
 * Shows the battle-point result with optional bonus rows (chance, card, item), a number that
 * counts from the base to the final points, and a skip button. Setup fills the rows, stores the
 * final point, parks the object off-screen and hides it. Play then picks the bonus path
 * (fade-in-and-fly, then a 0.4 s count with a loop sound) or the plain path (a 0.3 s count). Skip
 * only sets a flag that the coroutines poll each frame, and both paths end in OnCompleteAll, which
 * hides everything and fires the callback once.
 */
using Holoville.HOTween;
using Obtero.Models.State;
using Obtero.Service;
using System.Collections;
using UnityEngine;

/// <summary>
/// 報酬画面で用いるBP演出
/// </summary>
public class FishingGotBattlePointAnimation : MonoBehaviour
{
    public delegate void CompleteDelegate();

    [SerializeField]
    private Transform _changePositionRoot;

    [SerializeField]
    private GameObject _skipButton;

    /// <summary>
    /// BP上昇演出の数字
    /// </summary>
    [SerializeField]
    private NumberImageTweener _battlePointNumber;

    /// <summary>
    /// 確率用
    /// </summary>
    [SerializeField]
    private GameObject _chanceRoot;

    /// <summary>
    /// 確率数字
    /// </summary>
    [SerializeField]
    private NumberImage _chanceNumber;

    /// <summary>
    /// BPカード用
    /// </summary>
    [SerializeField]
    private GameObject _bpCardRoot;

    /// <summary>
    /// カード枚数
    /// </summary>
    [SerializeField]
    private NumberImage _bpCardNumber;

    /// <summary>
    /// アイテム用
    /// </summary>
    [SerializeField]
    private GameObject _itemRoot;

    /// <summary>
    /// アイテム倍率数字
    /// </summary>
    [SerializeField]
    private NumberImage _itemNumber;

    /// <summary>
    /// アイテムアイコン
    /// </summary>
    [SerializeField]
    private ItemIcon _itemIcon;

    /// <summary>
    /// Table全体コンポーネント
    /// </summary>
    [SerializeField]
    private UITable _table;

    /// <summary>
    /// フェードインからの移動演出
    /// </summary>
    [SerializeField]
    private FadeInThenFlyAnimation _fadeInFlyAnimation;


    /// <summary>
    /// 演出終了コールバック
    /// </summary>
    private CompleteDelegate _onComplete;

    /// <summary>
    /// 最終獲得BP
    /// </summary>
    private long _finalPoint;

    /// <summary>
    /// ボーナス有
    /// </summary>
    private bool _hasBonus;

    /// <summary>
    /// スキップリクエスト
    /// </summary>
    private bool _requireSkip;

    /// <summary>
    /// 演出再生中か
    /// </summary>
    public bool isPlaying { get; private set; }

    private Vector3? _originPosition = null;

    public void Setup()
    {
        // Rebuilds the base point by dividing the final point by the product of all bonuses: a
        // final 300 with chance 1.5, card 2 and item 1 gives ratio 3 and base 100. An unused
        // chance amulet counts as 1, and the item id is 0 unless the item ratio exceeds 1.
        var state = FishingServiceGenerated.New().GetState();
        var chanceBonus = state.IsUsedChanceAmulet() ? state.GetChanceAmuletBonus() : 1f;
        var bpCardBonus = state.cacheTeamEventCheerBonus;
        var itemRatio = state.miniGame.itemRatio;
        var itemId = itemRatio > 1 ? state.miniGame.itemData.id : 0;
        var bonusRatio = chanceBonus * bpCardBonus * itemRatio;
        var finalPoint = state.miniGame.gotUserPoint;
        var basePoint = (long)Mathf.Floor(finalPoint / bonusRatio);
        Setup(basePoint, finalPoint, chanceBonus, bpCardBonus, itemRatio, itemId);
    }

    /// <summary>
    /// 設定
    /// </summary>
    public void Setup(long basePoint, long finalPoint, float chanceRatio, float bpCardRatio, float itemRatio, int itemId)
    {
        _finalPoint = finalPoint;

        // Each bonus row appears only for a ratio above 1, so a ratio of exactly 1 hides it.
        if (chanceRatio > 1f)
        {
            _chanceRoot.SetActive(true);
            _chanceNumber.SetNumberFormat(chanceRatio.ToString());
        }
        else
        {
            _chanceRoot.SetActive(false);
        }

        if (bpCardRatio > 1f)
        {
            _bpCardRoot.SetActive(true);
            _bpCardNumber.SetNumberFormat(bpCardRatio.ToString());
        }
        else
        {
            _bpCardRoot.SetActive(false);
        }

        if (itemRatio > 1f)
        {
			_itemRoot.SetActive(true);
			_itemNumber.SetNumberFormat(itemRatio.ToString());
			_itemIcon.SetGameItemData(itemId);
        }
        else
        {
			_itemRoot.SetActive(false);
        }

		_fadeInFlyAnimation.Setup();

        var allRatio = chanceRatio * bpCardRatio * itemRatio;
        // The bonus path is chosen by the product of the three ratios, not by any single row.
        _hasBonus = allRatio > 1f;
        if (_battlePointNumber != null)
        {
            _battlePointNumber.number = basePoint;
        }

        isPlaying = false;
        _onComplete = null;
        // The original local position is captured only on the first Setup, because later calls
        // find the object at the off-screen spot set below.
        if( _originPosition == null )
        {
            _originPosition = transform.localPosition;
        }
        transform.localPosition = new Vector3( 1000, 1000, 0 );
        gameObject.SetActive( false );
        _skipButton.SetActive( false );
    }

    public void SetPosition( Transform target, Vector3 localPositionOffset = default( Vector3 ) )
    {
        // Puts the root at the target's world position, then applies the offset in the root's
        // local space.
        _changePositionRoot.position = target.position;
        _changePositionRoot.localPosition += localPositionOffset;
    }

    public void SetNumberObject( NumberImageTweener numberImage, MotionObject numberMotion = null )
    {
        // Replaces the counting number and the motion the fly animation aims at; Setup writes the
        // base point into whichever number is set at that time.
        _battlePointNumber = numberImage;
        _fadeInFlyAnimation.targetMotion = numberMotion;
    }


    /// <summary>
    /// 再生
    /// </summary>
    /// <param name="isShowImmediate">最初に演出を表示するか？</param>
    /// <param name="onComplete">演出終了時に呼ばれるコールバック</param>
    public void Play( bool isShowImmediate = false, CompleteDelegate onComplete = null )
    {
        _onComplete = onComplete;
        isPlaying = true;
        // Showing at once counts as a skip request from the start: on the plain path the wait loop
        // exits immediately and Complete sets the final number.
        _requireSkip = isShowImmediate;
        _skipButton.SetActive( true );
        gameObject.SetActive( true );

        if( _hasBonus )
        {
            StartCoroutine( CoPlay() );
        }
        else
        {
            StartCoroutine( CoPlayNoBonus() );
        }
    }

    private IEnumerator CoPlay()
    {
        // Waits a frame before and after the table reposition so the layout settles, then moves
        // back from the off-screen spot.
        yield return new WaitForEndOfFrame();
        _table.Reposition();
        yield return new WaitForEndOfFrame();
        transform.localPosition = _originPosition.Value;
        // The fade receives the current skip request, and OnFirstComplete, passed as its callback,
        // starts the count; this loop waits for the whole fade.
        _fadeInFlyAnimation.Play( _requireSkip, true, OnFirstComplete );
        while( _fadeInFlyAnimation.isPlaying )
        {
            yield return 0;
        }


        // Cleared after the fade, so only a Skip during the count ends it early.
        _requireSkip = false;

        if( _battlePointNumber != null )
        {
            while( _battlePointNumber.isTweening && _requireSkip == false )
            {
                yield return 0;
            }
        }

        // Stops the loop sound started in OnFirstComplete on both outcomes.
        Beltelio.Singleton<SoundManager>.Instance.StopLoopSE();
        if( _requireSkip )
        {
            Complete();
        }
        else
        {
            OnCompleteAll();
        }
    }

    private IEnumerator CoPlayNoBonus()
    {
        if( _battlePointNumber != null )
        {
            _battlePointNumber.TweenTo( _finalPoint, 0.3f, EaseType.Linear, NumberImageTweener.ResetType.Complete );

            while( _battlePointNumber.isTweening && _requireSkip == false )
            {
                yield return 0;
            }
        }

        if( _requireSkip )
        {
            Complete();
        }
        else
        {
            // A short pause before finishing that the skipped path does not take.
            yield return new WaitForSeconds( 0.1f );
            OnCompleteAll();
        }
    }

    private void OnFirstComplete()
    {
        if( _battlePointNumber != null )
        {
            Beltelio.Singleton<SoundManager>.Instance.PlayLoopSE( SeId.ResultGetCoin );
            _battlePointNumber.TweenTo( _finalPoint, 0.4f, EaseType.Linear, NumberImageTweener.ResetType.Complete );
        }
    }

    /// <summary>
    /// 再生をスキップする
    /// </summary>
    public void Skip()
    {
        // Only sets the flag; the running coroutine reacts on its next frame.
        _requireSkip = true;
    }

    private void Complete()
    {
        // BPを即時上昇済みにしてから終了
        if( _battlePointNumber != null )
        {
            // The tween is stopped before the final number is written, so it cannot overwrite that
            // value.
            _battlePointNumber.Stop();
            _battlePointNumber.number = _finalPoint;
        }

        // フェードインを終わらせる
        _fadeInFlyAnimation.Complete();

        // 全体を終了させる
        OnCompleteAll();
    }

    private void OnCompleteAll()
    {
        isPlaying = false;
        _requireSkip = false;
        _skipButton.SetActive( false );
        gameObject.SetActive( false );

        if( _onComplete != null )
        {
            _onComplete();
            // Cleared so the callback fires once per Play.
            _onComplete = null;
        }
    }
}
