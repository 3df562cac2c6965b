/*
 * Scrolls a label inside a clipped NGUI panel like a ticker. Play places the label root at x equal
 * to the panel's clip width and slides it to x 0 over importTime. It then waits for delay and
 * slides the label left out of view over exportTime before running the callback. Both tweeners are
 * kept so that Format can complete them and put the label back at its start position.
 */
using Holoville.HOTween;

using UnityEngine;

using Beltelio;
using Beltelio.Scene;
using Holoville.HOTween.Core;

public class TickerLabel : BaseScript
{
    [SerializeField]
    private UIPanel _panel;

    [SerializeField]
    private Transform _labelRoot;

    [SerializeField]
    private UILabel _label;

    /// <summary>
    /// Each tweener is set while its phase runs and cleared in its own OnComplete, so a non-null
    /// value means that phase is still running.
    /// </summary>
    private Tweener _importTweener;
    private Tweener _exportTweener;

    public UILabel label
    {
        get
        {
            return _label;
        }
    }

    /// <summary>
    /// True from Play until the exit tween completes; Format also resets it.
    /// </summary>
    public bool isPlaying { get; set; }

    public override void Format()
    {
        if (_importTweener != null)
        {
            _importTweener.Complete();
            _importTweener = null;
        }

        if (_exportTweener != null)
        {
            _exportTweener.Complete();
            _exportTweener = null;
        }

        this.isPlaying = false;

        // 初期位置
        var clip = _panel.clipRange.z;
        this._labelRoot.transform.localPosition = new Vector3(clip, 0, 0);

        base.Format();
    }

    public void Play(float importTime, float delay, float exportTime, TweenDelegate.TweenCallback callback)
    {
        this.isPlaying = true;

        // 初期位置
        var clip = _panel.clipRange.z;
        this._labelRoot.transform.localPosition = new Vector3(clip, 0, 0);

        _importTweener = HOTween.To(_labelRoot, importTime, new TweenParms()
            .Prop("localPosition", new Vector3(0, 0, 0))
            .Ease(EaseType.Linear)
            .OnComplete(() =>
            {
                _importTweener = null;

                // 右に延長する場合は消える場所を変更する
                float exitDistance = clip;
                // A label narrower than the clip leaves by its own width plus 50: with clip 600
                // and label width 200 the root ends at x -250, while with width 800 it ends at
                // -600.
                if (_label.width < exitDistance)
                {
                    exitDistance = _label.width + 50;
                }

                // The delay belongs to the exit tween, so the label pauses at x 0 before it
                // leaves.
                _exportTweener = HOTween.To(_labelRoot, exportTime, new TweenParms()
                    .Prop("localPosition", new Vector3(-exitDistance, 0, 0))
                    .Ease(EaseType.Linear)
                    .OnComplete(() =>
                    {
                        _exportTweener = null;

                        this.isPlaying = false;

                        if (callback != null)
                        {
                            callback();
                        }
                    })
                    .Delay(delay));
            }));
    }
}
