/*
 * Base behaviour for a usable card shown on the practice screen. A factory maps item data to the
 * matching card subclass and adds it as a component on a new GameObject. The caller then calls
 * Setup, which places the card image, and Use, which runs Execute or finishes at once. Subclasses
 * can call DefaultAnimation, which tweens the card, plays a smoke effect, removes the image and
 * then runs their continuation. Every path ends in OnFinish, which invokes the use callback and
 * destroys the card object, so each card instance is used once.
 */
using System;
using System.Collections;
using Holoville.HOTween;
using Obtero.Models.Data;
using Obtero.Common;
using Obtero.Models;
using Beltelio.Scene;
using UnityEngine;

public class CardBase : BaseScript
{
    public delegate void OnComplete();

    public delegate void OnAnimationComplete();

    public delegate void OnUseComplete();

    protected ItemData data;
    protected CardResultBase result;
    protected PracticeController practiceControler;
    protected UISprite _cardImage;

    private Vector3 initCardScale = new Vector3(0.8f, 0.8f, 1f);
    private int initCardDepth = 100;
    private float animationTime = 0.2f;
    private OnComplete _onDefaulAnimationComplete;
    protected OnUseComplete _onUseComplete;
    protected OnAnimationComplete _onAnimationComplete;
    protected Transform _cacheTransform;

    protected virtual Vector3 cardDefaulAnimationPosition { get { return new Vector3(0f, 90f, 0f); } }
    protected virtual Vector3 cardDefaulAnimationScale { get { return Vector3.one; } }
    protected virtual EaseType cardDefaultEaseType { get { return EaseType.EaseInOutSine; } }
    protected virtual AnimationPrefab cardSmokeAnimation { get { return practiceControler.cardSmokeAnimation; } }

    private Vector3 initCardPosition
    {
        get
        {
            // Starts the card at the confirm window's card position when that window is active, so
            // the card appears to move out of it. Otherwise it uses a fixed point far to the left
            // on x.
            var confirm = SceneManager.Instance.GetActiveScene<CardConfirmWindow>();
            if (confirm != null)
            {
                return confirm.cardTransform.position;
            }
            return new Vector3(-1000.3f, 0, 0);
        }
    }

    public static Type GetCardClassType(ItemData data)
    {
        // Stays null only for items outside the card category, after the error is logged.
        Type retType = null;
        if (data.category == ItemData.Category.CardItem)
        {
            switch (data.type)
            {
                case ItemBase.ItemType.CardForward:
                    return typeof(ForwardCard);
                case ItemBase.ItemType.CardAbilityGaugeSquare:
                    return typeof(CardAbilityGaugeSquare);
                case ItemBase.ItemType.CardMultiCoinGetSquare:
                    return typeof(CardMultiCoinGetSquare);
                case ItemBase.ItemType.CardDiceCount:
                    return typeof(CardDiceCount);
                case ItemBase.ItemType.CardTeamBand:
                    return typeof(CardTeamBand);
                case ItemBase.ItemType.CardEventCheer:
                    return typeof(CardEventCheer);
                default:
                    // Card item types without their own subclass get the plain CardBase, whose
                    // Execute just removes the image and finishes.
                    return typeof(CardBase);
            }
        }
        Debug.LogError("Support for category ItemData.Category.CardItem only." + "This item is " + data.category);
        return retType;
    }

    public static CardBase New(int cardItemId)
    {
        ItemData data = MasterDataManager.GetItem(cardItemId);
        GameObject rootObj = new GameObject("Card" + data.category.ToString());
        CardBase ret = null;
        // If adding the component throws, the error is logged, the half-built object is destroyed
        // and null is returned.
        try
        {
            Type clazz = CardBase.GetCardClassType(data);
            ret = rootObj.AddComponent(clazz) as CardBase;
            ret.data = data;
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
            UnityEngine.Object.Destroy(rootObj);
        }
        return ret;
    }

    public static T New<T>(int cardItemId) where T : CardBase
    {
        ItemData data = MasterDataManager.GetItem(cardItemId);
        // Unlike the non-generic New, this tolerates missing item data when naming the object and
        // does not check the category.
        var objectName = (data != null) ? data.category.ToString() : "Card";
        var rootObj = new GameObject(objectName);
        var ret = rootObj.AddComponent<T>();
        ret.data = data;
        return ret;
    }

    public override void Awake()
    {
        base.Awake();
        _cacheTransform = this.transform;
    }

    public virtual void Setup(PracticeController practiceControler, object cardResult)
    {
        this.practiceControler = practiceControler;
        // Needs Awake to have run first, because the overload below writes through
        // _cacheTransform.
        Setup(practiceControler.cardRoot, practiceControler.cardImagePrefab);
    }

    protected void Setup(Transform cardRoot, GameObject cardImagePrefab)
    {
        _cacheTransform.parent = cardRoot;
        _cacheTransform.localScale = initCardScale;
        _cacheTransform.position = initCardPosition;

        GameObject cardImage = NGUITools.AddChild(this.gameObject, cardImagePrefab);
        cardImage.transform.localPosition = Vector3.zero;
        _cardImage = cardImage.GetComponent<UISprite>();
        _cardImage.depth = initCardDepth;
        // The thumbnail sprite comes from the item's image number, and MakePixelPerfect sizes the
        // sprite to it.
        _cardImage.spriteName = SpriteNameUtil.GetCardItemThumbName(data.GetImageNumber());
        _cardImage.MakePixelPerfect();
    }

    public void Use(OnUseComplete onComplete = null)
    {
        // The callback is stored before the CanUse check so that OnFinish reports back on both the
        // usable and unusable paths.
        _onUseComplete = onComplete;
        if (CanUse())
        {
            Execute();
        }
        else
        {
            Debug.LogError(string.Format("{0}無法使用", this));
            OnFinish();
        }
    }

    public virtual bool CanUse()
    {
        CardAttrsBase effect = data.GetCardEffect();
        return effect.CanUse();
    }

    protected virtual void Execute()
    {
        DestroyCardImage();
        OnFinish();
    }

    protected void DestroyCardImage()
    {
        if (_cardImage != null)
        {
            Destroy(_cardImage.gameObject);
            _cardImage = null;
        }
    }

    /// <summary>
    /// The callback runs before Destroy, and Unity defers the object's destruction to the end of
    /// the frame.
    /// </summary>
    protected void OnFinish()
    {
        if (_onUseComplete != null)
        {
            _onUseComplete();
        }
        Destroy(gameObject);
    }

    protected void DefaultAnimation(OnComplete onComplete)
    {
        _onDefaulAnimationComplete = onComplete;
        Vector3 cardScale = cardDefaulAnimationScale;
        Vector3 cardPosition = cardDefaulAnimationPosition;

        // Runs for 0.2 seconds. Only when it completes does the smoke coroutine start, so the
        // smoke appears at the card's final position.
        HOTween.To(
            _cacheTransform,
            animationTime,
            new TweenParms()
                .Prop("localScale", cardScale)
                .Prop("localPosition", cardPosition)
                .Ease(cardDefaultEaseType)
                .OnComplete(() =>
                    {
                        StartCoroutine(CoPlaySmokeAndComplete());
                    }
                )
        );
    }

    /// <summary>
    /// Runs for about 0.6 seconds after the tween: the smoke starts at 0.3, the image is removed
    /// 0.1 later, and the smoke is hidden 0.2 after that. The continuation runs last.
    /// DestroyCardImage checks for null, so a subclass may call it again in that continuation.
    /// </summary>
    protected IEnumerator CoPlaySmokeAndComplete()
    {
        yield return new WaitForSeconds(0.3f);
        cardSmokeAnimation.gameObject.SetActive(true);
        cardSmokeAnimation.transform.position = transform.position;
        cardSmokeAnimation.animation.Play();
        yield return new WaitForSeconds(0.1f);
        DestroyCardImage();
        yield return new WaitForSeconds(0.2f);
        cardSmokeAnimation.DestroyAnimation();
        cardSmokeAnimation.gameObject.SetActive(false);

        if (_onDefaulAnimationComplete != null)
        {
            _onDefaulAnimationComplete();
        }
    }
}
