/*
 * Drives the strengthen effect built from a particle emitter, a spark sprite, a wave sprite and a
 * floor effect. Wave grows the wave sprite while fading it in, hides it at the end, and starts the
 * floor effect 0.3 seconds later. Spark shows the particles and spark at the spark's recorded
 * scale, and Burst switches the particles to burst mode and then squeezes the spark horizontally.
 * Stop ends the particles and floor and fades the spark out before deactivating both. LateUpdate
 * keeps the particles and spark pinned to the tracking targets.
 */
using Holoville.HOTween;
using Beltelio.Util;
using UnityEngine;

/// <summary>エフェクト</summary>
public class StrengthenEffect : Beltelio.Scene.BaseScript
{
    [SerializeField] private StrengthenParticleEffect _particle;
    [SerializeField] private ColorObject _spark;
    [SerializeField] private ColorObject _wave;
    [SerializeField] private ExtensionFloorEffect _floor;
    [SerializeField] private Transform _trackingPositionTarget;
    [SerializeField] private Transform _trackingRotationTarget;

    private Vector3 _defaultScale;
    private Transform _particleTransform;
    private Transform _sparkTransform;

    public override void Awake()
    {
        base.Awake();
        _particle.gameObject.SetActive(false);
        _particleTransform = _particle.transform;
        _spark.gameObject.SetActive(false);
        _sparkTransform = _spark.transform;
        _wave.gameObject.SetActive(false);
        // The spark's scale is saved here so that Spark can restore it after Burst has shrunk its
        // x scale.
        _defaultScale = _spark.transform.localScale;
    }

    /// <summary>
    /// 派手なwave
    /// </summary>
    public void Wave()
    {
        _wave.gameObject.SetActive(true);
        _wave.alpha = 0f;
        _wave.ChangeAlpha(1f, 0.3f);
        _wave.transform.localScale = Vector3.zero;
        // The wave's scale goes from 0 to 10 over 0.3 seconds with a cubic ease-in. OnComplete
        // deactivates the wave, so it is visible only while this tween runs.
        HOTween.To(_wave.transform, 0.3f,
            new TweenParms()
                .Prop("localScale", Vector3.one * 10f)
                .Ease(EaseType.EaseInCubic)
                .OnComplete(() =>
                    {
                        _wave.gameObject.SetActive(false);
                    }));

        StartCoroutine(CoWaveAnimation());
    }

    private System.Collections.IEnumerator CoWaveAnimation()
    {
        // The delay matches the 0.3 second wave tween, so the floor effect starts as the wave
        // disappears.
        yield return new WaitForSeconds(0.3f);
        _floor.Play();
    }

    /// <summary>
    /// 派手な火花
    /// </summary>
    public void Spark()
    {
        _particle.gameObject.SetActive(true);
        _spark.gameObject.SetActive(true);

        _particle.Play();
        _spark.alpha = 1f;
        // The scale is restored because a previous Burst leaves x at one tenth.
        _spark.transform.localScale = _defaultScale;
    }

    /// <summary>
    /// スパークバースト
    /// </summary>
    public void Burst()
    {
        StartCoroutine(CoBurstAnimation());
    }

    private System.Collections.IEnumerator CoBurstAnimation()
    {
        // Passing true selects StrengthenParticleEffect's burst settings: shorter launch interval,
        // double scale and burst velocities.
        _particle.Play(true);
        yield return new WaitForSeconds(0.3f);
        // Only x shrinks, to a tenth, over 0.6 seconds. For example, (2, 2, 1) becomes (0.2, 2,
        // 1).
        HOTween.To(_spark.transform, 0.6f,
            new TweenParms()
                .Prop("localScale", new Vector3(_defaultScale.x / 10f, _defaultScale.y, _defaultScale.z)));

    }

    /// <summary>イベント終了</summary>
    public void Stop()
    {
        _particle.Stop();
        _floor.Stop();
        // StopComplete runs once the 0.3 second fade to zero ends, and only then are the particles
        // and spark deactivated.
        _spark.ChangeAlpha(0f, 0.3f, StopComplete);
    }

    private void StopComplete()
    {
        _particle.gameObject.SetActive(false);
        _spark.gameObject.SetActive(false);
    }

    private void LateUpdate()
    {
        _particleTransform.position = _trackingPositionTarget.position;
        _sparkTransform.position = _trackingPositionTarget.position;
        // Position follows in world space, but rotation is copied as a local value from its own
        // target.
        _sparkTransform.localRotation = _trackingRotationTarget.localRotation;
    }
}
