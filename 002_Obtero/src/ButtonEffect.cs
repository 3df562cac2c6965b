/*
 * Gives a UI button a press-and-release scale effect. OnPress(true) shows an optional filter
 * object and enlarges the target's x and y at once. OnPress(false) hides the filter and starts
 * CoReleaseAnimation, which runs the HOTween steps in _releaseAnimationInfos one after another.
 * originalScale, captured in Awake, is the base for every step, and OnEnable and OnDisable put the
 * target back to it. Subclasses can override SetAnimationData to change the press ratio and the
 * release steps.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Holoville.HOTween;

public class ButtonEffect : MonoBehaviour {
    [SerializeField]
    private Transform _effectTarget;

    [SerializeField]
    private GameObject buttonFilter;

    private Tweener _tweener;

    // scale
    public Vector3 originalScale = Vector3.zero;

    protected float _scaleOfRatioOnpress = 1.1f;

    protected List<TweenToAnimationInfo> _releaseAnimationInfos = new List<TweenToAnimationInfo>();

    public GameObject fileterObject
    {
        get { return buttonFilter; }
    }

    public Tweener tweener
    {
        get { return _tweener; }
    }

    public bool isPlayingEffect { get; protected set; }

    public void Awake()
    {
        if (_effectTarget == null) {
            // Falls back to this object's own transform when no target is assigned in the
            // inspector.
            _effectTarget = transform;
        }

        if (buttonFilter != null)
        {
            buttonFilter.SetActive(false);
        }

        // Captured after the target is resolved and before any effect runs, so every later ratio
        // scales from the resting size.
        originalScale = _effectTarget.localScale;

        SetAnimationData();
    }

    /// <summary>
    /// アニメーション・スケールの時系列情報.
    /// </summary>
    protected virtual void SetAnimationData()
    {
        // Release steps run in list order, with frame counts at 60 per second. The default first
        // snaps to 0.8 in 1/60 s. It then moves to 1.06, 0.96 and 1.02 and settles at 1.0, at 7
        // frames each, for 29 frames (about 0.48 s) in all.
        _scaleOfRatioOnpress = 1.1f;

        _releaseAnimationInfos = new List<TweenToAnimationInfo>()
        {
            new TweenToAnimationInfo(1, 0.8f),

            new TweenToAnimationInfo(7, 1.06f),
            new TweenToAnimationInfo(7, 0.96f),
            new TweenToAnimationInfo(7, 1.02f),
            new TweenToAnimationInfo(7, 1.0f),
        };
    }

    void OnEnable()
    {
        // The coroutine is started and stopped by its string name, which is what lets
        // StopCoroutine find it here.
        StopCoroutine("CoReleaseAnimation");

        _effectTarget.localScale = originalScale;
    }

    private void OnDisable()
    {
        StopCoroutine("CoReleaseAnimation");

        if (_tweener != null)
        {
            _tweener.Kill();
        }

        _effectTarget.localScale = originalScale;

        isPlayingEffect = false;
    }

    /// <summary>
    /// ボタン押下・解放時の演出の呼び出し
    /// </summary>
    /// <param name="isDown"></param>
    public void OnPress(bool isDown)
    {
		//0804 ボタンエフェクトが無効化できなかった
		if (enabled == false) {
						// A disabled component ignores both press and release, so neither the
						// filter nor the scale changes.
						return;
				}

        // あちこち拡張するつど ifやら要らない分岐やらを書くのが面倒なので早期リターンで失礼

        if (isDown)
        {
            if (buttonFilter != null)
            {
                buttonFilter.SetActive(true);
            }
            // Stops the release coroutine so no further release steps begin, then sets the pressed
            // scale directly.
            StopCoroutine("CoReleaseAnimation");
            _effectTarget.localScale = LocalScaleOfRatio(_scaleOfRatioOnpress);
        }
        else
        {
            if (buttonFilter != null)
            {
                buttonFilter.SetActive(false);
            }

            StartCoroutine("CoReleaseAnimation");
        }
    }

    /// <summary>
    /// Each step tweens linearly from the current scale to its ratio and waits for completion
    /// before the next begins. isPlayingEffect is true while the loop runs.
    /// </summary>
    private IEnumerator CoReleaseAnimation()
    {
        isPlayingEffect = true;

        foreach (var info in _releaseAnimationInfos)
        {
            var frameBase = 60;

            _tweener = HOTween.To(_effectTarget, info.frame / (float)frameBase,
                new TweenParms().
                Prop("localScale", LocalScaleOfRatio(info.ratio)).
                Ease(EaseType.Linear)
                );

            while (!_tweener.isComplete)
            {
                yield return null;
            }
        }

        isPlayingEffect = false;

        yield break;
    }

    private List<UIWidget> GetWidgets()
    {
        var list = new List<UIWidget>();
        // The list holds this object's own UIWidget first, followed by its descendants' widgets.
        if (gameObject.GetComponent<UIWidget>() != null) list.Add(gameObject.GetComponent<UIWidget>());
        SearchWidgets(gameObject, list);
        return list;
    }

    /// <summary>
    /// Searches depth-first: each child's UIWidget is added before that child's descendants are
    /// searched.
    /// </summary>
    private void SearchWidgets(GameObject go, List<UIWidget> list)
    {
        // 子のUIWidgetを取得する
        foreach (Transform t in go.transform)
        {
            var widget = t.GetComponent<UIWidget>();
            if (widget != null) list.Add(widget);
            SearchWidgets(t.gameObject, list);
        }
    }

    private Vector3 LocalScaleOfRatio(float ratio)
    {
        // Keeps z at its original value so only width and height change. Example: original (2, 2,
        // 1) with ratio 1.1 gives (2.2, 2.2, 1).
        return new Vector3(originalScale.x * ratio, originalScale.y * ratio, originalScale.z);
    }

    public class TweenToAnimationInfo
    {
        public float ratio;
        public int frame;

        /// <summary>
        /// Takes the frame count first and the scale ratio second.
        /// </summary>
        public TweenToAnimationInfo(int frame, float ratio)
        {
            this.frame = frame;
            this.ratio = ratio;
        }
    }
}
