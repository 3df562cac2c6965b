/*
 * Runs the reveal of today's login reward. Setup fills the icon and labels, and SlideIn or an
 * outside call to PlayBonusGet starts the sequence. The icon shrinks from triple size onto its
 * resting scale, then OnBonusGetComplete shows the labels and plays the shake, light, smoke and
 * sound-word effects. _enableNextBonus picks the ending. With a next reward, onShowBonus fires at
 * once and a pulsing start prompt arms onStart. Without one, a two-second wait that the skip
 * button can cut short fires onShowBonus.
 */
using System.Collections;
using UnityEngine;

using Obtero;
using Obtero.Models.Data;

using Holoville.HOTween;

/// <summary>
/// Shows today's login reward: the icon drops in, effects play, and then either a tap-to-start
/// prompt with the next reward or a skippable wait before onShowBonus fires.
/// </summary>
// The prefab carried the SlideObject that slides the detail in and out.
[RequireComponent(typeof(SlideObject))]
public class LoginBonusDetail : Beltelio.Scene.BaseScript
{
    public delegate void LoginBonusDetailDelegate();
    /// <summary>
    /// Fired at most once, by the first accepted start tap, which then clears it.
    /// </summary>
    public LoginBonusDetailDelegate onStart;
    /// <summary>
    /// Fired once per reveal, either straight after the effects or after the skippable wait.
    /// </summary>
    public LoginBonusDetailDelegate onShowBonus;

    [SerializeField]
    private ItemIcon _itemIcon;
    [SerializeField]
    private UILabel bonusNameLabel;
    [SerializeField]
    private UILabel nextBonusLabel;
    [SerializeField]
    private UILabel resultBonusLabel;

    [SerializeField]
    private UISprite _startSprite;

    [SerializeField]
    private LightContainerAnimation _lightContainerAnimation;
    [SerializeField]
    private LoginSmokeEffectContainer _smokeEffectContainer;
    [SerializeField]
    private GameObject _onomatopoeiaAnimation;

    [SerializeField]
    private MotionObject[] _motionObjects;

    [SerializeField]
    private GameObject _currentGroupObj;
    [SerializeField]
    private GameObject _nextGroupObj;

    [SerializeField]
    private GameObject _startButtonObj;

    [SerializeField]
    private Transform _centerPosT;

    [SerializeField]
    private GameObject _skipButtonObj;

    /// <summary>
    /// Local position of the current-reward group as laid out, captured in Awake so
    /// SetCurrentGruopPosition can restore it after the group was moved to the center.
    /// </summary>
    private Vector3 _currentGroupDefaultPos = Vector3.zero;

    private SlideObject _slide;
    private Tweener _startTweener;

    private Vector3 _defaultItemIconScale;

    /// <summary>
    /// True only once ShowTapToStart has run while the start button was active; Setup turns it off
    /// again.
    /// </summary>
    private bool _enableStart;
    /// <summary>
    /// Chooses the layout (side by side or centered) and the ending of OnBonusGetComplete; set by
    /// the SetupWith... methods.
    /// </summary>
    private bool _enableNextBonus;
    /// <summary>
    /// True only during the two-second wait of the no-next-reward path, so skip taps outside that
    /// window do nothing.
    /// </summary>
    private bool _enableSkip;

    public override void Awake()
    {
        base.Awake();

        _slide = GetComponent<SlideObject>();

        // Kept as the tween target, so the reveal always lands on the scale the icon was authored
        // at, even after a previous reveal left it scaled.
        _defaultItemIconScale = _itemIcon.transform.localScale;

        _smokeEffectContainer.gameObject.SetActive(false);

        _currentGroupDefaultPos = _currentGroupObj.transform.localPosition;

        // _enableNextBonus is still false here, so the group starts centered until a SetupWithNext
        // call and the next repositioning.
        SetCurrentGruopPosition();
        // as the prefab wired: the skip button
        WireTaps(new GameObject[] { _skipButtonObj }, new string[] { "OnTapSkip" });
    }

    public override void Init()
    {
        base.Init();

        // Restores full opacity, because the pulse tweens may have left the prompt at any alpha
        // between 0.5 and 1.
        _startSprite.alpha = 1.0f;

        _itemIcon.gameObject.SetActive(false);
        bonusNameLabel.gameObject.SetActive(false);
        resultBonusLabel.gameObject.SetActive(false);

        _onomatopoeiaAnimation.gameObject.SetActive(false);

        _skipButtonObj.gameObject.SetActive(false);
        _enableSkip = false;
    }

    public override void Format()
    {
        base.Format();

        _slide.ResetPosition();

        // The pulse tweens restart each other forever, so the live one must be killed here or it
        // keeps animating after the screen is reset.
        if(_startTweener != null)
            _startTweener.Kill();
    }

    /// <summary>
    /// Shared by both public setups: stores the callbacks, disarms the start tap, and fills the
    /// icon and name label from today's reward.
    /// </summary>
    void Setup(BonusData bonus, LoginBonusDetailDelegate onShowBonus, LoginBonusDetailDelegate onStart)
    {
        //イベントハンドラ
        this.onShowBonus = onShowBonus;
        this.onStart = onStart;

        _enableStart = false;

        LoginBonusLargeData bonusData = bonus.userLogin.GetTodayBonus();

        _itemIcon.SetData(bonusData);

        var productName = bonusData.GetProductName();

        bonusNameLabel.text = productName + "獲得！";
    }

    /// <summary>
    /// Two-column variant: shows the next-reward group and start button, and looks up the reward
    /// for bonus.nextLoginBonusDays to fill the preview label.
    /// </summary>
    public void SetupWithNext(BonusData bonus, LoginBonusDetailDelegate onShowBonus, LoginBonusDetailDelegate onStart)
    {
        _enableNextBonus = true;

        Setup(bonus, onShowBonus, onStart);

        _nextGroupObj.SetActive(true);
        _startButtonObj.SetActive(true);

        var nextDays = bonus.nextLoginBonusDays;
        var nextBonusData = bonus.userLogin.GetLoginBonus(nextDays);

        var nextProductName = nextBonusData.GetProductName();

        nextBonusLabel.gameObject.SetActive(true);
        nextBonusLabel.text = "下回是贈送" + nextProductName + "！";
    }

    /// <summary>
    /// Single-column variant: no start callback, the next group and start button are hidden, and
    /// the current group is moved onto the center marker at once.
    /// </summary>
    public void SetupWithoutNext(BonusData bonus, LoginBonusDetailDelegate onShowBonus)
    {
        _enableNextBonus = false;

        Setup(bonus, onShowBonus, null);

        _nextGroupObj.SetActive(false);
        _startButtonObj.SetActive(false);

        _currentGroupObj.transform.position = _centerPosT.position;
    }

    /// <summary>
    /// The default position is restored as a local position, but the center is copied as a world
    /// position because _centerPosT can sit under a different parent.
    /// </summary>
    void SetCurrentGruopPosition()
    {
        if (_enableNextBonus)
            _currentGroupObj.transform.localPosition = _currentGroupDefaultPos;
        else
            _currentGroupObj.transform.position = _centerPosT.position;
    }

    public void SlideIn()
    {
        SetCurrentGruopPosition();

        _slide.SlideIn(() =>
        {
            // Invoke calls by method name, so renaming PlayBonusGet silently breaks this delayed
            // start 0.3 s after the slide finishes.
            Invoke("PlayBonusGet", 0.3f);
        });
    }

    public void SlideOut()
    {
        _slide.SlideOut();
    }

    public void ResetSlide()
    {
        _slide.ResetPosition();
    }

    public void PlayBonusGet()
    {
        // The icon starts at three times unit scale and the 0.1 s EaseInCubic tween shrinks it
        // onto the default scale, giving a fast slam-in.
        _itemIcon.transform.localScale = new Vector3(3,3,3);
        _itemIcon.gameObject.SetActive(true);

        // Drawn at depth 100 during the drop so it passes over everything else, then lowered to 60
        // once it lands.
        _itemIcon.depth = 100;

        // Skip stays disabled until the effects finish, so a tap during the drop cannot fire
        // onShowBonus early.
        _enableSkip = false;

        SetCurrentGruopPosition();

        HOTween.To(
            _itemIcon.transform,
            0.1f,
            new TweenParms()
                .Prop("localScale", _defaultItemIconScale)
                .Ease(EaseType.EaseInCubic)
                .OnComplete(() =>
                {
                    _itemIcon.depth = 60;
                    OnBonusGetComplete();
                })
        );
    }

    void OnBonusGetComplete()
    {
        bonusNameLabel.gameObject.SetActive(true);
        resultBonusLabel.gameObject.SetActive(true);

        AllObjectShake();

        _lightContainerAnimation.Play();

        _smokeEffectContainer.gameObject.SetActive(true);
        _smokeEffectContainer.Play();

        _onomatopoeiaAnimation.gameObject.SetActive(true);


        // With a next reward the start prompt carries the flow, so skip is hidden and onShowBonus
        // fires immediately.
        if (_enableNextBonus)
        {
            _skipButtonObj.gameObject.SetActive(false);
            ShowTapToStart();
            NotifyShowBonus();
        }
        else
        {
            _enableSkip = true;
            _skipButtonObj.gameObject.SetActive(true);
            // Started by name so that Skip can stop this exact coroutine with
            // StopCoroutine("CoWaitNotifyShowBonus").
            StartCoroutine("CoWaitNotifyShowBonus");
        }
    }

    IEnumerator CoWaitNotifyShowBonus()
    {
        yield return new WaitForSeconds(2.0f);

        // Disarming skip before notifying means a late tap cannot fire onShowBonus a second time.
        _enableSkip = false;
        NotifyShowBonus();
    }

    void NotifyShowBonus()
    {
        if (onShowBonus != null)
            onShowBonus();
    }

    void Skip()
    {
        // The flag gates the whole skip path: after the timer or an earlier skip has notified,
        // further taps are ignored.
        if (_enableSkip)
        {
            StopCoroutine("CoWaitNotifyShowBonus");
            _enableSkip = false;
            NotifyShowBonus();
        }
    }

    void AllObjectShake()
    {
        foreach (MotionObject motionObj in _motionObjects)
        {
            motionObj.Shake(20.0f, null, 0.1f);
        }
    }

    public void ShowTapToStart()
    {
        // Only the SetupWithNext path leaves the start button active, so without a next reward the
        // prompt still pulses but taps are never accepted.
        if(_startButtonObj.activeSelf)
            _enableStart = true;

        PlayWeakStart();
    }

    void PlayStrongStart()
    {
        // Together with PlayWeakStart this loops forever, fading the prompt between alpha 1.0 and
        // 0.5 over one second each way; _startTweener always holds the current leg so Format can
        // kill it.
        _startTweener = HOTween.To(
            _startSprite,
            1.0f,
            new TweenParms()
                .Prop(        "alpha", 1.0f)
                .OnComplete(()=>
                {
                    PlayWeakStart();
                })
        );
    }

    void PlayWeakStart()
    {
        _startTweener = HOTween.To(
            _startSprite,
            1.0f,
            new TweenParms()
                .Prop(        "alpha", 0.5f)
                .OnComplete(()=>
                {
                    PlayStrongStart();
                })
        );
    }

    void OnTapStart()
    {
        // Taps before the reveal finishes, or on the no-next path, are dropped here.
        if (!_enableStart)
            return;

        if (onStart != null)
        {
            onStart();
            // Cleared after the first call so repeated taps cannot start the next scene twice.
            onStart = null;
        }
    }

    void OnTapSkip()
    {
        Skip();
    }
}
