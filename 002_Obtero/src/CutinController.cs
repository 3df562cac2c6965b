/*
 * Animates a cut-in made of two viewport transforms, which slide vertically between closed and
 * open heights, and two frame transforms, which slide to mirrored offsets. Awake and Setup snap
 * everything to the closed layout. Open and Close each start four HOTween position tweens, then a
 * coroutine that waits for them before calling the supplied callback. Only one callback is stored,
 * so calling Open or Close again before the first finishes replaces the pending one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Holoville.HOTween;

using Beltelio.Scene;

public class CutinController : BaseScript
{
    /// <summary>
    /// The open and close tops and bottoms are viewport heights, the frame lengths are frame
    /// offsets from 0, and the times are tween durations.
    /// </summary>
    public class CutinParam
    {
        public float closeTop;
        public float openTop;
        public float closeBottom;
        public float openBottom;
        public float closeFrameLength;
        public float openFrameLength;
        public float openTime;
        public float closeTime;
    }

    [SerializeField]
    Transform _viewportTop;
    [SerializeField]
    Transform _viewportBottom;
    [SerializeField]
    Transform _frameTop;
    [SerializeField]
    Transform _frameBottom;
    [SerializeField]
    float _length;
    [SerializeField]
    float _closeLength;
    [SerializeField]
    float _top;
    [SerializeField]
    float _bottom;
    [SerializeField]
    float _closeTop;
    [SerializeField]
    float _closeBottom;
    [SerializeField]
    float _openTime = 0.3f;
    [SerializeField]
    float _closeTime = 0.3f;

    Tweener _tweener;

    public delegate void OnCompleteDelegate();
    OnCompleteDelegate _onComplete;

    public override void Awake()
    {
        base.Awake();

        // Starts closed with the frames hidden; Open shows them before tweening.
        SettingViewPort(_closeTop, _closeBottom, _closeLength, -_closeLength);
        _frameTop.gameObject.SetActive(false);
        _frameBottom.gameObject.SetActive(false);
    }

    public void Setup(CutinParam param)
    {
        _top = param.openTop;
        _bottom = param.openBottom;
        _closeTop = param.closeTop;
        _closeBottom = param.closeBottom;
        // openFrameLength feeds _length and closeFrameLength feeds _closeLength.
        _length = param.openFrameLength;
        _closeLength = param.closeFrameLength;
        _openTime = param.openTime;
        _closeTime = param.closeTime;

        SettingViewPort(_closeTop, _closeBottom, _closeLength, -_closeLength);
    }


    void SettingViewPort(float viePortTop, float viewPortBottom, float frameTop, float frameBottom)
    {
        _viewportTop.localPosition = new Vector3(_viewportTop.localPosition.x, viePortTop, _viewportTop.localPosition.z);
        _viewportBottom.localPosition = new Vector3(_viewportBottom.localPosition.x, viewPortBottom, _viewportBottom.localPosition.z);

        // Frames are placed at x and z 0 and mirrored about y 0: a length of 100 puts the top
        // frame at 100 and the bottom frame at -100. Viewports keep their x and z.
        _frameTop.localPosition = new Vector3(0, frameTop, 0);
        _frameBottom.localPosition = new Vector3(0, frameBottom, 0);
    }

    public virtual void Open(OnCompleteDelegate onComplete = null)
    {
        _onComplete = onComplete;

        Vector3 frameTopPos = new Vector3(0, _length, 0);
        Vector3 frameBottomPos = new Vector3(0, -_length, 0);
        Vector3 viewportPosTop = new Vector3(_viewportTop.localPosition.x, _top, _viewportTop.localPosition.z);
        Vector3 viewportPosBottom = new Vector3(_viewportBottom.localPosition.x, _bottom, _viewportBottom.localPosition.z);

        _frameTop.gameObject.SetActive(true);
        _frameBottom.gameObject.SetActive(true);

        Move(_viewportTop.transform, _openTime, viewportPosTop, EaseType.EaseOutCubic);
        Move(_viewportBottom.transform, _openTime, viewportPosBottom, EaseType.EaseOutCubic);
        Move(_frameTop.transform, _openTime, frameTopPos, EaseType.EaseOutCubic);
        Move(_frameBottom.transform, _openTime, frameBottomPos, EaseType.EaseOutCubic);

        // Each Move overwrites _tweener, so the wait follows the last tween started; all four
        // share one duration and ease, so they end together.
        StartCoroutine(CoWaitOpen());
    }

    IEnumerator CoWaitOpen()
    {
        // Polls once per frame until the tween finishes, then fires the callback once and clears
        // it.
        while (!_tweener.isComplete)
        {
            yield return 0;
        }
        if (_onComplete != null)
        {
            _onComplete();
            _onComplete = null;
        }
    }

    public virtual void Close(OnCompleteDelegate onComplete = null)
    {
        _onComplete = onComplete;

        Vector3 frameTopPos = new Vector3(0, _closeLength, 0);
        Vector3 frameBottomPos = new Vector3(0, -_closeLength, 0);
        Vector3 viewportPosTop = new Vector3(_viewportTop.localPosition.x, _closeTop, _viewportTop.localPosition.z);
        Vector3 viewportPosBottom = new Vector3(_viewportBottom.localPosition.x, _closeBottom, _viewportBottom.localPosition.z);

        // Closing eases in, the reverse of the ease-out used by Open.
        Move(_viewportTop.transform, _closeTime, viewportPosTop, EaseType.EaseInCubic);
        Move(_viewportBottom.transform, _closeTime, viewportPosBottom, EaseType.EaseInCubic);
        Move(_frameTop.transform, _closeTime, frameTopPos, EaseType.EaseInCubic);
        Move(_frameBottom.transform, _closeTime, frameBottomPos, EaseType.EaseInCubic);

        StartCoroutine(CoWaitClose());
    }

    protected virtual IEnumerator CoWaitClose()
    {
        while (!_tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }
        // The frames are hidden only after the closing tween completes, returning them to the
        // state Awake leaves.
        _frameTop.gameObject.SetActive(false);
        _frameBottom.gameObject.SetActive(false);
        if (_onComplete != null)
        {
            _onComplete();
            _onComplete = null;
        }
    }

    void Move(Transform target, float duration, Vector3 targetPosition, EaseType easetype)
    {
        _tweener = HOTween.To(target, duration, new TweenParms().Prop("localPosition", targetPosition).Ease(easetype));
    }


}
