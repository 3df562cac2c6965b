/*
 * Plays one of four full-screen title animations (chance time, button tap, warning, boss
 * encounter) and calls back when it ends. Show first resets every container. It then starts the
 * matching coroutine and gives the main and flash sprites the same sprite name. Each coroutine
 * drives HOTween tweens, checking isComplete once per frame, and adds sounds and camera shake
 * before it calls Reset and then the stored callback. Reset stops all coroutines and the loop
 * sound and hides every part, so a new Show cuts off a running animation, and the earlier callback
 * is lost because _onComplete is overwritten. Flash and Hide share the flash sprite: Flash grows
 * it while fading it, and Hide fades it in place of the main title.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using Holoville.HOTween;

public class FishingTypo : BaseScript {

    /// <summary>
    /// Takes no arguments; each animation coroutine invokes it once, as its last step, after Reset
    /// has hidden everything.
    /// </summary>
    public delegate void OnCompleteDelegate();

    /// <summary>
    /// Show maps each value to a sprite name and a coroutine; a value outside these four takes the
    /// chance-time default branch.
    /// </summary>
    public enum Typo
    {
        ChanceTime = 0,
        ButtonTap = 1,
        Warning = 2,
        BossEncount = 3,
    }

    [SerializeField]
    UISprite _mainTypoSprite;

    [SerializeField]
    UISprite _flashTypoSprite;

    [SerializeField]
    Transform _chanceTimeContainer;

    [SerializeField]
    Transform _chanceTimeSubTypo;

    [SerializeField]
    Transform _tapContainer;

    [SerializeField]
    Transform _warningContainer;

    [SerializeField]
    Transform _warningLineTop;

    [SerializeField]
    Transform _warningLineBottom;

    [SerializeField]
    Transform _warningSlideContainer;

    [SerializeField]
    Transform _warningBackground;

    [SerializeField]
    Transform _warningAlpha;

    [SerializeField]
    Transform _warningEmergencyMaxTxt;

    [SerializeField]
    Transform _bossEncountContainer;

    [SerializeField]
    ParticleSystem _bossEncountSprashFall;

    [SerializeField]
    ParticleSystem _bossEncountSprashShock;

    [SerializeField]
    ColorObject _bossEncountColor;

    [SerializeField]
    Transform _lineEffect;

    /// <summary>
    /// _tweener holds whichever tween the running step waits on and is reassigned at every step;
    /// the flash tween has its own field so that Reset can kill it.
    /// </summary>
    Tweener _tweener;
    Tweener _flashTweener;

    /// <summary>
    /// The cached parts below are filled once in Awake and used by every coroutine, so Show must
    /// not run before Awake.
    /// </summary>
    Transform _mainTypoTransform;
    MotionObject _mainTypoMotion;
    ColorObject _warningColorObject;
    MotionObject _warningTopMotion;
    MotionObject _warningBottomMotion;
    MotionObject _chanceTimeMotion;
    RotationObject _chanceTimeRotation;
    ColorObject _flashColorObject;

    /// <summary>
    /// Show sets this field and the coroutine reads it at its end; Reset does not clear it.
    /// </summary>
    OnCompleteDelegate _onComplete;

    /// <summary>
    /// The GetComponent lookups below come after the adding steps, so each one finds a component
    /// even if the prefab lacked it.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        // The typo's parts carried their motions, fades and the sub typo's rotation, as the prefab file built them.
        foreach (Component part in new Component[] { _mainTypoSprite, _warningLineTop, _warningLineBottom, _chanceTimeSubTypo }) if (part.GetComponent<MotionObject>() == null) part.gameObject.AddComponent<MotionObject>();
        foreach (Component part in new Component[] { _warningContainer, _flashTypoSprite }) if (part.GetComponent<ColorObject>() == null) part.gameObject.AddComponent<ColorObject>();
        if (_chanceTimeSubTypo.GetComponent<RotationObject>() == null) _chanceTimeSubTypo.gameObject.AddComponent<RotationObject>();
        // The RotationObject is fetched from the sub typo's object, so
        // _chanceTimeRotation.gameObject used later is that same sub typo object.
        _mainTypoTransform = _mainTypoSprite.transform;
        _mainTypoMotion = _mainTypoSprite.gameObject.GetComponent<MotionObject>();
        _warningColorObject = _warningContainer.gameObject.GetComponent<ColorObject>();
        _warningTopMotion = _warningLineTop.gameObject.GetComponent<MotionObject>();
        _warningBottomMotion = _warningLineBottom.gameObject.GetComponent<MotionObject>();
        _chanceTimeMotion = _chanceTimeSubTypo.gameObject.GetComponent<MotionObject>();
        _chanceTimeRotation = _chanceTimeSubTypo.gameObject.GetComponent<RotationObject>();
        _flashColorObject = _flashTypoSprite.gameObject.GetComponent<ColorObject>();
    }

    /// <summary>
    /// Reset runs first so any animation already playing stops and every container starts hidden
    /// before the new one is shown.
    /// </summary>
    public void Show(Typo typo, OnCompleteDelegate onComplete)
    {
        Reset();
        SoundManager.Instance.StopLoopSE();
        _onComplete = onComplete;
        // Every branch assigns a name, so the empty start value never reaches the sprites.
        string spriteName = "";
        switch (typo)
        {
            case Typo.ChanceTime:
                spriteName = "txt_chancetime";
                // StartCoroutine runs the coroutine up to its first yield before returning, so
                // CoChanceTime's opening steps run before the sprite name is assigned below.
                StartCoroutine(CoChanceTime());
                break;

            case Typo.ButtonTap:
                spriteName = "txt_button_tap";
                StartCoroutine(CoButtonTap());
                break;

            case Typo.Warning:
                spriteName = "txt_warning";
                StartCoroutine(CoWarning());
                break;

            case Typo.BossEncount:
                spriteName = "txt_boss_encount";
                StartCoroutine(CoBossEncount());
                break;

            // The default branch repeats the chance-time case exactly.
            default:
                spriteName = "txt_chancetime";
                StartCoroutine(CoChanceTime());
                break;
        }

        // Both sprites get the same name and are resized to it, so the flash is a copy of the
        // title that can scale and fade over it.
        _mainTypoSprite.spriteName = spriteName;
        _mainTypoSprite.MakePixelPerfect();
        _flashTypoSprite.spriteName = spriteName;
        _flashTypoSprite.MakePixelPerfect();
    }

    /// <summary>
    /// The sub typo starts at scale 12 and shrinks to 10 over 0.3s while it shakes and rotates. It
    /// then snaps to -40° and stamps down to scale 4 and 0° in 0.1s. Last, the title shows with a
    /// flash and camera shake. The whole run takes about 0.3 + 0.1 + 1.0 + 0.3 = 1.7s plus a frame.
    /// </summary>
    IEnumerator CoChanceTime()
    {
        _chanceTimeContainer.gameObject.SetActive(true);
        _chanceTimeSubTypo.gameObject.SetActive(true);
        _chanceTimeSubTypo.transform.localScale = new Vector3(12f, 12f, 1f);
        _chanceTimeRotation.enabled = true;

        _chanceTimeMotion.Setup();
        _chanceTimeMotion.ShakeLoop(100f, 0.01f);
        SoundManager.Instance.PlayLoopSE(SeId.AbilityUpLoop);

        _tweener = HOTween.To(_chanceTimeSubTypo.transform, 0.3f,
            new TweenParms()
                .Prop("localScale", new Vector3(10f, 10f, 1f))
                .Ease(EaseType.EaseInSine));

        // This waits one frame at a time until the shrink tween ends; the same pattern follows
        // every tween in this class.
        while (!_tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        // Rotation and shaking stop here, so the position and angle set next are the fixed start
        // of the stamp tween.
        _chanceTimeRotation.enabled = false;
        _chanceTimeMotion.ShakeStop();

        _chanceTimeSubTypo.localPosition = Vector3.zero;
        _chanceTimeSubTypo.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -40f));
        // The stamp tween sets scale and rotation together, going from -40° to 0° while the scale
        // drops from 10 to 4.
        _tweener = HOTween.To(_chanceTimeSubTypo.transform, 0.1f,
            new TweenParms()
                .Prop("localScale", new Vector3(4f, 4f, 1f))
                .Prop("localRotation", Quaternion.Euler(Vector3.zero))
            );

        // The loop sound fades over 0.3s, which runs past the 0.1s stamp tween.
        SoundManager.Instance.StopFadeLoopSE(0.3f);

        while (!_tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        SoundManager.Instance.PlaySE(SeId.GameAddScore);
        _lineEffect.gameObject.SetActive(true);
        CameraManager.Instance.Shake(40f);
        _mainTypoSprite.gameObject.SetActive(true);
        // The sub typo's object is hidden one frame after the title appears, so the two overlap
        // for one frame.
        yield return new WaitForEndOfFrame();
        _chanceTimeRotation.gameObject.SetActive(false);

        // Flash's tween runs on its own; the coroutine keeps going without waiting for it.
        Flash();

        // The line effect stays on for 0.2s, and the title holds another 0.8s before it fades.
        yield return new WaitForSeconds(0.2f);
        _lineEffect.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.8f);

        // Hide starts CoHide as a separate coroutine; the 0.3s wait matches its fade.
        Hide();

        yield return new WaitForSeconds(0.3f);
        // Reset calls StopAllCoroutines, but the current coroutine still runs on to the callback
        // because it stops only at its next yield.
        Reset();
        if (_onComplete != null)
        {
            _onComplete();
        }
    }

    /// <summary>
    /// Shows the tap container and title with a looping sound for 2s, then ends with no fade.
    /// </summary>
    IEnumerator CoButtonTap()
    {
        _tapContainer.gameObject.SetActive(true);

        _mainTypoSprite.gameObject.SetActive(true);

        SoundManager.Instance.PlayLoopSE(SeId.Seismic);

        yield return new WaitForSeconds(2f);


        // Reset also stops the loop sound, so the sound is stopped twice.
        SoundManager.Instance.StopLoopSE();
        Reset();
        if (_onComplete != null)
        {
            _onComplete();
        }
    }

    /// <summary>
    /// Two lines slide in from ±568 and meet at the centre. A band with a background then opens
    /// between them to ±95 and holds the slide content for 1.5s, closes, and opens again with the
    /// emergency text for 1s. After the second close the lines settle at 487 and -500, and the
    /// sound fades out.
    /// </summary>
    IEnumerator CoWarning()
    {
        _warningContainer.gameObject.SetActive(true);
        _mainTypoSprite.gameObject.SetActive(false);
        _warningSlideContainer.gameObject.SetActive(false);
        _warningAlpha.gameObject.SetActive(false);
        _warningEmergencyMaxTxt.gameObject.SetActive(false);
        _warningBackground.gameObject.SetActive(false);
        // The container's alpha is set back to full before each warning plays.
        _warningColorObject.alpha = 1f;

        SoundManager.Instance.PlayLoopSE(SeId.Warning);

        // Both lines start outside the view, mirrored about the centre.
        _warningLineTop.localPosition = new Vector3(0f, 568f, 0f);
        _warningLineBottom.localPosition = new Vector3(0f, -568f, 0f);

        _tweener = HOTween.To(_warningLineTop, 0.2f,
            new TweenParms()
                .Prop("localPosition", new Vector3(0f, 0f, 0f))
                .OnUpdate(
                    () =>
                    {
                        // The bottom line mirrors the top on every update; for example, a top y of
                        // 200 puts the bottom at -200.
                        _warningLineBottom.localPosition = new Vector3(0f, -_warningLineTop.localPosition.y, 0f);
                    })
                .Ease(EaseType.EaseInCubic));

        while (!_tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        SoundManager.Instance.PlaySE(SeId.Machine);
        _warningTopMotion.Setup();
        _warningTopMotion.Shake(20f);
        _warningBottomMotion.Setup();
        _warningBottomMotion.Shake(20f);
        CameraManager.Instance.Shake(20f);
        _warningAlpha.gameObject.SetActive(true);
        _warningAlpha.GetComponent<Animation>().Play();

        yield return new WaitForSeconds(0.2f);

        _warningSlideContainer.gameObject.SetActive(true);
        _warningBackground.gameObject.SetActive(true);
        // The background starts with a y scale of 0, so the opening tween grows it from nothing.
        _warningBackground.localScale = new Vector3(1f, 0f, 1f);

        // yield on StartCoroutine waits until the nested open coroutine has finished.
        yield return StartCoroutine(CoWarningOpen());

        yield return new WaitForSeconds(1.5f);


        yield return StartCoroutine(CoWarningClose());
        // The slide content is hidden after the first close so that the second opening shows only
        // the emergency text.
        _warningSlideContainer.gameObject.SetActive(false);

        _warningEmergencyMaxTxt.gameObject.SetActive(true);

        yield return StartCoroutine(CoWarningOpen());

        yield return new WaitForSeconds(1f);

        yield return StartCoroutine(CoWarningClose());

        _warningEmergencyMaxTxt.gameObject.SetActive(false);
        _warningBackground.gameObject.SetActive(false);

        // The lines move to their resting places instead of back off screen.
        _tweener = HOTween.To(_warningLineTop, 0.2f,
            new TweenParms()
                .Prop("localPosition", new Vector3(0f, 487f, 0f))
                .OnUpdate(
                    () =>
                    {
                        _warningLineBottom.localPosition = new Vector3(0f, -_warningLineTop.localPosition.y - 13f, 0f);
                    })
                .Ease(EaseType.EaseOutCubic));

        while (!_tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        SoundManager.Instance.StopFadeLoopSE(0.3f);
        yield return new WaitForSeconds(0.3f);
        // The alpha animation is stopped only after the 0.3s sound fade.
        _warningAlpha.GetComponent<Animation>().Stop();

        Reset();
        if (_onComplete != null)
        {
            _onComplete();
        }
    }

    /// <summary>
    /// Moves the top line from the centre to y 95 over 0.3s. The background's y scale is set to
    /// top.y / 95, so it runs from 0 to 1 as the band opens; for example, a top y of 47.5 gives a
    /// scale of 0.5.
    /// </summary>
    IEnumerator CoWarningOpen()
    {
        _tweener = HOTween.To(_warningLineTop, 0.3f,
            new TweenParms()
                .Prop("localPosition", new Vector3(0f, 95f, 0f))
                .OnUpdate(
                    () =>
                    {
                        _warningBackground.localScale = new Vector3(1f, _warningLineTop.localPosition.y / 95f, 1f);
                        _warningLineBottom.localPosition = new Vector3(0f, -_warningLineTop.localPosition.y, 0f);
                    })
                .Ease(EaseType.EaseOutCubic));
        // This full scale is set once right after the tween is created; each tween update then
        // overwrites it from the line position.
        _warningBackground.localScale = Vector3.one;

        while (!_tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// The reverse of the open step: it takes 0.1s, and at y 0 the background scale is 0. It then
    /// shakes both lines and waits 0.2s so the shake plays before the caller goes on.
    /// </summary>
    IEnumerator CoWarningClose()
    {
        _tweener = HOTween.To(_warningLineTop, 0.1f,
            new TweenParms()
                .Prop("localPosition", new Vector3(0f, 0f, 0f))
                .OnUpdate(
                    () =>
                    {
                        // The same ratio as in the opening step; it reaches 0 when the top line is
                        // back at the centre.
                        _warningBackground.localScale = new Vector3(1f, _warningLineTop.localPosition.y / 95f, 1f);
                        _warningLineBottom.localPosition = new Vector3(0f, -_warningLineTop.localPosition.y, 0f);
                    })
                .Ease(EaseType.EaseInCubic));

        while (!_tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        SoundManager.Instance.PlaySE(SeId.Machine);
        _warningTopMotion.Setup();
        _warningTopMotion.Shake(20f);
        _warningBottomMotion.Setup();
        _warningBottomMotion.Shake(20f);

        yield return new WaitForSeconds(0.2f);
    }

    /// <summary>
    /// The title starts at scale 3, 500 below the centre, and flies up with EaseOutBack, which
    /// overshoots and settles, while the splash follows it. It then shrinks to scale 1 while moving
    /// to y 100. Last, it blasts with a colour fade, shake and flash, and hides after 1.5s.
    /// </summary>
    IEnumerator CoBossEncount()
    {
        // Because of this first yield, Show sets the sprite name before any of these steps run.
        yield return new WaitForEndOfFrame();

        _bossEncountContainer.gameObject.SetActive(true);

        _mainTypoSprite.gameObject.SetActive(true);
        _mainTypoSprite.transform.localScale = new Vector3(3f, 3f, 1f);
        _mainTypoSprite.transform.localPosition = new Vector3(0f, -500f, 1f); // 理由は、sortingOrderのせいで後ろになってるから

        // The boss container is moved to the title's position here and on every tween update, so
        // the falling splash tracks the sprite.
        _bossEncountContainer.localPosition = _mainTypoTransform.localPosition;
        _bossEncountSprashFall.Play();

        _tweener = HOTween.To(_mainTypoSprite.transform, 0.3f,
            new TweenParms()
                .Prop("localPosition", Vector3.zero)
                .OnUpdate(
                    () =>
                    {
                        _bossEncountContainer.localPosition = _mainTypoTransform.localPosition;
                    })
                .Ease(EaseType.EaseOutBack)
        );

        while (!_tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.2f);

        _bossEncountSprashFall.Stop();
        // Scale and position tween together over 0.2s.
        _tweener = HOTween.To(_mainTypoSprite.transform, 0.2f,
            new TweenParms()
                .Prop("localScale", Vector3.one)
                .Prop("localPosition", new Vector3(0f, 100f, 0f))
                .Ease(EaseType.EaseInCubic)
        );
        while (!_tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        SoundManager.Instance.PlaySE(SeId.BlastOff);
        // The colour overlay fades from full alpha to 0 over 0.3s and is hidden after the 0.3s
        // wait below.
        _bossEncountColor.gameObject.SetActive(true);
        _bossEncountColor.alpha = 1f;
        _bossEncountColor.ChangeAlpha(0f, 0.3f);
        _lineEffect.gameObject.SetActive(true);
        _bossEncountSprashShock.Play();

        _mainTypoMotion.Setup();
        // The title and the camera shake in loops until both are stopped 0.3s later.
        _mainTypoMotion.ShakeLoop(20f, 0.01f);
        CameraManager.Instance.ShakeLoop(40f, 0.01f);

        Flash();

        yield return new WaitForSeconds(0.3f);

        _lineEffect.gameObject.SetActive(false);
        _bossEncountColor.gameObject.SetActive(false);
        _mainTypoMotion.ShakeStop();
        CameraManager.Instance.ShakeStop();

        yield return new WaitForSeconds(1.2f);

        Hide();

        yield return new WaitForSeconds(0.3f);

        Reset();
        if (_onComplete != null)
        {
            _onComplete();
        }
    }

    /// <summary>
    /// Shows the flash copy at full alpha and fades it to 0 while it scales to 3 over 0.3s; when
    /// that ends it hides itself. It scales from whatever scale the sprite already has, and CoHide
    /// sets that scale back to 1.
    /// </summary>
    void Flash()
    {
        _flashTypoSprite.gameObject.SetActive(true);
        _flashColorObject.alpha = 1f;
        _flashColorObject.ChangeAlpha(0f, 0.3f);
        // The tween is kept in _flashTweener so that Reset can kill it if a new animation starts.
        _flashTweener = HOTween.To(_flashTypoSprite.transform, 0.3f, new TweenParms()
            .Prop("localScale", new Vector3(3f, 3f, 1f))
            .Ease(EaseType.EaseOutCubic)
            .OnComplete(
                () =>
                {
                    _flashTypoSprite.gameObject.SetActive(false);
                })
        );
    }

    /// <summary>
    /// Starts the fade-out as its own coroutine; only a later Reset stops it.
    /// </summary>
    public void Hide()
    {
        StartCoroutine(CoHide());
    }

    /// <summary>
    /// The flash sprite shows at full alpha and fades over 0.3s. One frame later the main title is
    /// hidden, and the flash takes the title's position at scale 1, so the title looks like it
    /// fades where it stood.
    /// </summary>
    private IEnumerator CoHide()
    {
        _flashColorObject.alpha = 1f;
        _flashColorObject.ChangeAlpha(0f, 0.3f);
        _flashTypoSprite.gameObject.SetActive(true);
        yield return new WaitForEndOfFrame();
        _mainTypoSprite.gameObject.SetActive(false);
        _flashTypoSprite.transform.localScale = Vector3.one;
        _flashTypoSprite.transform.localPosition = _mainTypoSprite.transform.localPosition;
    }

    /// <summary>
    /// Puts every part back to hidden and stopped; it is called by Show before each animation and
    /// by each coroutine at its end.
    /// </summary>
    public void Reset()
    {
        if (_flashTweener != null)
        {
            _flashTweener.Kill();
        }
        // This also stops the coroutine that called Reset, at that coroutine's next yield.
        StopAllCoroutines();
        SoundManager.Instance.StopLoopSE();
        // Only the title's position is reset here; its scale is left as the last animation set it.
        _mainTypoSprite.transform.localPosition = Vector3.zero;
        _mainTypoSprite.gameObject.SetActive(false);
        _chanceTimeContainer.gameObject.SetActive(false);
        _tapContainer.gameObject.SetActive(false);
        _warningContainer.gameObject.SetActive(false);
        _bossEncountContainer.gameObject.SetActive(false);
        // This is the sub typo's object, since the RotationObject lives there.
        _chanceTimeRotation.gameObject.SetActive(false);
        _flashTypoSprite.gameObject.SetActive(false);
    }
}
