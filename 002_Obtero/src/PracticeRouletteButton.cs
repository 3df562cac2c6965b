/*
 * Show picks the icon and the localized label from the button type, slides the button in and can
 * enable it once the slide ends. Hide stops the idle animation and slides the button out,
 * deactivating the object when the slide is done. Taps reach the stored callback through OnPress,
 * and Update keeps two light sprites at the alpha held in lightAlpha.
 */
using System;
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using Obtero.Models.Data;

/// <summary>
/// Slide-in button that starts a roulette. The tap callback is replaced on each Show.
/// </summary>
// The button prefab carried the Animation that IsEnable plays and Hide stops, and the collider IsEnable switches.
[RequireComponent(typeof(Animation), typeof(BoxCollider))]
public class PracticeRouletteButton : BaseScript {

    // ----------------------------------------------------
    // Delegate 宣言

    public delegate void  OnPressDelegate();

    public enum ButtonType
    {
        CoinRoulette,
        CardRoulette,
        GameItemExpUpRoulette,
    }

    // ----------------------------------------------------
    // インスペクタのUI

    [SerializeField]
    private UISprite _icon;
    [SerializeField]
    private UILabel _txtName;
    [SerializeField]
    private SlideInOutObject _inOutSlider;
    [SerializeField]
    private SpriteRenderer _buttonLight;
    [SerializeField]
    private SpriteRenderer _buttonTapLight;
    // ----------------------------------------------------

    private OnPressDelegate _onPress;

    public float lightAlpha;

    /// <summary>
    /// The getter reads the collider's enabled flag. The setter switches the collider and this
    /// component together, and enabling also restarts the Animation that Hide stops; disabling does
    /// not stop it.
    /// </summary>
    public bool IsEnable
    {
        get
        {
            return GetComponent<Collider>().enabled;
        }
        set
        {
            GetComponent<Collider>().enabled = value;
            enabled = value;
            if (value)
            {
                GetComponent<Animation>().Play();
            }
        }
    }

    public void Show(ButtonType buttonType, OnPressDelegate onPress, bool enableWhenShowComplete = false, SlideInOutObject.OnComplete onShowComplete = null)
    {
        _onPress = onPress;

        // In the first tutorial the button is moved to the tutorial layer, passing revertOther,
        // and Hide reverts it.
        if (MyUserData.Instance.IsInFirstTutorial())
        {
            TutorialManager.Instance.ChangeLayer(gameObject, revertOther: true);
        }
        _icon.spriteName = GetIconSpriteName(buttonType);
        _icon.MakePixelPerfect();
        _txtName.text = GetButtonLabel(buttonType);
        gameObject.SetActive(true);
        // IsEnable is set only when enableWhenShowComplete is true; otherwise the button keeps its
        // current enabled state, so a caller that passes false must enable it later.
        _inOutSlider.SlideIn(false, () =>
        {
            if (enableWhenShowComplete)
            {
                IsEnable = true;
            }
            if (onShowComplete != null)
            {
                onShowComplete();
            }
        });
    }

    public void Hide(bool isImmediate = false)
    {
        if (MyUserData.Instance.IsInFirstTutorial())
        {
            TutorialManager.Instance.RevertLayer(gameObject);
        }
        // Hide does not change IsEnable.
        GetComponent<Animation>().Stop();
        _inOutSlider.SlideOut(isImmediate, OnSlideOutComplete);
    }

    private void OnSlideOutComplete()
    {
        gameObject.SetActive(false);
    }

    private void OnPress(bool isPress)
    {
        // Only the press-down call (true) fires the callback; the release call is ignored.
        if (isPress && _onPress != null)
        {
            _onPress();
        }
    }

    private string GetIconSpriteName(ButtonType buttonType)
    {
        switch (buttonType)
        {
            case ButtonType.CoinRoulette:
                return "icon_coin";
            case ButtonType.CardRoulette:
                return "icon_card";
            case ButtonType.GameItemExpUpRoulette:
                return "icon_exp_up";
        }

        // A value outside the three cases gives an empty sprite name.
        return string.Empty;
    }

    private string GetButtonLabel(ButtonType buttonType)
    {
        switch (buttonType)
        {
            case ButtonType.CoinRoulette:
                return Localization.instance.Get("practice_roulette_button_coin");
            case ButtonType.CardRoulette:
                return Localization.instance.Get("practice_roulette_button_card");
            case ButtonType.GameItemExpUpRoulette:
                return Localization.instance.Get("practice_roulette_button_exp_up");
        }

        return string.Empty;
    }

    void Update()
    {
        // The color is white RGB with lightAlpha, copied to both light sprites each frame while
        // the component is enabled, so a change to lightAlpha shows on the next frame.
        Color color = new Color(1, 1, 1, lightAlpha);
        _buttonLight.color = color;
        _buttonTapLight.color = color;
    }
}
