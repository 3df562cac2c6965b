/*
 * Plays a warning banner sequence. Two lines slide in from the top and bottom edges to the centre,
 * open apart to reveal a backdrop, and close; they then open again with a second text and close,
 * and finally slide back out while a looping warning sound fades. Each tween moves only the top
 * line and copies its y, negated, onto the bottom line in OnUpdate. The shared _tweener field is
 * polled each frame to wait for whichever tween started last. The completion callback runs after
 * the container fades out.
 */
using Obtero.Common;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class TeamEventFeverPointTxt : Beltelio.Scene.BaseScript
{
	public enum Typo
	{
		ChanceTime = 0,
		ButtonTap,
		Warning,
		BossEncount,
	}

    public delegate void OnCompleteDelegate();
    [SerializeField]
    private Transform _warningContainer;
    [SerializeField]
    private Transform _warningLineTop;
    [SerializeField]
    private Transform _warningLineBottom;
    [SerializeField]
    private Transform _warningSlideContainer;
    [SerializeField]
    private Transform _warningBackground;
    [SerializeField]
    private Transform _warningAlpha;
    [SerializeField]
    private Transform _warningEmergencyMaxTxt;

    private Tweener _tweener;
    private ColorObject _warningColorObject;
    private MotionObject _warningTopMotion;
    private MotionObject _warningBottomMotion;
    private OnCompleteDelegate _onComplete;

    /// <summary>
    /// Every part starts hidden, and the colour and motion components are looked up once here so
    /// each Show can reuse them.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        _warningContainer.gameObject.SetActive(false);
        _warningSlideContainer.gameObject.SetActive(false);
        _warningAlpha.gameObject.SetActive(false);
        _warningEmergencyMaxTxt.gameObject.SetActive(false);
        _warningBackground.gameObject.SetActive(false);
        _warningColorObject = _warningContainer.gameObject.GetComponent<ColorObject>();
        _warningTopMotion = _warningLineTop.gameObject.GetComponent<MotionObject>();
        _warningBottomMotion = _warningLineBottom.gameObject.GetComponent<MotionObject>();
    }

    public void Show(OnCompleteDelegate onComplete)
    {
        _onComplete = onComplete;
        StartCoroutine(CoWarning());
    }


    private IEnumerator CoWarning()
    {
        _warningContainer.gameObject.SetActive(true);
        _warningSlideContainer.gameObject.SetActive(false);
        _warningAlpha.gameObject.SetActive(false);
        _warningEmergencyMaxTxt.gameObject.SetActive(false);
        _warningBackground.gameObject.SetActive(false);
        // Resets opacity because the previous run faded the container to zero.
        _warningColorObject.alpha = 1.0f;

        Beltelio.Singleton<SoundManager>.Instance.PlayLoopSE(SeId.Warning, 0);
        // The lines start 568 above and below centre and meet at zero.
        _warningLineTop.localPosition = new Vector3(0, 568, 0);
        _warningLineBottom.localPosition = new Vector3(0, -568, 0);

        _tweener = HOTween.To(_warningLineTop, 0.2f, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).OnUpdate(() =>
        {
            // Mirrors the top line, e.g. top at 200 puts the bottom at -200.
            _warningLineBottom.localPosition = new Vector3(0, -_warningLineTop.localPosition.y, 0);
        }).Ease(EaseType.EaseInCubic));
        while (!_tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.Machine);

        _warningTopMotion.Setup();
        _warningTopMotion.Shake(20.0f, null, 0.1f);
        _warningBottomMotion.Setup();
        _warningBottomMotion.Shake(20.0f, null, 0.1f);
        Beltelio.Singleton<CameraManager>.Instance.Shake(20.0f, null, 0.1f);
        _warningAlpha.gameObject.SetActive(true);
        _warningAlpha.GetComponent<Animation>().Play();

        yield return new WaitForSeconds(0.2f);

        _warningSlideContainer.gameObject.SetActive(true);
        _warningBackground.gameObject.SetActive(true);
        _warningBackground.localScale = new Vector3(1, 0, 1);

        // Each open and close finishes before the next step because the nested coroutine is
        // yielded; the first cycle shows the slide container, the second the emergency text.
        yield return StartCoroutine(CoWarningOpen());
        yield return new WaitForSeconds(1.5f);
        yield return StartCoroutine(CoWarningClose());

        _warningSlideContainer.gameObject.SetActive(false);
        _warningEmergencyMaxTxt.gameObject.SetActive(true);
        yield return StartCoroutine(CoWarningOpen());
        yield return new WaitForSeconds(1.0f);
        yield return StartCoroutine(CoWarningClose());

        _warningEmergencyMaxTxt.gameObject.SetActive(false);
        _warningBackground.gameObject.SetActive(false);
        _tweener = HOTween.To(_warningLineTop, 0.2f, new TweenParms().Prop("localPosition", new Vector3(0, 568, 0)).OnUpdate(() =>
        {
            // On the way out the bottom line trails 13 units further, e.g. top at 568 leaves it at
            // -581.
            _warningLineBottom.localPosition = new Vector3(0, -_warningLineTop.localPosition.y - 13, 0);
        }).Ease(EaseType.EaseOutCubic));
        while (!_tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }
        // The loop sound started at the beginning fades over 0.3 seconds.
        Beltelio.Singleton<SoundManager>.Instance.StopFadeLoopSE(0.3f);

        yield return new WaitForSeconds(0.3f);
        // The looping alpha animation stops only after the lines have left.
        _warningAlpha.GetComponent<Animation>().Stop();
        _warningColorObject.ChangeAlpha(0.0f, 0.3f);

        yield return new WaitForSeconds(0.3f);

        if (_onComplete != null)
        {
            _onComplete();
        }
    }

    private IEnumerator CoWarningOpen()
    {
        // The lines open to 95 from centre, and the backdrop's height scale is top y divided by
        // 95, so it grows from 0 to 1 as they open; e.g. 47.5 gives 0.5.
        _tweener = HOTween.To(_warningLineTop, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, 95, 0)).OnUpdate(() =>
        {
            _warningBackground.localScale = new Vector3(1, _warningLineTop.localPosition.y / 95, 1);
            _warningLineBottom.localPosition = new Vector3(0, -_warningLineTop.localPosition.y, 0);
        }).Ease(EaseType.EaseOutCubic));
        _warningBackground.localScale = Vector3.one;
        while (!_tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator CoWarningClose()
    {
        // Closing in 0.1 s reverses the open, shrinking the backdrop back to zero height, then
        // shakes both lines on impact.
        _tweener = HOTween.To(_warningLineTop, 0.1f, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).OnUpdate(() =>
        {
            _warningBackground.localScale = new Vector3(1, _warningLineTop.localPosition.y / 95, 1);
            _warningLineBottom.localPosition = new Vector3(0, -_warningLineTop.localPosition.y, 0);
        }).Ease(EaseType.EaseInCubic));
        while (!_tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.Machine);
        _warningTopMotion.Setup();
        _warningTopMotion.Shake(20.0f, null, 0.1f);
        _warningBottomMotion.Setup();
        _warningBottomMotion.Shake(20.0f, null, 0.1f);

        // Gives the shake 0.2 seconds before the caller continues.
        yield return new WaitForSeconds(0.2f);
    }
}
