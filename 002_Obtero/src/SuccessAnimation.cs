/*
 * Shows the practice-completed banner and can later blow it up to cover the screen. Init hides
 * every part, collapses the background to a 760 by 1 strip and centres both lines. Play drops the
 * panel in, shakes it, and opens the strip and lines outward. Expand then shrinks, enlarges and
 * fades the panel before stretching the strip and lines much further. Each phase calls its
 * callback once and clears it.
 */
using System.Collections;
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using Obtero.Common;
using UnityEngine;

public class SuccessAnimation : BaseScript
{
    public delegate void OnComplete();
    [SerializeField]
    private UISprite line1;
    [SerializeField]
    private UISprite line2;
    [SerializeField]
    private UITexture bg;
    [SerializeField]
    private RotationObject light;
    [SerializeField]
    private MotionObject panelMotion;
    [SerializeField]
    private ColorObject panelColor;

    private OnComplete onShowComplete;
    private OnComplete onExpandComplete;

    public override void Init()
    {
        base.Init();
        panelMotion.gameObject.SetActive(false);
        line1.gameObject.SetActive(false);
        line2.gameObject.SetActive(false);
        bg.gameObject.SetActive(false);
        light.gameObject.SetActive(false);
        bg.width = 760;
        bg.height = 1;
        panelColor.alpha = 1;

        line1.transform.localPosition = new Vector3(0, 0, 0);
        line2.transform.localPosition = new Vector3(0, 0, 0);
    }

    public void Play(OnComplete onShowComplete)
    {
        this.onShowComplete = onShowComplete;
        StartCoroutine(CoPlayAnimation());
    }

    private IEnumerator CoPlayAnimation()
    {
        // StopFade is called with 0.5 just before the completed jingle starts.
        SoundManager.Instance.StopFade(0.5f);
        SoundManager.Instance.PlayJIN(JinId.PracticeCompleted);
        panelMotion.gameObject.SetActive(true);
        // The panel starts at double size and shrinks to 1 over 0.2 s, and the shake starts once
        // that tween has had time to end.
        panelMotion.transform.localScale = new Vector3(2, 2, 1f);
        HOTween.To(
            panelMotion.transform,
            0.2f,
            new TweenParms().Prop("localScale", new Vector3(1, 1, 1f))
                .Ease(EaseType.EaseInCubic)
        );
        yield return new WaitForSeconds(0.2f);
        panelMotion.Shake(20);

        light.gameObject.SetActive(true);
        line1.gameObject.SetActive(true);
        line2.gameObject.SetActive(true);
        bg.gameObject.SetActive(true);

        // The strip grows from 1 to 220 high while the lines move from the centre to y = 140 and y
        // = -140.
        HOTween.To(bg, 0.3f, new TweenParms().Prop("height", 220).Ease(EaseType.EaseOutBack));
        HOTween.To(line1.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, 140, 0)).Ease(EaseType.EaseOutBack));
        HOTween.To(line2.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, -140, 0)).Ease(EaseType.EaseOutBack));

        yield return new WaitForSeconds(0.5f);

        if (onShowComplete != null)
        {
            // The callback is cleared after it runs, so a later Play must pass a new one.
            onShowComplete();
            onShowComplete = null;
        }
    }

    public void Expand(OnComplete onComplete = null)
    {
        this.onExpandComplete = onComplete;
        StartCoroutine(CoExpand());
    }
    
    private IEnumerator CoExpand()
    {
        yield return new WaitForSeconds(0.2f);

        // A brief shrink to 0.95 before the 1.2 growth and fade gives the panel a
        // squash-then-burst motion.
        HOTween.To(
            panelMotion.transform,
            0.1f,
            new TweenParms().Prop("localScale", new Vector3(0.95f, 0.95f, 1f)).Ease(EaseType.EaseInOutCubic)
        );
        yield return new WaitForSeconds(0.1f);
        panelColor.ChangeAlpha(0, 0.1f);
        HOTween.To(
            panelMotion.transform,
            0.1f,
            new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f, 1f)).Ease(EaseType.EaseInCubic)
        );

        yield return new WaitForSeconds(0.3f);

        // The strip grows to 1400 high, and the lines move to ±700, which is half that height.
        HOTween.To(bg, 0.3f, new TweenParms().Prop("height", 1400).Ease(EaseType.EaseInOutCubic));
        HOTween.To(line1.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, 700, 0)).Ease(EaseType.EaseInOutCubic));
        HOTween.To(line2.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, -700, 0)).Ease(EaseType.EaseInOutCubic));

        yield return new WaitForSeconds(0.3f);

        if (onExpandComplete != null)
        {
            onExpandComplete();
            onExpandComplete = null;
        }
    }

}
