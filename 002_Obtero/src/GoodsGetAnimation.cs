/*
 * Plays a timed pop-up for an acquired item. Play resets every part, stores the callbacks, fills
 * in the localized name, loads the item sprite with an error-sprite fallback, and starts a
 * coroutine. The coroutine runs an optional light pole and light ball intro, then pops the item,
 * light and text in with a scale overshoot. It shows the amount when it is above one, plays shine
 * particles, and fades everything out. Finally the item either flies into the collection page or
 * is hidden. The show, hit and complete callbacks each fire at most once per Play and are cleared
 * after use.
 */
using Holoville.HOTween;
using Beltelio;
using Obtero.Assets;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using System.Collections;
using UnityEngine;

public class GoodsGetAnimation : BaseGameAnimation
{
    public delegate void OnComplete();

    public delegate void OnHit();

    [SerializeField]
    private ColorObject _goodsContainer;

    [SerializeField]
    private UISprite _goodsSprite;

    [SerializeField]
    private UILabel _goodsName;

    [SerializeField]
    private ColorObject _lightEffect;

    [SerializeField]
    private ColorObject _nameContainer;

    [SerializeField]
    private ParticleSystem _shine;

    [SerializeField]
    private ParticleSystem _spark;

    [SerializeField]
    private GameObject _lightPole;

    [SerializeField]
    private ParticleSystem _selection;

    [SerializeField]
    private MotionObject _lightball;

    [SerializeField]
    private UIAtlas _commonAtlas;

    [SerializeField]
    private MotionObject _goodsGetText;

    [SerializeField]
    private NumberImage _amount;

    /// <summary>
    /// The scale the sprite shrinks to while it flies to the collection page.
    /// </summary>
    private readonly Vector3 _goodsSmallScale = new Vector3(0.3f, 0.3f, 0.3f);

    private OnComplete _onShowComplete;

    private OnComplete _onComplete;

    private OnHit _onHit;

    private ItemData _item;

    private int _havingAmount;

    private CollectionItemPageManager _pageManager;

    private bool _showLightPole;

    /// <summary>
    /// Returns every part to hidden, transparent starting values so that each Play starts from the
    /// same state.
    /// </summary>
    private void InitAnimation()
    {
        this._goodsSprite.gameObject.SetActive(false);
        this._goodsSprite.transform.localScale = Vector3.one;
        this._goodsSprite.transform.localPosition = Vector3.zero;
        this._goodsContainer.alpha = 0f;
        this._lightEffect.gameObject.SetActive(false);
        this._lightEffect.alpha = 0f;
        this._lightEffect.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        this._nameContainer.gameObject.SetActive(false);
        this._nameContainer.alpha = 0f;
        this._shine.gameObject.SetActive(false);
        this._shine.Clear();
        this._spark.gameObject.SetActive(false);
        this._spark.Clear();
        this._selection.gameObject.SetActive(false);
        this._selection.Clear();
        this._lightPole.SetActive(false);
        this._lightball.gameObject.SetActive(false);
        this._lightball.transform.localScale = new Vector3(5f, 5f, 1f);
        this._goodsGetText.gameObject.SetActive(false);
        this._goodsGetText.alpha = 0f;
        this._goodsGetText.gameObject.transform.localScale = new Vector3(0.2f, 0.2f, 1f);
        this._amount.gameObject.SetActive(false);
        this._amount.transform.localScale = Vector3.one;
    }

    public void Play(ItemData item, OnComplete onShowComplete, OnComplete completeCallback, OnHit hitCallback = null, CollectionItemPageManager pageManager = null, bool showLightPole = false, int havingAmount = 1)
    {
        // Activating the object first lets StartCoroutine run, since Unity does not start
        // coroutines on an inactive object.
        base.gameObject.SetActive(true);
        this.InitAnimation();
        this._onShowComplete = onShowComplete;
        this._onComplete = completeCallback;
        this._onHit = hitCallback;
        this._item = item;
        this._havingAmount = havingAmount;
        this._pageManager = pageManager;
        this._showLightPole = showLightPole;
        string format = Localization.instance.Get("practice_goods_getted");
        this._goodsName.text = string.Format(format, this._item.name);
        // If loading fails or leaves the sprite disabled, the error sprite from the common atlas
        // is shown instead.
        this._goodsSprite.Show(this._item).OnCompleted(delegate (Operation op)
        {
            if (!op.Success || !this._goodsSprite.enabled)
            {
                this._goodsSprite.enabled = true;
                this._goodsSprite.atlas = this._commonAtlas;
                this._goodsSprite.spriteName = "good_img_error";
            }
        });
        StartCoroutine(CoPlayAnimation());
    }

    private IEnumerator CoPlayAnimation()
    {
        // The sprite starts at 0.2 so the later tween visibly grows it.
        this._goodsSprite.transform.localScale = new Vector3(0.2f, 0.2f, 1f);
        // The optional intro adds 0.96 seconds: the light pole and selection particles appear,
        // then the light ball rises from y -900 to the centre and settles from scale 5 to 2.
        if (this._showLightPole)
        {
            this._lightball.transform.localPosition = new Vector3(0f, -900f, 0f);
            yield return new WaitForSeconds(0.06f);
            this._lightPole.SetActive(value: true);
            this._selection.gameObject.SetActive(value: true);
            this._selection.Play();
            Singleton<SoundManager>.Instance.PlaySEByEffect(SeId.GameSkillUp, 0, EffectSESourceIndex.Index1, 3f);
            yield return new WaitForSeconds(0.3f);
            Singleton<SoundManager>.Instance.PlaySE(SeId.GetCoinS, 0);
            this._lightball.gameObject.SetActive(value: true);
            HOTween.To(this._lightball.gameObject.transform, 0.25f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutBack));
            yield return new WaitForSeconds(0.5f);
            HOTween.To(this._lightball.gameObject.transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(2f, 2f, 1f)).Ease(EaseType.EaseOutBack));
            yield return new WaitForSeconds(0.1f);
        }
        this._goodsSprite.gameObject.SetActive(value: true);
        this._goodsContainer.ChangeAlpha(1f, 0.5f);
        this._goodsGetText.gameObject.SetActive(value: true);
        this._goodsGetText.ChangeAlpha(1f, 0.5f);
        this._lightEffect.gameObject.SetActive(value: true);
        this._lightEffect.ChangeAlpha(1f, 0.5f);
        this._amount.gameObject.SetActive(value: false);
        yield return new WaitForSeconds(0.1f);
        // The light and the sprite overshoot to scale 2 and then ease back to 1.35 and 1 in the
        // next step.
        HOTween.To(this._lightEffect.gameObject.transform, 0.15f, new TweenParms().Prop("localScale", new Vector3(2f, 2f, 1f)).Ease(EaseType.EaseOutCubic));
        HOTween.To(this._goodsSprite.gameObject.transform, 0.15f, new TweenParms().Prop("localScale", new Vector3(2f, 2f, 1f)).Ease(EaseType.EaseOutCubic));
        HOTween.To(this._goodsGetText.gameObject.transform, 0.15f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseOutCubic));
        yield return new WaitForSeconds(0.1f);
        this._lightball.gameObject.SetActive(value: false);
        HOTween.To(this._lightEffect.gameObject.transform, 0.15f, new TweenParms().Prop("localScale", new Vector3(1.35f, 1.35f, 1f)).Ease(EaseType.EaseInSine));
        HOTween.To(this._goodsSprite.gameObject.transform, 0.15f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInSine));
        this._nameContainer.gameObject.SetActive(value: true);
        this._nameContainer.ChangeAlpha(1f, 0.2f);
        yield return new WaitForSeconds(0.15f);
        // The amount appears only above one. It starts at scale 2 and shrinks to 0.7, adding 0.25
        // seconds.
        if (this._havingAmount > 1)
        {
            yield return new WaitForSeconds(0.1f);
            this._amount.gameObject.SetActive(value: true);
            this._amount.SetNumber(this._havingAmount);
            this._amount.gameObject.transform.localScale = new Vector3(2f, 2f);
            HOTween.To(this._amount.gameObject.transform, 0.15f, new TweenParms().Prop("localScale", Vector3.one * 0.7f).Ease(EaseType.EaseInCubic));
            yield return new WaitForSeconds(0.15f);
        }
        this._goodsContainer.GetComponent<Animation>().Play();
        // Fires once the item is fully shown: 0.35 seconds after start when there is no intro and
        // no amount.
        if (this._onShowComplete != null)
        {
            this._onShowComplete();
            this._onShowComplete = null;
        }
        this._shine.gameObject.SetActive(value: true);
        this._shine.Play();
        this._spark.gameObject.SetActive(value: true);
        this._spark.Play();
        // Holds for 1.8 seconds, then fades the light, name and text over 0.2 seconds before
        // hiding them.
        yield return new WaitForSeconds(1.8f);
        this._lightEffect.ChangeAlpha(0f, 0.2f);
        this._nameContainer.ChangeAlpha(0f, 0.2f);
        this._goodsGetText.ChangeAlpha(0f, 0.2f);
        yield return new WaitForSeconds(0.2f);
        this._spark.gameObject.SetActive(value: false);
        this._shine.gameObject.SetActive(value: false);
        this._lightEffect.gameObject.SetActive(value: false);
        this._nameContainer.gameObject.SetActive(value: false);
        this._goodsGetText.gameObject.SetActive(value: false);
        // With a page manager the item flies into the collection; without one it is simply hidden.
        if (this._pageManager != null)
        {
            Singleton<SoundManager>.Instance.PlaySE(SeId.GetDicePopup);
            this._pageManager.MoveIconsRight(0.2f);
            bool isFlying = true;
            // Moves the sprite in world space to the page's first icon slot and shrinks it over
            // the same 0.2 seconds that the existing icons shift right.
            HOTween.To(this._goodsSprite.transform, 0.2f, new TweenParms().Prop("position", this._pageManager.GetInitIconWorldPosition()).Prop("localScale", this._goodsSmallScale).Ease(EaseType.EaseInCubic).OnComplete(() =>
            {
                isFlying = false;
                this._goodsSprite.gameObject.SetActive(value: false);
                this._pageManager.CreateNewIcon(this._item);
                if (this._onHit != null)
                {
                    this._onHit();
                    this._onHit = null;
                }
            }));
            // HOTween runs outside this coroutine, so the coroutine polls every frame until the
            // tween's OnComplete clears isFlying.
            while (isFlying)
            {
                yield return 0;
            }
        }
        else
        {
            this._goodsSprite.gameObject.SetActive(value: false);
        }
        this.AnimationComplete();
    }

    private void AnimationComplete()
    {
        // The object is deactivated before the callback runs. The callback is copied and the field
        // cleared first, so a callback that calls Play again keeps its new _onComplete.
        base.gameObject.SetActive(value: false);
        if (this._onComplete != null)
        {
            OnComplete onComplete = this._onComplete;
            this._onComplete = null;
            onComplete();
        }
    }
}
