/*
 * Plays a cut-in for a bonus item in two tween sequences started together: one for the character
 * and one for the title. After a shared 0.6 s wait the character slides from 630 units left of its
 * rest point, overshoots by 60 and settles back. At the overshoot a flash, confetti, rotating
 * light and sound start. The title grows in step with the slide; once it settles, the balloon
 * speaks, then the title pulses every 2 s for as long as the object stays active, and the stored
 * callback fires. Setup must come before Show, because it records the rest position and hides
 * everything.
 */
using UnityEngine;
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using Obtero.Common;

using Obtero.Models.Data;

public class BeginnerLoginBonusCutinCharacter : BaseScript
{
    const float SLIDE_IN_CHARACTER_DURATION_TIME = 0.3f;
    const float HOP_CHARACTER_DURATION_TIME = 0.5f;
    const float CLEAR_FLASH_DURATION_TIME = 0.4f;
    const float INITIAL_WAIT_TIME = 0.6f;
    const float HOP_TITLE_DURATION_TIME = 0.2f;
    const float POP_UP_TITLE_DURATION_TIME = 0.2f;
    const float POP_DOWN_TITLE_DURATION_TIME = 0.2f;
    const float POP_UP_INTERVAL_TIME = 2f;

    [SerializeField]
    GameObject _characterRootObj;
    [SerializeField]
    ItemIcon _itemIcon;
    [SerializeField]
    BeginnerLoginBonusBalloon _balloon;
    [SerializeField]
    ColorObject _flashColorObj;
    [SerializeField]
    GameObject _titleObj;
    [SerializeField]
    GameObject _confettiObj;
    [SerializeField]
    RotationObject _lightRotationObj;
    [SerializeField]
    GameObject _shineEffectObj;

    public delegate void OnComplete();
    /// <summary>
    /// Show stores this callback, and PlayTitleAnimation invokes it when the balloon finishes; a
    /// second Show before that replaces it.
    /// </summary>
    OnComplete _onComplete;

    /// <summary>
    /// Captured before the shift below, so it holds the point the slide returns to.
    /// </summary>
    Vector3 _initialCharacterLocalPosition;

    public void Setup(LoginBonusLargeData bonusData)
    {
        _itemIcon.SetData(bonusData);

        _initialCharacterLocalPosition = _characterRootObj.transform.localPosition;
        // Only x changes: a rest point at x 0 starts the character at x -630.
        _characterRootObj.transform.localPosition = new Vector3(_characterRootObj.transform.localPosition.x - 630f, _characterRootObj.transform.localPosition.y, _characterRootObj.transform.localPosition.z);

        _titleObj.transform.localScale = Vector3.zero;
        _flashColorObj.alpha = 0f;
        _flashColorObj.gameObject.SetActive(false);
        _confettiObj.SetActive(false);
        _lightRotationObj.gameObject.SetActive(false);
        _lightRotationObj.enabled = false;
        _shineEffectObj.SetActive(false);

        // The whole cut-in stays hidden until Show activates it.
        gameObject.SetActive(false);
    }

    public void Show(OnComplete onComplete = null)
    {
        _onComplete = onComplete;

        gameObject.SetActive(true);

        PlayShowCharacterAnimation();

        PlayTitleAnimation();
    }

    void PlayShowCharacterAnimation()
    {
        Sequence sequence = new Sequence();
        // Both sequences open with the same 0.6 s wait, so the character and the title start
        // moving together.
        sequence.AppendInterval(INITIAL_WAIT_TIME);
        // Example with rest x 0: the character goes from -630 to 60 in 0.3 s, and the flash fires
        // there; it then hops back to 0 in 0.5 s.
        sequence.Append(HOTween.To(_characterRootObj.transform, SLIDE_IN_CHARACTER_DURATION_TIME, new TweenParms().Prop("localPosition", _initialCharacterLocalPosition + new Vector3(60f, 0f, 0f)).Ease(EaseType.EaseInOutQuart)
                                   .OnComplete(() => 
        { 
            _shineEffectObj.SetActive(true);
            PlayFlashAnimation(); 
        })));
        sequence.Append(HOTween.To(_characterRootObj.transform, HOP_CHARACTER_DURATION_TIME, new TweenParms().Prop("localPosition", _initialCharacterLocalPosition).Ease(EaseType.EaseOutSine)));

        sequence.Play();
    }

    void PlayFlashAnimation()
    {
        Sequence sequence = new Sequence();
        sequence.Append(
            HOTween.To(_flashColorObj, CLEAR_FLASH_DURATION_TIME, new TweenParms().Prop("alpha", 0f).Ease(EaseType.EaseInCirc)
                       .OnComplete(() =>
        {
            _flashColorObj.gameObject.SetActive(false);
        })));

        // Alpha is set to 1 and the object activated before the tween plays, so the flash fades
        // from full; the tween's OnComplete deactivates it again.
        _flashColorObj.alpha = 1f;
        _flashColorObj.gameObject.SetActive(true);
        _confettiObj.SetActive(true);
        _lightRotationObj.gameObject.SetActive(true);
        _lightRotationObj.enabled = true;

        sequence.Play();

        SoundManager.Instance.PlaySE(SeId.FacilityLvlup);
    }

    void PlayTitleAnimation()
    {
        Sequence sequence = new Sequence();
        sequence.AppendInterval(INITIAL_WAIT_TIME);
        // The title reuses the character's timings: it grows to 1.3 in 0.3 s, shrinks to 0.8 in
        // 0.5 s and reaches 1 in 0.2 s, so the balloon opens 1.6 s after Show.
        sequence.Append(HOTween.To(_titleObj.transform, SLIDE_IN_CHARACTER_DURATION_TIME, new TweenParms().Prop("localScale", new Vector3(1.3f, 1.3f, 0f)).Ease(EaseType.EaseOutCirc)));
        sequence.Append(HOTween.To(_titleObj.transform, HOP_CHARACTER_DURATION_TIME, new TweenParms().Prop("localScale", new Vector3(0.8f, 0.8f, 0f)).Ease(EaseType.EaseOutCirc)));
        sequence.Append(HOTween.To(_titleObj.transform, POP_UP_TITLE_DURATION_TIME, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutCirc)));
        sequence.AppendCallback(() =>
        {
            // The balloon shows a localized line with the name read from master data entry 201.
            // Its completion starts the pulse loop before the stored callback runs.
            _balloon.Show(Localization.instance.Get("beginner_login_bonus_cutin_serif"), MasterDataManager.GetCutie(201L).name, true, () =>
            {
                PlayTitlePopAnimation();
                if (_onComplete != null)
                    _onComplete();
            });
        });

        sequence.Play();
    }

    void PlayTitlePopAnimation()
    {
        Sequence sequence = new Sequence();
        // Five 0.2 s steps (1.3, 0.8, 1.3, 0.8, 1) make one pulse last 1.0 s.
        sequence.Append(HOTween.To(_titleObj.transform, POP_UP_TITLE_DURATION_TIME, new TweenParms().Prop("localScale", new Vector3(1.3f, 1.3f, 0f)).Ease(EaseType.EaseOutCirc)));
        sequence.Append(HOTween.To(_titleObj.transform, POP_DOWN_TITLE_DURATION_TIME, new TweenParms().Prop("localScale", new Vector3(0.8f, 0.8f, 0f)).Ease(EaseType.EaseOutCirc)));
        sequence.Append(HOTween.To(_titleObj.transform, POP_UP_TITLE_DURATION_TIME, new TweenParms().Prop("localScale", new Vector3(1.3f, 1.3f, 0f)).Ease(EaseType.EaseOutCirc)));
        sequence.Append(HOTween.To(_titleObj.transform, POP_DOWN_TITLE_DURATION_TIME, new TweenParms().Prop("localScale", new Vector3(0.8f, 0.8f, 0f)).Ease(EaseType.EaseOutCirc)));
        sequence.Append(HOTween.To(_titleObj.transform, POP_DOWN_TITLE_DURATION_TIME, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutCirc)));
        sequence.AppendCallback(() =>
        {
            // The method schedules itself again by name after 2 s, but only while the object is
            // active, so after Hide the cycle ends at its next check.
            if (gameObject.activeSelf)
                Invoke("PlayTitlePopAnimation", POP_UP_INTERVAL_TIME);
        });

        sequence.Play();
    }

    public void Hide()
    {
        // Hide turns off only the title, confetti and light before deactivating the root; the
        // title scale is left as it is.
        _titleObj.SetActive(false);
        _confettiObj.SetActive(false);
        _lightRotationObj.enabled = false;
        _lightRotationObj.gameObject.SetActive(false);

        gameObject.SetActive(false);
    }
}
