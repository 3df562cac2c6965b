/*
 * Shows the next login reward and waits for one tap before continuing. Awake hooks a tap on the
 * start sprite to OnTapStart. Init starts an endless alpha pulse on that sprite, which Format
 * stops. Setup must run before a tap matters: it looks up the reward for nextLoginBonusDays, fills
 * the icon and label, and stores the callback, which fires at most once.
 */
using UnityEngine;
using Beltelio.Scene;

using Obtero;
using Obtero.Models.Data;

using Holoville.HOTween;

/// <summary>
/// Second page of the login reward, which previews the next reward and waits for a tap to continue.
/// </summary>
// The prefab carried the SlideObject that slides the trailer in.
[RequireComponent(typeof(SlideObject))]
public class LoginBonusTrailer : BaseScript
{
    [SerializeField]
    private ItemIcon _itemIcon;
    [SerializeField]
    private UILabel _bonusLabel;
    [SerializeField]
    private UISprite _startSprite;


    SlideObject _slider;
    Tweener _startTweener;


    public delegate void TapStartDelegate();
    public TapStartDelegate onStart;

    public override void Awake()
    {
        base.Awake();
        _slider = GetComponent<SlideObject>();
        // The scene file wired the start prompt's tap to this handler.
        UIButtonMessage m = _startSprite.gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapStart";
    }

    public override void Init()
    {
        base.Init();
        // Starts the pulse at once, so the prompt is already animating when the trailer slides in.
        PlayWeakStart();
    }

    public override void Format()
    {
        base.Format();
        _slider.ResetPosition();

        if(_startTweener != null)
            _startTweener.Kill();
    }

    public void Setup(BonusData bonus, TapStartDelegate onStart)
    {
        var nextDays = bonus.nextLoginBonusDays;
        // Same lookup as the detail's next-reward preview: the reward for the day count in
        // nextLoginBonusDays.
        var nextBonusData = bonus.userLogin.GetLoginBonus(nextDays);

        _itemIcon.SetData(nextBonusData);

        var nextProductName = nextBonusData.GetProductName();
        _bonusLabel.text = string.Format("下回是{0}", nextProductName);

        this.onStart = onStart;
    }

    public void SlideIn()
    {
        _slider.SlideIn();
    }

    void PlayStrongStart()
    {
        // Pulse loop with PlayWeakStart: one second to full opacity, one second to half, repeated;
        // _startTweener tracks the running leg.
        _startTweener = HOTween.To(
            _startSprite,
            1.0f,
            new TweenParms()
            .Prop(        "alpha", 1.0f)
            .OnComplete(()=>{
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
            .OnComplete(()=>{
                PlayStrongStart();
            })
        );
    }

    void OnTapStart()
    {
        if (onStart != null)
        {
            onStart();
            // Cleared so only the first tap continues; later taps find null and do nothing.
            onStart              = null;
        }
    }

}
