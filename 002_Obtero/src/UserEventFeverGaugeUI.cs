/*
 * Drives the user fever gauge. Update moves the shown value toward the target at a fixed rate, and
 * the gaugeValue setter pushes each step into both the normal slider and the fever texture gauge.
 * UpdateGauge either animates toward a new value with the thumb and spark shown, or jumps straight
 * to it. CoShowAnimationFeverMax fills the gauge to 1, waits for Update to reach it, swaps to the
 * fever root and then calls back. Setup, ShowFeverMax and HideFeverMax switch between the normal
 * and fever roots.
 */
using UnityEngine;
using System.Collections;
using Beltelio.Scene;

public class UserEventFeverGaugeUI : BaseScript
{
    public delegate void OnComplete();

    [SerializeField]
    private GameObject _normalRoot;
    [SerializeField]
    private GameObject _feverRoot;
    [SerializeField]
    private UISlider _normalGauge;
    [SerializeField]
    private TextureGauge _feverGauge;
    [SerializeField]
    private SparkEffect _normalSpark;
    [SerializeField]
    private TweenAlpha[] _hitLights;
    [SerializeField]
    private ParticleSystem _hitSpark;

    /// <summary>
    /// One gauge unit per second, so an animated fill from 0 to 1 takes one second.
    /// </summary>
    private static readonly float _gaugePerSecond = 1;
    private float _gaugeValue = 0;
    private float _targetGaugeValue = 0;

    public GameObject feverRoot
    {
        get
        {
            return _feverRoot;
        }
    }

    public float gaugeValue
    {
        set
        {
            _gaugeValue = value;

            _normalGauge.value = value;
            _feverGauge.gaugeValue = value;
        }

        get
        {
            return _gaugeValue;
        }
    }

    public float targetGaugeValue
    {
        set
        {
            _targetGaugeValue = value;
        }

        get
        {
            return _targetGaugeValue;
        }
    }

    public bool IsGaugeComplete()
    {
        // Exact float equality works here because Update clamps the last step to exactly the
        // target.
        return targetGaugeValue == gaugeValue;
    }

    public void Setup(float percent)
    {
        targetGaugeValue = gaugeValue = percent;

        _normalRoot.gameObject.SetActive(true);
        _feverRoot.gameObject.SetActive(false);

        _normalGauge.thumb.gameObject.SetActive(false);
    }


    /// <summary>
    /// For example, moving from 0.2 to 0.8 at 60 frames per second steps about 0.0167 per frame and
    /// arrives after about 36 frames, with the last step clamped. Once the value matches the
    /// target, the thumb is hidden.
    /// </summary>
    private void Update()
    {
        if(IsGaugeComplete() == false)
        {
            float diff = targetGaugeValue - gaugeValue;
            // Holds the next value for an upward move. The downward branch overwrites it.
            float sign = gaugeValue + (_gaugePerSecond * Time.deltaTime);

            if(diff < 0)
            {
                sign = gaugeValue - (_gaugePerSecond * Time.deltaTime);
                if(sign < targetGaugeValue)
                {
                    sign = targetGaugeValue;
                }

                gaugeValue = sign;
            }
            else
            {
                if(sign > targetGaugeValue)
                {
                    sign = targetGaugeValue;
                }

                gaugeValue = sign;
            }


        }
        else
        {
            _normalGauge.thumb.gameObject.SetActive(false);
        }
    }

    public void UpdateGauge(float percent, bool useEffect = false)
    {
        // An unchanged value returns early, so it shows no thumb and plays no spark.
        if(gaugeValue == percent)
        {
            return;
        }

        if(useEffect)
        {
            _normalGauge.thumb.gameObject.SetActive(true);
            targetGaugeValue = percent;
        }
        else
        {
            // Without the effect the shown value and the target are set together, so Update does
            // not animate it.
            targetGaugeValue = gaugeValue = percent;
        }

        // The spark plays only for animated updates, and only while the normal gauge is visible.
        if(_normalRoot.activeSelf && _normalSpark != null && useEffect)
        {
            _normalSpark.Play();
        }
    }

    public void ShowFeverMax()
    {
        _normalRoot.gameObject.SetActive(false);
        _feverRoot.gameObject.SetActive(true);
    }

    public void ShowAnimationFeverMax(OnComplete onComplete)
    {
        StartCoroutine(CoShowAnimationFeverMax(onComplete));
    }

    private IEnumerator CoShowAnimationFeverMax(OnComplete onComplete)
    {
        // If the gauge is already at 1, this call does nothing and the wait below ends at once.
        UpdateGauge(1, true);

        yield return null;

        // Depends on Update running, so the component must stay enabled for the callback to
        // happen.
        while(IsGaugeComplete() == false)
        {
            yield return null;
        }

        _normalRoot.gameObject.SetActive(false);
        _feverRoot.gameObject.SetActive(true);

        if(onComplete != null)
        {
            onComplete();
        }
    }

    public void HideFeverMax()
    {
        _normalRoot.gameObject.SetActive(true);
        _feverRoot.gameObject.SetActive(false);
    }

    public void OnHitEffect()
    {
        foreach(TweenAlpha light in _hitLights)
        {
            // Each light tween is reset before it is re-enabled, so a hit that comes during a
            // running flash starts the flash over.
            light.Reset();
            light.enabled = true;
            light.PlayForward();
        }

        _hitSpark.Play();
    }
}
