/*
 * Plays a four-letter "success" stamp sequence. Awake creates the letter stamps and records where
 * each one sits after Setup. Play hides the pieces and starts CoPlay, which drops the letters in
 * one after another. CoPlay then tweens the letters and the success text into place, flashes the
 * screen and a circle, and reveals the main stamp with a shake and a sound. Last, it calls the
 * optional callback. Complete kills any live tweens and jumps to the end state, showing the shaken
 * stamp without the flashes. Awake must run before Play, because CoPlay reads both the stamp array
 * and the recorded positions.
 */
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using System.Collections.Generic;
using UnityEngine;

public class FishingTitleStampAnimation : BaseScript
{
    [SerializeField] private StampAnimation[] _stamps;
    [SerializeField] private Transform _successTxt;
    [SerializeField] private MotionObject _stamp;
    [SerializeField] private Transform _show;
    [SerializeField] private ColorObject _flashScreen;
    [SerializeField] private ColorObject _flashCircle;
    [SerializeField] private ParticleSystem _spark;
    [SerializeField] private ParticleSystem _starFlash;

    readonly Vector3 _defaultSuccessTxtPosition = new Vector3(82, -334);
    readonly Vector3 _defaultSuccessTxtScale = new Vector3(4, 4, 1);
    readonly Vector3 _targetSuccessTxtPosition = new Vector3(82, -35);

    private readonly Vector3 _targetTxt1Position = new Vector3(-229, 35);
    private readonly Vector3 _targetTxt2Position = new Vector3(-155, 46);
    private readonly Vector3 _targetTxt3Position = new Vector3(-65, 61);
    private readonly Vector3 _targetTxt4Position = new Vector3(12, 78);

    private Tweener _tweenerTxt1;
    private Tweener _tweenerTxt2;
    private Tweener _tweenerTxt3;
    private Tweener _tweenerTxt4;
    private Tweener _tweenerSuccessTxt;

    private List<Vector3> _positions;

    public override void Awake()
    {
        base.Awake();
        // The title's four letter stamps, as the scene file filled them.
        _stamps = new StampAnimation[4];
        // Each pass loads the StampAnimation prefab from Resources and parents the new copy under
        // this transform.
        for (int i = 0; i < 4; i++) _stamps[i] = Instantiate(Resources.Load<StampAnimation>("StampAnimation"), transform);
        _positions = new List<Vector3>();
        for (int i = 0; i < _stamps.Length; i++)
        {
            var stamp = _stamps[i];
            stamp.Setup();
            // The positions are taken after Setup. CoPlay puts each letter back here before it
            // plays, so a replay starts from the same place even though the earlier tweens moved
            // the letters.
            _positions.Add(stamp.transform.localPosition);
        }

        _stamp.Setup();
    }

    public void Play(OnCompleteDelegate onComplete = null)
    {
        // StartCoroutine runs CoPlay up to its first yield at once, so _show becomes active again
        // in this same frame.
        _show.gameObject.SetActive(false);
        _stamp.gameObject.SetActive(false);
        _successTxt.gameObject.SetActive(false);

        _flashScreen.gameObject.SetActive(false);

        StartCoroutine(CoPlay(onComplete));
    }

    System.Collections.IEnumerator CoPlay(OnCompleteDelegate onComplete = null)
    {
        _show.gameObject.SetActive(true);

        // The letters start 0.1 s apart. With four letters, the last starts 0.3 s after the first,
        // and a further 0.4 s wait follows.
        for (int i = 0; i < _stamps.Length; i++)
        {
            var stamp = _stamps[i];
            stamp.transform.localPosition = _positions[i];
            stamp.gameObject.SetActive(true);
            stamp.Play();
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.4f);

        _successTxt.gameObject.SetActive(true);
        _successTxt.localPosition = _defaultSuccessTxtPosition;
        _successTxt.localScale = _defaultSuccessTxtScale;

        // Indices 0 to 3 are used directly, so at least four stamps must exist. Each letter
        // shrinks to 0.6 while it moves to its target, with a back-ease.
        _tweenerTxt1 = TweenerSetting(_stamps[0].transform, _targetTxt1Position, new Vector3(0.6f, 0.6f, 1), EaseType.EaseInBack);
        _tweenerTxt2 = TweenerSetting(_stamps[1].transform, _targetTxt2Position, new Vector3(0.6f, 0.6f, 1), EaseType.EaseInBack);
        _tweenerTxt3 = TweenerSetting(_stamps[2].transform, _targetTxt3Position, new Vector3(0.6f, 0.6f, 1), EaseType.EaseInBack);
        _tweenerTxt4 = TweenerSetting(_stamps[3].transform, _targetTxt4Position, new Vector3(0.6f, 0.6f, 1), EaseType.EaseInBack);
        // The success text starts at y -334 and scale 4 and ends at y -35 and scale 1.
        _tweenerSuccessTxt = TweenerSetting(_successTxt, _targetSuccessTxtPosition, new Vector3(1, 1, 1), EaseType.EaseInCubic);

        // Only the success-text tween is polled. All five tweens last 0.2 s and start in the same
        // frame, so they end together.
        while (!_tweenerSuccessTxt.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        _flashScreen.gameObject.SetActive(true);
        _flashScreen.alpha = 1;
        _flashScreen.ChangeAlpha(0, 0.3f);

        _flashCircle.gameObject.SetActive(true);
        _flashCircle.alpha = 1;
        _flashCircle.ChangeAlpha(0, 0.3f);

        _spark.Play();

        // The circle's grow tween is stored in _tweenerSuccessTxt so that Complete can kill it as
        // well.
        _tweenerSuccessTxt = HOTween.To(
                    _flashCircle.transform,
                    0.3f,
                    new TweenParms().Prop("localScale", new Vector3(2,2,1))
                    .Ease(EaseType.EaseInCubic)
                );

        _stamp.gameObject.SetActive(true);

        // Waiting one frame lets the main stamp appear before _show and the letters are hidden.
        yield return new WaitForEndOfFrame();

        _show.gameObject.SetActive(false);

        _starFlash.Play();

        foreach (var s in _stamps)
        {
            s.gameObject.SetActive(false);
        }

        SoundManager.Instance.PlaySE(SeId.BlastOff);
        _stamp.Shake(60, null, 0.10f);
        yield return new WaitForSeconds(0.3f);

        // The callback fires 0.3 s after the shake starts. A null callback is skipped.
        if (onComplete != null)
        {
            onComplete();
        }
    }

    Tweener TweenerSetting(Transform t, Vector3 targetPosition, Vector3 targetScale, EaseType easeType)
    {
        // Each tween takes 0.2 s and moves position and scale together.
        return HOTween.To(
                t,
                0.2f,
                new TweenParms().Prop("localPosition", targetPosition).Prop("localScale", targetScale)
                .Ease(easeType)
            );
    }

    public void Complete()
    {
        // The null checks cover a call made before CoPlay has created these tweens.
        if (_tweenerSuccessTxt != null) _tweenerSuccessTxt.Kill();
        if (_tweenerTxt1 != null) _tweenerTxt1.Kill();
        if (_tweenerTxt2 != null) _tweenerTxt2.Kill();
        if (_tweenerTxt3 != null) _tweenerTxt3.Kill();
        if (_tweenerTxt4 != null) _tweenerTxt4.Kill();

        _flashScreen.gameObject.SetActive(false);
        _flashCircle.gameObject.SetActive(false);

        _stamp.gameObject.SetActive(true);
        _stamp.Shake(20, null, 0.10f);
        _successTxt.gameObject.SetActive(false);

        _show.gameObject.SetActive(false);
    }

    public delegate void OnCompleteDelegate();
}
