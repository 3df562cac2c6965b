/*
 * Plays a light ring and a white-out over a UI. Awake records the depth of each widget that
 * ObjectUtil.GetActiveComponentsInChildren returns and hides both effect objects. Line, WhiteOut
 * and Shade each re-apply the depth offset first and then animate the light container or the color
 * object. WhiteOut's coroutine calls back to the caller twice: once when the screen is fully
 * covered and once after the fade-out. Line and WhiteOut share one tweener field, which the
 * white-out coroutine polls.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;
using UnityEngine;
using Object = UnityEngine.Object;

public class ChangeItemLightEffect : BaseScript
{
    public delegate void OnWhiteOutDelegate();

    public delegate void OnWhiteOutCompleteDelegate();

    [SerializeField] private ColorObject _colorObject;
    [SerializeField] private ColorObject _lightContainer;
    [SerializeField] private int _depth;

    private readonly float _colorScale = 25f;
    private readonly float _lightScale = 9f;

    private Tweener _tweener;
    private UIWidget[] _widgets;
    private Dictionary<UIWidget, int> _defaultDepths;
    private OnWhiteOutDelegate _onWhiteOut;
    private OnWhiteOutCompleteDelegate _onWhiteOutComplete;

    /// <summary>
    /// Setting this re-applies the offset at once to every widget recorded in Awake.
    /// </summary>
    public int depth
    {
        get { return _depth; }
        set
        {
            _depth = value;
            DepthSetting();
        }
    }

    public override void Awake()
    {
        base.Awake();

        GetWidgets();

        _colorObject.gameObject.SetActive(false);
        _lightContainer.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each depth is its recorded default plus the offset, so repeated calls never add up. A widget
    /// recorded at 5 with _depth 100 gets 105 however often this runs. Widgets not returned in
    /// Awake are left alone.
    /// </summary>
    private void DepthSetting()
    {
        foreach (var widget in _widgets)
            widget.depth = _defaultDepths[widget] + _depth;
    }

    public void Clear()
    {
        _colorObject.gameObject.SetActive(false);
        _lightContainer.gameObject.SetActive(false);
    }

    public void Line()
    {
        DepthSetting();

        _lightContainer.gameObject.SetActive(true);
        _lightContainer.transform.localScale = Vector3.one;
        // The ring grows from scale 1 to 9 over 0.2 s. This tween is stored in the shared
        // _tweener, so a Line call during a white-out makes that coroutine wait on this tween
        // instead.
        _tweener = HOTween.To(_lightContainer.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one * _lightScale).Ease(EaseType.EaseOutCubic));
    }

    public void WhiteOut(OnWhiteOutDelegate onWhiteOut, OnWhiteOutCompleteDelegate onWhiteOutComplete)
    {
        DepthSetting();

        _onWhiteOut = onWhiteOut;
        _onWhiteOutComplete = onWhiteOutComplete;
        StartCoroutine(CoWhiteOutAnimation());
    }

    private IEnumerator CoWhiteOutAnimation()
    {
        _colorObject.gameObject.SetActive(true);
        _colorObject.alpha = 0;
        _colorObject.ChangeAlpha(1, 0.2f);
        _tweener = HOTween.To(_colorObject.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.one * _colorScale).Ease(EaseType.EaseOutCubic));


        // The loop waits for the 0.5 s scale tween, not the 0.2 s fade, before calling back. From
        // that point the screen is covered.
        while (_tweener.isComplete == false)
        {
            yield return new WaitForEndOfFrame();
        }
        if (_onWhiteOut != null)
        {
            _onWhiteOut();
        }
        _lightContainer.gameObject.SetActive(false);
        _colorObject.ChangeAlpha(0, 0.5f);

        // This wait matches the 0.5 s fade, so the object is hidden only once it is transparent.
        yield return new WaitForSeconds(0.5f);
        _colorObject.gameObject.SetActive(false);

        if(_onWhiteOutComplete != null)
        {
            _onWhiteOutComplete();
        }
    }

    public void Shade(float alpha, float duration)
    {
        DepthSetting();
        StartCoroutine(CoShade(alpha, duration));
    }

    private IEnumerator CoShade(float alpha, float duration)
    {
        _colorObject.gameObject.SetActive(true);
        _lightContainer.gameObject.SetActive(false);
        // The object jumps to the given alpha, fades to zero over duration, and is hidden after
        // the same wait.
        _colorObject.alpha = alpha;
        _colorObject.ChangeAlpha(0, duration);

        yield return new WaitForSeconds(duration);
        _colorObject.gameObject.SetActive(false);
    }

    private void GetWidgets()
    {
        _widgets = ObjectUtil.GetActiveComponentsInChildren<UIWidget>(gameObject);

        if (_defaultDepths == null)
        {
            _defaultDepths = new Dictionary<UIWidget, int>();
        }
        _defaultDepths.Clear();

        foreach (var widget in _widgets)
        {
            var depth = widget.depth;
            _defaultDepths.Add(widget , depth);
        }
    }
}
