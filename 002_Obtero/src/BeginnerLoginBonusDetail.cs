/*
 * Shows the detail panel for today's bonus item. Awake makes the panel invisible: texts at alpha
 * 0, icon at scale 0, light rotation off. Setup fills the icon and labels, picks the final-day
 * styling and keeps the panel inactive until Show. Show fades the texts in, plays the icon
 * animation, starts the light and plays a sound. FadeOut fades the light and panel, deactivates
 * the panel and light, and only then calls onComplete, which the board uses to show the next
 * panel.
 */
using UnityEngine;
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;
using Obtero;

using Obtero.Models.Data;

public class BeginnerLoginBonusDetail : BaseScript
{
    const float LIGHT_DURATION_TIME = 0.8f;
    const float POP_UP_ITEM_ICON_DURATION_TIME = 0.3f;
    const float POP_DOWN_ITEM_ICON_DURATION_TIME = 0.2f;
    const float FADE_IN_DURATION_TIME = 0.5f;
    const float FADE_OUT_DURATION_TIME = 0.2f;

    /// <summary>
    /// Item-name color used on normal days; on the final day Setup uses yellow instead.
    /// </summary>
    static readonly Color NORMAL_DAY_ITEM_NAME_COLOR = ColorUtil.RGBAToColor(99, 243, 97, 255);

    [SerializeField]
    ColorObject[] _colorObjs;
    [SerializeField]
    UIPanel _uiPanel;
    [SerializeField]
    UILabel _itemNamelabel;
    [SerializeField]
    UILabel _itemDetailLabel;
    [SerializeField]
    ItemIcon _itemIcon;
    [SerializeField]
    RotationObject _lightRotationObj;
    [SerializeField]
    ColorObject _lightColorObj;
    [SerializeField]
    Animation _iconAnim;
    [SerializeField]
    GameObject _shineEffectObj;

    public delegate void OnComplete();

    public void Setup(LoginBonusLargeData bonusData, bool isFinalDay)
    {
        _itemIcon.SetData(bonusData);

        gameObject.SetActive(false);
        _lightRotationObj.gameObject.SetActive(false);
        // The shine effect is on only for the final day.
        _shineEffectObj.SetActive(isFinalDay);

        _itemNamelabel.color = isFinalDay ? Color.yellow : NORMAL_DAY_ITEM_NAME_COLOR;
        // The localized text is used as a format string, with the product name as its one
        // argument.
        _itemNamelabel.text = string.Format(Localization.instance.Get("beginner_login_bonus_get_item_label"), bonusData.GetProductName());
        _itemDetailLabel.text = bonusData.explanation;
    }

    public void Show()
    {
        gameObject.SetActive(true);

        PlayShowAnimation();
    }

    public override void Awake()
    {
        base.Awake();

        foreach (ColorObject colorObj in _colorObjs)
            colorObj.alpha = 0f;

        _itemIcon.transform.localScale = Vector3.zero;
        // Awake fixes the light's color; only its alpha is animated later, by ShowLight and
        // FadeOut.
        _lightColorObj.color = ColorUtil.RGBAToColor(28, 81, 14, 255);
        _lightRotationObj.enabled = false;
    }

    void PlayShowAnimation()
    {
        Sequence sequence = new Sequence();
        // Every fade is inserted at time 0, so all texts fade in together over 0.5 s.
        foreach (ColorObject colorObj in _colorObjs)
                sequence.Insert(0f, HOTween.To(colorObj, FADE_IN_DURATION_TIME, new TweenParms().Prop("alpha", 1f).Ease(EaseType.Linear)));

        _iconAnim.Play();
        ShowLight();

        sequence.Play();

        SoundManager.Instance.PlaySE(SeId.PracticeGetCollection);
    }

    public void FadeOut(OnComplete onComplete = null)
    {
        Sequence sequence = new Sequence();
        // Both fades use the 0.2 s icon pop-down time and run in parallel; the callback is
        // appended, so it runs after both have ended.
        sequence.Insert(0f, HOTween.To(_lightColorObj, POP_DOWN_ITEM_ICON_DURATION_TIME, new TweenParms().Prop("alpha", 0f).Ease(EaseType.Linear)));
        sequence.Insert(0f, HOTween.To(_uiPanel, POP_DOWN_ITEM_ICON_DURATION_TIME, new TweenParms().Prop("alpha", 0f).Ease(EaseType.Linear)));
        sequence.AppendCallback(() =>
        {
            gameObject.SetActive(false);
            _lightRotationObj.enabled = false;
            _lightRotationObj.gameObject.SetActive(false);
            if (onComplete != null)
                onComplete();
        });

        sequence.Play();
    }

    void ShowLight()
    {
        // The light's alpha rises to 1 over 0.3 s while its rotation starts.
        _lightColorObj.ChangeAlpha(1f, POP_UP_ITEM_ICON_DURATION_TIME);
        _lightRotationObj.gameObject.SetActive(true);
        _lightRotationObj.enabled = true;
    }
}
