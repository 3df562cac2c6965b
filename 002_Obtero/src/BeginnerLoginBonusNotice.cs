/*
 * Shows the notice panel for the day-7 bonus. Awake hides everything: icon at y -251 with scale 0,
 * texts at alpha 0, shine off. Setup fills the icon and labels from the bonus data. Show sets the
 * title, activates the panel and runs a coroutine. The coroutine waits for the icon animation to
 * end, then plays a sound, starts the text fade, turns on the shine and calls onComplete; the
 * board passes its shake there.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using Obtero;

using Obtero.Models.Data;

public class BeginnerLoginBonusNotice : BaseScript
{
    const float ICON_POP_UP_TIME = 0.2f;
    const float ICON_POP_DOWN_TIME = 0.4f;
    const float ICON_BOUND_TIME = 0.2f;
    const float TEXT_FADE_IN_TIME = 0.2f;

    [SerializeField]
    ItemIcon _itemIcon;
    [SerializeField]
    ColorObject[] _colorObjs;
    [SerializeField]
    UILabel _titleLabel;
    [SerializeField]
    UILabel _itemNameLabel;
    [SerializeField]
    UILabel _itemDetailLabel;
    [SerializeField]
    GameObject _shineEffectObj;
    [SerializeField]
    Animation _iconAnim;

    public delegate void OnComplete();

    public void Setup(LoginBonusLargeData bonusData)
    {
        _itemIcon.SetData(bonusData);
        _itemNameLabel.text = bonusData.GetProductName();
        _itemDetailLabel.text = bonusData.explanation;
    }

    public void Show(OnComplete onComplete = null)
    {
        _titleLabel.text = Localization.instance.Get("beginner_login_bonus_notice_title_label");
        gameObject.SetActive(true);

        StartCoroutine(CoPlayAnimation(onComplete));
    }

    public override void Awake()
    {
        base.Awake();

        _itemIcon.transform.localPosition = new Vector3(0f, -251f, 0f);
        _itemIcon.transform.localScale = Vector3.zero;
        _shineEffectObj.SetActive(false);

        foreach (ColorObject colorObj in _colorObjs)
            colorObj.alpha = 0f;
    }

    void PlayShowTextAnimation()
    {
        Sequence sequence = new Sequence();

        // Every text fade is inserted at time 0, so all of them reach full alpha together after
        // 0.2 s.
        foreach (ColorObject colorObj in _colorObjs)
                sequence.Insert(0f, HOTween.To(colorObj, TEXT_FADE_IN_TIME, new TweenParms().Prop("alpha", 1f).Ease(EaseType.Linear)));

        sequence.Play();
    }

    IEnumerator CoPlayAnimation(OnComplete onComplete = null)
    {
        _iconAnim.Play();

        // The loop yields one frame before it first checks isPlaying, then polls each frame until
        // the icon animation stops.
        do
        {
            yield return null;
        } while (_iconAnim.isPlaying);

        SoundManager.Instance.PlaySE(SeId.BossDamage);

        PlayShowTextAnimation();

        _shineEffectObj.SetActive(true);

        // onComplete runs as soon as the text fade has started, not after it has ended.
        if (onComplete != null)
            onComplete();
    }
}
