/*
 * Handles the minigame's two tap targets, a full-area rect and an action button, by relaying NGUI
 * button messages to the callbacks given in Setup. It also drives the blinking tap prompt and the
 * button's slide. Awake gives each message object a BoxCollider aimed at this object's handlers
 * and then disables both colliders, so no tap arrives until the Enable methods are called. Setup
 * and SwitchBattingMode pick the button sprites. ShowTapText fades the prompt in and then starts
 * an endless blink coroutine, which HideTapText stops before fading the prompt out.
 */
using System.Collections;
using static Obtero.Const;
using UnityEngine;

public class MiniGameTap : Beltelio.Scene.BaseScript
{
    [SerializeField] private SlideInOutObject _slideInout;
    [SerializeField] private UIButtonMessage _rectMessage;
    [SerializeField] private UIButtonMessage _buttonMessage;
    [SerializeField] private ColorObject _tapTextColorObject;
    [SerializeField] private  UISprite _tapTextTail;
    [SerializeField] private AirBurstEffect _tapEffect;
    [SerializeField] private Animation _tapAnimation;
    [SerializeField] private UISprite _buttonIconSprite;
    [SerializeField] private UISprite _buttonBalloonSprite;

    public enum TapText
    {
        Start,
        End,
        Back,
    }

    public delegate void OnClick();

    /// <summary>
    /// Either callback may be null, in which case that tap does nothing beyond the button effect.
    /// </summary>
    private OnClick _onClickRect;
    private OnClick _onClickButton;

    public override void Awake()
    {
        base.Awake();
        // as the scene file wired: the screen and the button, each on its collider
        _rectMessage.gameObject.AddComponent<BoxCollider>(); _rectMessage.target = gameObject; _rectMessage.functionName = "OnClickRect";
        _buttonMessage.gameObject.AddComponent<BoxCollider>(); _buttonMessage.target = gameObject; _buttonMessage.functionName = "OnClickButton";

        // Both colliders start disabled, so callers must call EnableRectMessage and
        // EnableButtonMessage before taps register.
        DisableButtonMessage();
        DisableRectMessage();
    }


    public void Setup(MinigameType miniGameType, OnClick onClickRect, OnClick onClickButton)
    {
        _onClickRect = onClickRect;
        _onClickButton = onClickButton;
        
        // All three pitching types share the pitching sprites. Snowball fight uses its own icon
        // with the pitching balloon, and every other type gets the batting sprites.
        switch (miniGameType)
        {
            case MinigameType.Batting:
                _buttonIconSprite.spriteName = "button_icon_batting";
                _buttonBalloonSprite.spriteName = "button_balloon_batting";
                break;
            case MinigameType.Pitching:
            case MinigameType.PitchingDuel:
            case MinigameType.PitchingDuelLeft:
                _buttonIconSprite.spriteName = "button_icon_pitching";
                _buttonBalloonSprite.spriteName = "button_balloon_pitching";
                break;
            case MinigameType.SnowBallFight:
                _buttonIconSprite.spriteName = "button_snow";
                _buttonBalloonSprite.spriteName = "button_balloon_pitching";
                break;
            default:
                _buttonIconSprite.spriteName = "button_icon_batting";
                _buttonBalloonSprite.spriteName = "button_balloon_batting";
                break;
        }
       
        // Resizes both sprites to the native size of the newly chosen sprite names.
        _buttonIconSprite.MakePixelPerfect();
        _buttonBalloonSprite.MakePixelPerfect();
    }

    public void SwitchBattingMode(MinigameBattingMode mode)
    {
        // Only Precision gets the special sprites; every other batting mode restores the normal
        // batting pair.
        switch (mode)
        {
            case MinigameBattingMode.Precision:
                _buttonBalloonSprite.spriteName = "button_balloon_batting_neraiuchi";
                _buttonIconSprite.spriteName = "button_icon_batting_neraiuhi";
                break;
            default:
                _buttonIconSprite.spriteName = "button_icon_batting";
                _buttonBalloonSprite.spriteName = "button_balloon_batting";
                break;
        }
        _buttonIconSprite.MakePixelPerfect();
        _buttonBalloonSprite.MakePixelPerfect();
    }
   
    /// <summary>
    /// Called by name through the UIButtonMessage set up in Awake, as is OnClickButton, so renaming
    /// either handler stops its taps.
    /// </summary>
    private void OnClickRect()
    {
        if (_onClickRect != null)
        {
            _onClickRect();
        }
    }

    private void OnClickButton()
    {
        // The tap effect plays even when no button callback is set.
        TapEffect();
        if (_onClickButton != null)
        {
            _onClickButton();
        }
    }
    
    public void ShowTapText(TapText txt, Vector3 offset)
    {
        _tapTextColorObject.gameObject.SetActive(true);
        switch (txt)
        {
            case TapText.Start:
                _tapTextTail.spriteName = "cutin_touch_start";
                _tapTextColorObject.transform.localPosition = new Vector3(0f, -337f, 0f);
                break;

            case TapText.End:
                _tapTextTail.spriteName = "cutin_touch_end";
                _tapTextColorObject.transform.localPosition = new Vector3(0f , -335f, 0f);
                break;

            case TapText.Back:
                _tapTextTail.spriteName = "cutin_touch_back";
                _tapTextColorObject.transform.localPosition = new Vector3(45f, -335f, 0f);
                break;
        }

        // The offset is added to the base position for the chosen text. Example: Back with offset
        // (0, 10, 0) ends at (45, -325, 0).
        _tapTextColorObject.transform.localPosition += offset;
        _tapTextTail.MakePixelPerfect();
        // The fade-in starts from fully transparent and, after 0.3 seconds, hands over to the
        // blink loop.
        _tapTextColorObject.alpha = 0f;
        _tapTextColorObject.ChangeAlpha(1f, 0.3f, delegate {
            StartCoroutine(CoLoopTapText());
        });
    }

    private IEnumerator CoLoopTapText()
    {
        // The loop runs until StopAllCoroutines. Because alpha starts at 0 and the prompt has just
        // faded to 1, the first pass fades it out over 0.6 seconds, the next fades it back in, and
        // so on.
        var isComplete = false;
        var alpha = 0f;
        while (true)
        {
            _tapTextColorObject.ChangeAlpha(alpha, 0.6f, () =>
            {
                isComplete = true;
            });

            while (!isComplete)
            {
                yield return new WaitForEndOfFrame();
            }

            // Flips the target between 0 and 1 after each finished fade.
            alpha = alpha > 0f ? 0 : 1;

            isComplete = false;
        }
    }

    public void HideTapText()
    {
        // This stops the blink loop, and with it any other coroutine this component is running.
        StopAllCoroutines();
        _tapTextColorObject.ChangeAlpha(0f, 0.3f, delegate {
            _tapTextColorObject.gameObject.SetActive(false);
        });
    }

    public void ShowButton()
    {
        _slideInout.gameObject.SetActive(true);
        // The button is first put in its out state immediately, so the slide-in always starts from
        // outside.
        _slideInout.SlideOut(true);
        _slideInout.SlideIn();
    }

    public void HideButton(bool hideImmediate = false)
    {
        _slideInout.SlideOut(hideImmediate);
    }

    public void DeactivateButton()
    {
        _slideInout.SlideOut(true);
        // The button is snapped out before deactivating, so the next ShowButton starts from the
        // out state.
        _slideInout.gameObject.SetActive(false);
    }

    public void EnableRectMessage()
    {
        _rectMessage.GetComponent<Collider>().enabled = true;
    }

    public void DisableRectMessage()
    {
        _rectMessage.GetComponent<Collider>().enabled = false;
    }

    public void EnableButtonMessage()
    {
        _buttonMessage.GetComponent<Collider>().enabled = true;
    }

    public void DisableButtonMessage()
    {
        _buttonMessage.GetComponent<Collider>().enabled = false;
    }

    private void TapEffect()
    {
        var pos = Vector3.zero;
        // With no current touch, the effect plays at the button's local origin.
        if (UICamera.currentTouch != null)
        {
            var cam = UICamera.currentTouch.pressedCam;
            var mousePos = UICamera.currentTouch.pos;
            // 背景の為depthを大きくしている
            var pressPosition = cam.ScreenToWorldPoint(mousePos) + new Vector3(0, 0, 4000);
            // The press point is converted into the button's local space and then used as the
            // effect's local position.
            pos = _buttonMessage.transform.InverseTransformPoint(pressPosition);
        }

        _tapAnimation.Play();
        _tapEffect.transform.localPosition = pos;
        _tapEffect.Play();
    }
}
