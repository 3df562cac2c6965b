/*
 * Adds movement to a reward slot: Play slides the slot to its parent's origin and runs its scale
 * tweens, and Revert moves it back to the position recorded on first use. The got-item mode gets
 * its own background color and breakthrough BP number and snaps straight into the played pose.
 * Stop halts the number tween, coroutines, the got animation, the move tween and every scale item.
 */
using UnityEngine;
using Beltelio;
using Holoville.HOTween;
using static Obtero.Const;
using Obtero.Models.Data;

public class FishingResultIncentiveItemAnimation : FishingResultIncentiveItem
{
    public bool isPlaying
    {
        get;
        private set;
    }

    [SerializeField]
    private UISprite _background;
    [SerializeField]
    private Color _normalColor = Color.white;
    [SerializeField]
    private Color _gotItemColor = Color.white;

    [SerializeField]
    private NumberImage _breakthroughBP;

    [SerializeField]
    private EaseType _moveEaseType = EaseType.EaseOutCubic;
    [SerializeField]
    private TweenScaleBase[] _scaleItems;

    [SerializeField]
    private Animation _gotAnimation;
    public Transform gotAnimationTransform
    {
        get { return _gotAnimation.transform; }
    }


    // init
    private bool _isInited = false;
    /// <summary>
    /// Recorded once by InitAnimation; Revert returns here, so Play must have run at least once
    /// before Revert.
    /// </summary>
    private Vector3 _originPosition;
    private Transform _cacheTransform;

    private void InitAnimation()
    {
        if (_isInited) { return; }
        _isInited = true;

        _cacheTransform = transform;
        _originPosition = _cacheTransform.localPosition;
    }

    public override void SetupGotItem(ProductEntity product, long breakthroughBP)
    {
        base.SetupGotItem(product, breakthroughBP);

        // Background color is how the two modes differ visually.
        _background.color = _gotItemColor;
        _breakthroughBP.number = breakthroughBP;

        // Any running motion is stopped before Play(0) snaps the slot into place without a tween.
        Stop();
        Play(0);
    }

    public override void SetupNextItem(ProductEntity product, long needPoint, long gotPoint)
    {
        base.SetupNextItem(product, needPoint, gotPoint);

        _background.color = _normalColor;
    }

    public void Play(float time)
    {
        InitAnimation();

        // A zero or negative time places the slot at once instead of tweening.
        if (time > 0)
        {
            HOTween.To(_cacheTransform, time, new TweenParms().Prop("localPosition", Vector3.zero).Ease(_moveEaseType));
        }
        else
        {
            _cacheTransform.localPosition = Vector3.zero;
        }

        foreach (var item in _scaleItems)
        {
            item.Play(time, _moveEaseType);
        }
    }

    public void Revert(float time)
    {
        if (_remainBpAnchor != null)
        {
            _remainBpAnchor.enabled = true;
        }

        HOTween.To(_cacheTransform, time, new TweenParms().Prop("localPosition", _originPosition).Ease(_moveEaseType));
        foreach (var item in _scaleItems)
        {
            item.Revert(time, _moveEaseType);
        }
    }

    public void PlayGotAnimation()
    {
        Singleton<SoundManager>.Instance.PlaySE(SeId.PracticeGetCollection);
        _gotAnimation.Play();
    }

    public override void Stop()
    {
        base.Stop();
        StopAllCoroutines();

        _gotAnimation.Stop();
        // Scale is reset because stopping the animation mid-play can leave the object scaled.
        _gotAnimation.transform.localScale = Vector3.one;

        if (HOTween.IsTweening(_cacheTransform))
        {
            HOTween.Kill(_cacheTransform);
        }

        foreach (var item in _scaleItems)
        {
            item.Stop();
        }
    }
}
