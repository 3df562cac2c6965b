/*
 * Shows one reward slot in either of two modes: a reward already gained, or the next reward with
 * the BP still needed and a progress gauge. Both modes show the product icon and name, which are
 * reloaded only when a different product is set. TweenRemainPoint counts the remaining BP down
 * under a looping sound, feeding each step into the gauge, and the sound stops when the tween ends
 * or is stopped. SetNoIncentive switches the whole slot to its empty display.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;
using Obtero;
using Obtero.Common;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Obtero.Models.Data;

public class FishingResultIncentiveItem : BaseScript
{
    [SerializeField]
    private GameObject _hasIncentive;
    [SerializeField]
    private GameObject _noIncentive;

    /// <summary> 報酬画像 </summary>
    [SerializeField]
    private ItemIcon _itemIcon;

    [SerializeField]
    private GameObject _nextIncenticeRoot;
    /// <summary> 報酬名前 </summary>
    [SerializeField]
    private UILabel _nextItemName;
    /// <summary> 報酬まで何BP </summary>
    [SerializeField]
    private NumberImageTweener _nextRemainBP;
    /// <summary> 報酬まで背景ゲージ </summary>
    [SerializeField]
    private UISlider _gotBpGauge;
    [SerializeField]
    protected UIAnchor _remainBpAnchor;

    [SerializeField]
    private GameObject _gotIncenticeRoot;

    public bool isTweeningPoint { get { return _nextRemainBP.isTweening; } }

    /// <summary>
    /// Span between the previous and the next reward threshold; the gauge divides by it.
    /// </summary>
    private long _needPoint = 0;
    private ProductEntity _lastProduct;


    public virtual void SetupGotItem(ProductEntity product, long breakthroughBP)
    {
        _hasIncentive.SetActive(true);
        _noIncentive.SetActive(false);

        _gotIncenticeRoot.SetActive(true);
        _nextIncenticeRoot.SetActive(false);

        SetProductData(product);
    }

    /// <summary>
    /// Example: needPoint 500 and gotPoint 200 show 300 remaining and a gauge of 0.4.
    /// </summary>
    public virtual void SetupNextItem(ProductEntity product, long needPoint, long gotPoint)
    {
        _hasIncentive.SetActive(true);
        _noIncentive.SetActive(false);

        _nextIncenticeRoot.SetActive(true);
        _gotIncenticeRoot.SetActive(false);

        SetProductData(product);

        _needPoint = needPoint;
        var restPoint = _needPoint - gotPoint;
        _nextRemainBP.number = restPoint;

        if (_remainBpAnchor != null)
        {
            _remainBpAnchor.enabled = true;
        }

        if (_gotBpGauge != null)
        {
            _gotBpGauge.value = (float)gotPoint / (float)_needPoint;
        }
    }

    /// <summary>
    /// Compares by reference to the last product so repeated setups skip reloading the icon and
    /// name.
    /// </summary>
    private void SetProductData(ProductEntity product)
    {
        if (product != _lastProduct)
        {
            _itemIcon.SetData(product);
            _nextItemName.text = product.GetProductName();
            _lastProduct = product;
        }
    }

    /// <summary>
    /// Counts the displayed remainder to remainPoint over time; each update moves the gauge and
    /// completion stops the loop sound started here.
    /// </summary>
    public void TweenRemainPoint(long remainPoint, float time)
    {
        if (_remainBpAnchor != null)
        {
            _remainBpAnchor.enabled = false;
        }

        Singleton<SoundManager>.Instance.PlayLoopSE(SeId.GaugeUp);
        _nextRemainBP.TweenTo(remainPoint, time, EaseType.Linear, NumberImageTweener.ResetType.Kill, OnTweenPointComplete, OnRemainPointUpdate);
    }

    /// <summary>
    /// Turns the tweened remainder back into gauge fill, e.g. need 500 and remain 300 give 200 /
    /// 500 = 0.4; got is a float so the division keeps fractions.
    /// </summary>
    private void OnRemainPointUpdate(long remainPoint)
    {
        float got = _needPoint - remainPoint;
        var percent = got / _needPoint;
        _gotBpGauge.value = percent;
    }

    private void OnTweenPointComplete()
    {
        Singleton<SoundManager>.Instance.StopLoopSE();
    }

    /// <summary> BPポイントのアニメーションを止める </summary>
    public void StopTweenPoint(long? stopPoint = null)
    {
        _nextRemainBP.Stop();

        if (stopPoint != null)
        {
            _nextRemainBP.number = (long)stopPoint;
        }

        OnTweenPointComplete();
    }

    public void SetNoIncentive()
    {
        _noIncentive.SetActive(true);
        _hasIncentive.SetActive(false);
    }

    public virtual void Stop()
    {
        _nextRemainBP.Stop();
    }

    #region Scene

    /// <summary>
    /// Clears the product cache so the next setup always reloads the icon and name.
    /// </summary>
    public override void Format()
    {
        _lastProduct = null;
        base.Format();
    }

    #endregion
}
