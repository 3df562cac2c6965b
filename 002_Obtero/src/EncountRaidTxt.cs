/*
 * Plays a two-part text entrance. Both texts scale from three times their size down to normal, the
 * second starting 0.1 seconds after the first; when the first lands, it shakes the camera and
 * itself and shows the line effect. After both land, the camera shakes and a sound plays, then the
 * texts fade out and the completion callback runs once. Setup optionally supplies a corps camera
 * that also shakes on the first landing.
 */
using Holoville.HOTween.Core;
using Holoville.HOTween;
using Obtero.Common;
using System.Collections;
using UnityEngine;

public class EncountRaidTxt : Beltelio.Scene.BaseScript
{
    public delegate void OnCompleteDelegate();

    [SerializeField]
    private MotionObject _txt1;

    [SerializeField]
    private MotionObject _txt2;

    [SerializeField]
    private Transform _lineEffect;

    private CorpsCamera _camera;
    private IEnumerator _coShow;
    private OnCompleteDelegate _onComplete;

    public void Setup(CorpsCamera camera = null)
    {
        _camera = camera;
    }

    public void Show(OnCompleteDelegate onComplete)
    {
        _onComplete = onComplete;
        _txt1.gameObject.SetActive(false);
        _txt2.gameObject.SetActive(false);
        _txt1.transform.localScale = new Vector3(3.0f, 3.0f, 1.0f);
        _txt2.transform.localScale = new Vector3(3.0f, 3.0f, 1.0f);
        _txt1.alpha = 1.0f;
        _txt2.alpha = 1.0f;

        gameObject.SetActive(true);
        // Calling Show again stops the running sequence and restarts it from the reset state
        // above, replacing the callback.
        if (_coShow != null) StopCoroutine(_coShow);
        _coShow = CoShow();
        StartCoroutine(_coShow);
    }

    private IEnumerator CoShow()
    {
        _txt1.gameObject.SetActive(true);
        _txt2.gameObject.SetActive(true);

        HOTween.To(_txt1.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInCubic).OnComplete(() =>
        {
            if (_camera != null) _camera.Shake(0.1f);
            Beltelio.Singleton<CameraManager>.Instance.Shake(20.0f, null, 0.1f);
            _lineEffect.gameObject.SetActive(true);

            _txt1.Setup();
            _txt1.Shake(20.0f, null, 0.1f);
        }));

        yield return new WaitForSeconds(0.1f);

        var tweener = HOTween.To(_txt2.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInCubic).OnComplete(() =>
        {
            _txt2.Setup();
            _txt2.Shake(20.0f, null, 0.1f);
        }));

        // Waits on the second tween alone: it starts 0.1 s after the first and both last 0.2 s, so
        // the first has already landed.
        while (!tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        Beltelio.Singleton<CameraManager>.Instance.Shake(20.0f, null, 0.1f);
        Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.BlastOff);

        yield return new WaitForSeconds(0.4f);
        _lineEffect.gameObject.SetActive(false);
        _txt1.ChangeAlpha(0.0f, 0.3f);
        _txt2.ChangeAlpha(0.0f, 0.3f);

        yield return new WaitForSeconds(0.3f);

        if (_onComplete != null)
        {
            _onComplete();
            // Cleared after the call so the callback runs once per Show.
            _onComplete = null;
        }
    }
}
