/*
 * Shows a spotlight overlay made of a dimming plane (_blackPlane), whose alpha is animated, and a
 * circular texture (_spot), which is resized and moved to frame a target. Show resets the circle
 * to radius 700 at its current position with zero alpha. It then tweens radius, center and alpha
 * with HOTween while UpdateTransform pushes radius and center onto the texture on each update.
 * Hide fades alpha out and then deactivates the object. Both animations ignore Time.timeScale, and
 * both call ShieldManager's DisplayClearShield before starting and HideClearShield when they
 * finish.
 */
using System;
using System.Collections;

using UnityEngine;

using Beltelio;
using Beltelio.Scene;
using Holoville.HOTween;

public class Spotlight : BaseScript
{
    /// <summary>
    /// Runs after the show tween finishes, once HideClearShield has been called.
    /// </summary>
    public delegate void OnShowComplete();
    public delegate void OnHideComplete();

    /// <summary>
    /// Alpha's max value.
    /// </summary>
    private const float _maxAlpha = 0.5f;

    /// <summary>
    /// Max radius.
    /// </summary>
    private const int _maxRadius = 700;

    [SerializeField]
    private UISprite _blackPlane;

    [SerializeField]
    private UITexture _spot;

    /// <summary>
    /// HOTween animates this property through the name "alpha", so renaming it breaks the tweens in
    /// ShowInternal and Hide.
    /// </summary>
    public float alpha
    {
        get 
        {
            return _blackPlane.alpha;
        }
        set
        {
            _blackPlane.alpha = value;
        }
    }

    private int _radius = 1;
    
    public int radius
    {
        get 
        {
            return _radius;
        }
        set
        {
            // Values below 1 are stored as 1, so a tiny target that yields radius 0 still gives a
            // texture at least 2 wide.
            _radius = Math.Max(1, value);
        }
    }

    /// <summary>
    /// Tweened through the name "center"; UpdateTransform applies only its x and y to the texture.
    /// </summary>
    public Vector3 center
    {
        get;
        set;
    }

    #region private

    private float _spotZ;

    #endregion

    public override void Awake()
    {
        base.Awake();

        // The spot's z is captured once so that later moves change only x and y.
        _spotZ = _spot.transform.position.z;
    }

    //position座標にsize幅の円を出す
    public void Show(Transform target, OnShowComplete onComplete = null, float delay = 0, float sizeRate = 1.2f)
    {
        // Bounds of the target's widgets in the spot's local space, so the size is measured in the
        // spot's own units.
        var target_bounds = NGUIMath.CalculateRelativeWidgetBounds(this._spot.transform, target);
        // The diameter is the bounds' diagonal times sizeRate, so the circle covers the whole
        // rectangle with a margin: a 300 by 400 target gives 500, times 1.2 gives 600, and the
        // tween aims for radius 300.
        var diameter = (float)(Math.Sqrt(Math.Pow(target_bounds.size.x, 2) + Math.Pow(target_bounds.size.y, 2))) * sizeRate;

        // The center is converted back to world space because the tween and UpdateTransform work
        // in world positions.
        var position = this._spot.transform.TransformPoint(target_bounds.center);

        Show(position, diameter, onComplete, delay);
    }

    // sizeは円の直径
    public void Show(Vector3 position, float size, OnShowComplete onComplete = null, float delay = 0)
    {
        // Finishing a running show or hide tween first stops it from driving alpha, radius or
        // center after the Reset below.
        if (HOTween.IsTweening(this))
        {
            HOTween.Complete(this);
        }
        gameObject.SetActive(true);

        // Every show starts from the full 700 radius at alpha 0, so the circle visibly shrinks
        // onto the target while the plane darkens.
        Reset();
        // WaitForSeconds counts scaled time, so the delay follows Time.timeScale even though the
        // tween itself does not.
        if (delay > 0f) StartCoroutine(CoShow(position, size, onComplete, delay));
        else ShowInternal(position, size, onComplete);
    }

    private IEnumerator CoShow(Vector3 position, float size, OnShowComplete onComplete = null, float delay = 0)
    {
        yield return new WaitForSeconds(delay);
        ShowInternal(position, size, onComplete, delay);
    }

    private void ShowInternal(Vector3 position, float size, OnShowComplete onComplete = null, float delay = 0)
    {
        ShieldManager.Instance.DisplayClearShield();

        // Over 0.4 seconds, radius goes to half the diameter with truncation (601 gives 300),
        // center goes to the position and alpha goes to 0.5; OnUpdate keeps the texture in step on
        // each update.
        HOTween.To(this, 0.4f, new TweenParms()
            .Prop("radius", (int)(size / 2))
            .Prop("center", position)
            .Prop("alpha", _maxAlpha)
            .Ease(EaseType.EaseOutCubic)
            .OnUpdate(UpdateTransform)
            .OnComplete(() =>
                {
                    ShieldManager.Instance.HideClearShield();
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                })
            .UpdateType(UpdateType.TimeScaleIndependentUpdate));   
    }

    private void Reset()
    {
        alpha = 0f;
        center = _spot.transform.TransformPoint(Vector3.zero);
        radius = _maxRadius;
        UpdateTransform();
    }

    public void Hide(OnHideComplete onComplete = null)
    {
        // If the object is already inactive, nothing is animated and the callback runs at once.
        if (!gameObject.activeSelf)
        {
            if (onComplete != null)
            {
                onComplete();
            }

            return;
        }

        ShieldManager.Instance.DisplayClearShield();

        // Only alpha is tweened, over 0.2 seconds; the circle keeps its size and place until the
        // next Show resets it.
        HOTween.To(this, 0.2f, new TweenParms()
                .Prop("alpha", 0f)
                .Ease(EaseType.Linear)
                .OnComplete(() =>
                    {
                        ShieldManager.Instance.HideClearShield();

                        // The object is deactivated only after the fade, so the fade stays
                        // visible.
                        gameObject.SetActive(false);
                        if (onComplete != null)
                        {
                            onComplete();
                        }
                    })
                .UpdateType(UpdateType.TimeScaleIndependentUpdate));
    }

    /// <summary>
    /// 当たり判定の更新
    /// </summary>
    private void UpdateTransform()
    {
        // The texture is square with a side twice the radius, so radius 300 gives 600 by 600.
        _spot.width = _spot.height = radius * 2;
        _spot.transform.position = new Vector3(center.x, center.y, _spotZ);
    }
}
