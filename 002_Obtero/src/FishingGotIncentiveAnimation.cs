/*
 * Plays the result sequence for incentive items: first the item the player's points were heading
 * toward, then each item earned at once, then the following target. Setup stores the previous,
 * earned and next item parameters and a start position, and clones one item display from the
 * prefab the first time. It fills that display from the previous target and the mini-game's
 * initial points, then hides everything. Play runs CoPlay, which dims the screen, tweens the
 * remaining points, flashes each earned product, switches to the next target and restores the
 * screen. Skip only sets a flag that CoPlay polls and clears between stages.
 */
using Holoville.HOTween;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;
using Beltelio.Util;

/// <summary>
/// 釣り、「ゲットしたらアイテム」演出スクリプト
/// </summary>
public class FishingGotIncentiveAnimation : MonoBehaviour
{
    [SerializeField]
    private FishingResultIncentiveItemAnimation _itemPrefab;
    [SerializeField]
    private Transform _itemParent;
    [SerializeField]
    private ColorObject _blackShield;
    [SerializeField]
    private ColorSpriteRender _lightEffect;
    [SerializeField]
    private RotationObject _pauseThisLightEffect;

    /// <summary>
    /// Point value the next-target display counts from. CoPlay sets it to the previous target's
    /// point if that target was reached, otherwise to the total, then to each earned item's point.
    /// </summary>
    private long _lastUserBp;
    private bool _requestSkip;
    private Transform _initTransform;
    private FishingResultIncentiveItemAnimation _nextItem;

    private MiniGameResultController.GotItemParam _prevItemParam;
    private MiniGameResultController.GotItemParam _nextItemParam;
    private List<MiniGameResultController.GotItemParam> _gotItemParams;

    public bool isPlaying { get; private set; }

    /// <summary>
    /// 演出に必要な情報をセットアップします。
    /// </summary>
    /// <param name="prevItem">１つ前にゲットしたアイテム情報</param>
    /// <param name="gotItems">一度にゲットしたアイテム情報</param>
    /// <param name="nextItem">次にゲットできるアイテム情報</param>
    /// <param name="initTransform">初期位置情報</param>
    public void Setup(
        MiniGameResultController.GotItemParam prevItem,
        List<MiniGameResultController.GotItemParam> gotItems,
        MiniGameResultController.GotItemParam nextItem,
        Transform initTransform)
    {
        _prevItemParam = prevItem;
        _nextItemParam = nextItem;
        _gotItemParams = gotItems;
        _initTransform = initTransform;

        _lightEffect.gameObject.SetActive(false);

        // The clone is made once and reused by later Setup calls.
        if (_nextItem == null)
        {
            _nextItem = ObjectUtil.CloneGameObject(_itemPrefab, _itemParent);
        }
        _nextItem.gameObject.SetActive(false);

        var state = Obtero.Service.FishingServiceGenerated.New().GetState();

        // アイテム獲得前の、よりよくなるアイテムを表示する
        SetNextIncentive(_prevItemParam, state.miniGame.initUserPoint);
        // Setup leaves the object hidden until Play activates it.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 次に獲得できるアイテム情報をセットアップします。
    /// </summary>
    /// <param name="incentive">より良いアイテム</param>
    /// <param name="currentPoint">環境BP</param>
    private void SetNextIncentive(MiniGameResultController.GotItemParam incentive, long currentPoint)
    {
        if (incentive != null && incentive.firstProduct != null)
        {
            // Both values are measured from the previous threshold. With prevPoint 100, point 300
            // and currentPoint 180, the item needs 200 and shows 80.
            var requirePoint = incentive.point - incentive.prevPoint;
            var currentPointFromPrev = currentPoint - incentive.prevPoint;

            _nextItem.SetupNextItem(incentive.firstProduct, requirePoint, currentPointFromPrev);
        }
        else
        {
            // A null incentive, or one without a first product, shows the no-incentive state.
            _nextItem.SetNoIncentive();
        }
    }

    /// <summary>
    /// 演出を開始します。
    /// </summary>
    public void Play()
    {
        isPlaying = true;
        gameObject.SetActive(true);
        _nextItem.gameObject.SetActive(true);
        // Play depends on Setup having run, because only Setup assigns _initTransform and
        // _nextItem. OnComplete nulls _initTransform again, so each Play needs a fresh Setup.
        _nextItem.transform.position = _initTransform.position;
        StartCoroutine(CoPlay());
    }

    /// <summary>
    /// 演出処理コルーチン
    /// </summary>
    private IEnumerator CoPlay()
    {
        const float TEMP_HIDDEN_TIME = 0.3f;

        const float LIGHT_EFFECT_TIME = 0.2f;
        const float LIGHT_EFFECT_RENDERER_ALPHA = 0.8f;
        const float BEFORE_PLAY_CHANGE_ALPHA_TIME = 0.05f;

        _requestSkip = false;

        ShowBlackShield(TEMP_HIDDEN_TIME);
        _nextItem.Play(TEMP_HIDDEN_TIME);

        yield return new WaitForSeconds(TEMP_HIDDEN_TIME);

        if (_pauseThisLightEffect != null)
        {
            _pauseThisLightEffect.enabled = false;
        }

        var state = Obtero.Service.FishingServiceGenerated.New().GetState();
        var totalUserPoint = state.miniGame.totalUserPoint;

        // This is the remainder to the previous target, clamped at 0. A target of 300 with a total
        // of 350 gives 0, which counts as reached.
        var remainPoint = GetRemainPoint(_prevItemParam.point, totalUserPoint);

        // 達成した場合は最後だけ演出時間を取る
        // スキップ時に辻褄が合うように予め値をセットしておく
        _lastUserBp = (remainPoint == 0) ? _prevItemParam.point : totalUserPoint;

        // Skips pressed during the 0.3 s dim-in are discarded here.
        _requestSkip = false;

        yield return new WaitForSeconds(0.1f);

        // A skip during the 0.1 s pause means the tween never starts. The loop below then exits at
        // once, and StopTweenPoint receives the final remainder.
        if (!_requestSkip)
        {
            _nextItem.TweenRemainPoint(remainPoint, 0.3f);
        }

        while (_nextItem.isTweeningPoint
            && !_requestSkip)
        {
            yield return null;
        }

        if (_requestSkip)
        {
            _nextItem.StopTweenPoint(remainPoint);
            SoundManager.Instance.PlaySE(SeId.Button);
        }

        _requestSkip = false;

        yield return new WaitForSeconds(0.2f);

        // A null or empty earned list skips the flash stage entirely.
        var gotIncentive = _gotItemParams != null
            && _gotItemParams.Count > 0;

        if (gotIncentive)
        {
            foreach (var gotItemParam in _gotItemParams)
            {
                foreach (var product in gotItemParam.products)
                {
                    // For each product, the light effect moves under the item's got-animation
                    // transform and fades from 0 to 0.8 over 0.2 s.
                    _lightEffect.transform.parent = _nextItem.gotAnimationTransform;
                    _lightEffect.gameObject.SetActive(true);
                    _lightEffect.alpha = 0;
                    _lightEffect.ChangeAlpha(LIGHT_EFFECT_RENDERER_ALPHA, LIGHT_EFFECT_TIME);

                    _nextItem.SetupGotItem(product, gotItemParam.point);
                    _nextItem.PlayGotAnimation();

                    // Each product takes 0.5 s, plus 0.3 s unless a skip is pending. The flag is
                    // cleared for every product, so two unskipped products take 1.6 s, and one
                    // skip shortens only the current product.
                    yield return new WaitForSeconds(0.5f);

                    // スキップ処理
                    if (!_requestSkip)
                    {
                        yield return new WaitForSeconds(0.3f);
                    }

                    _requestSkip = false;
                }

                // This advances only after all products of one parameter have been shown.
                _lastUserBp = gotItemParam.point;
            }

            _lightEffect.ChangeAlpha(0, LIGHT_EFFECT_TIME);
        }

        _requestSkip = false;

        // The next target appears only if something was earned and the next parameter lists
        // products.
        if (gotIncentive
            && _nextItemParam != null
            && _nextItemParam.products.Count > 0)
        {
            yield return new WaitForSeconds(0.1f);

            _nextItem.Stop();
            // The display's progress counts from _lastUserBp, while the remainder uses the total.
            // With a last earned point of 300, a next point of 500 and a total of 350, the
            // remainder is 150.
            SetNextIncentive(_nextItemParam, _lastUserBp);

            _nextItem.Play(0);

            yield return new WaitForSeconds(0.25f);

            // より良いアイテムに対する現在BP数
            var nextItemRemainPoint = GetRemainPoint(_nextItemParam.point, totalUserPoint);
            _nextItem.TweenRemainPoint(nextItemRemainPoint, 0.3f);

            while (_nextItem.isTweeningPoint
                && !_requestSkip)
            {
                yield return null;
            }

            // スキップ処理
            if (_requestSkip)
            {
                _nextItem.StopTweenPoint(nextItemRemainPoint);
                SoundManager.Instance.PlaySE(SeId.Button);
                yield return new WaitForSeconds(0.1f);
            }
            else
            {
                yield return new WaitForSeconds(0.25f);
            }
        }

        _lightEffect.gameObject.SetActive(false);
        _requestSkip = false;

        // 演出終了
        HideBlackShield(TEMP_HIDDEN_TIME);
        _nextItem.Revert(TEMP_HIDDEN_TIME);

        yield return new WaitForSeconds(TEMP_HIDDEN_TIME);

        // isPlaying drops before the final 0.05 s wait, so a caller polling it can move on before
        // OnComplete hides the object.
        isPlaying = false;

        yield return new WaitForSeconds(BEFORE_PLAY_CHANGE_ALPHA_TIME);

        if (_pauseThisLightEffect != null)
        {
            _pauseThisLightEffect.enabled = true;
        }

        OnComplete();
    }

    /// <summary>
    /// 演出完了処理
    /// </summary>
    private void OnComplete()
    {
        // Clearing the parameters means the next Play needs a new Setup.
        isPlaying = false;
        _prevItemParam = null;
        _nextItemParam = null;
        _gotItemParams = null;
        _initTransform = null;

        _nextItem.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 演出をスキップします。
    /// </summary>
    public void Skip()
    {
        _requestSkip = true;
    }

    /// <summary>
    /// BPの残量を取得します。
    /// </summary>
    /// <param name="require">アイテム獲得までに必要の量</param>
    /// <param name="currentPoint">現在のBP量</param>
    /// <returns>BP残量</returns>
    private long GetRemainPoint(long require, long currentPoint)
    {
        // Never negative: a require of 200 with a current of 250 returns 0.
        var remainPoint = require - currentPoint;
        remainPoint = (remainPoint > 0) ? remainPoint : 0;

        return remainPoint;
    }

    /// <summary>
    /// BlackShieldを徐々に表示します。
    /// </summary>
    /// <param name="time">時間</param>
    private void ShowBlackShield(float time = 0.3f)
    {
        // Alpha resets to 0 only when the shield was inactive, so a shield that is already visible
        // fades from its current alpha to 0.6.
        if (!_blackShield.gameObject.activeSelf)
        {
            _blackShield.gameObject.SetActive(true);
            _blackShield.alpha = 0;
        }

        _blackShield.ChangeAlpha(0.6f, time);
    }

    /// <summary>
    /// BlackShieldを徐々に隠します。
    /// </summary>
    /// <param name="time">時間</param>
    private void HideBlackShield(float time = 0.3f)
    {
        // The shield is deactivated only after the fade finishes, through the callback.
        _blackShield.ChangeAlpha(0, time, DeactiveBlackShield);
    }

    private void DeactiveBlackShield()
    {
        _blackShield.gameObject.SetActive(false);
    }
}
