/*
 * Drives the mini game's top header, made of a distance number, an action point counter and a hit
 * point gauge. Setup must run before the other calls. On its first call it records the gauge's
 * start position, and on later calls it restores that position and hides the gauge.
 */
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// MiniGameKnock Scene Top UI (Distance Header)
/// </summary>
public class MiniGameKnockUIHeader : Beltelio.Scene.BaseScript
{
    [SerializeField]
    NumberImageTweener _knockDistance;

    [SerializeField]
    MiniGameKnockActionPoint _actionPoint;

    [SerializeField]
    MiniGameHitPointGauge _hitPointGauge;

    /// <summary>
    /// Vector3.zero means "not recorded yet", so a gauge whose start really is zero is re-recorded
    /// on every Setup instead of being restored.
    /// </summary>
    Vector3 _hitPointGaugeOriginPosition = Vector3.zero;

    public void Setup(int knockDistance, int actionPoint)
    {
        // setup distance.
        if (_knockDistance != null)
        {
            _knockDistance.number = knockDistance;
        }

        // setup hit point gauge.
        if (_hitPointGaugeOriginPosition != Vector3.zero)
        {
            _hitPointGauge.transform.localPosition = _hitPointGaugeOriginPosition;
            _hitPointGauge.gameObject.SetActive(false);
        }
        else
        {
            _hitPointGaugeOriginPosition = _hitPointGauge.transform.localPosition;
        }

        // setup actoin point.
        _actionPoint.Setup(actionPoint);

        // setup.
        _hitPointGauge.Setup();

        // stop SE playback for hit point gauge.
        _hitPointGauge.isSEEnabled = false;
    }

    public void SetKnockDistance(int distance, bool useAnimation = false)
    {
        if (!useAnimation)
        {
            _knockDistance.number = distance;
        }
        else
        {
            // Animates linearly from the current number to the new distance over 0.3 seconds.
            _knockDistance.TweenTo(distance, 0.3f, Holoville.HOTween.EaseType.Linear,
                NumberImageTweener.ResetType.Complete);
        }
    }

    public void ShowHitPointGauge()
    {
        _hitPointGauge.Show();
    }

    public void HideHitPointGauge()
    {
        _hitPointGauge.Hide();
    }

    void UpdateHitPointGauge(int damage)
    {
        // Damage is negated so the gauge drops, e.g. damage 30 adds -30 over 0.4 seconds.
        _hitPointGauge.Add(-damage, 0.4f);
    }

    public void AddActionPoint(int point)
    {
        _actionPoint.AddPoint(point);
    }

    public void ApplyActionPoint(float itemBpCard, float itemChanceTime, int finalPoint,
        MiniGameKnockActionPoint.CompleteDelegate onComplete)
    {
        _actionPoint.FirePoint(itemBpCard, itemChanceTime, finalPoint,
        () =>
        {
            // The gauge moves only after the action point firing completes, using finalPoint as
            // the damage.
            UpdateHitPointGauge(finalPoint);

            if (onComplete != null)
            {
                onComplete();
                // If the completion runs again, the null check skips a second callback.
                onComplete = null; // cleanup
            }
        });
    }
}
