/*
 * Flies a multiplier number from a fixed start to a world position with a particle burst. Awake
 * records the shot's local position and scale, and each shot resets to them, grows to _scale over
 * 0.2 seconds while moving over 0.4 seconds, waits for the move, calls back and hides.
 */
using UnityEngine;
using System.Collections;
using Beltelio.Scene;
using Holoville.HOTween;

public class MiniGameShootDoubleNumber : BaseScript
{
    [SerializeField]
    private NumberImage _numberImage;
    [SerializeField]
    private Transform _shootTransform;
    [SerializeField]
    private ParticleSystem _particle;
    [SerializeField]
    private float _scale;

    private Vector3 _defaultPosition;
    private Vector3 _defaultScale;

    public delegate void OnCompleteDelegate();

    public override void Awake()
    {
        base.Awake();
        _defaultPosition = _shootTransform.localPosition;
        _defaultScale = _shootTransform.localScale;
    }

    public void Setup(float doubleNumber)
    {
        _numberImage.SetNumberFormat(doubleNumber.ToString());
    }

    public void ShootDouble(Vector3 position, OnCompleteDelegate callback)
    {
        StartCoroutine(CoShootDouble(position, callback));
    }

    private IEnumerator CoShootDouble(Vector3 position, OnCompleteDelegate callback)
    {
        _shootTransform.gameObject.SetActive(true);
        _shootTransform.localPosition = _defaultPosition;
        _shootTransform.localScale = _defaultScale;

        // Clear comes before Play so leftover particles from an earlier shot are not shown.
        _particle.Clear();
        _particle.Play();

        HOTween.To(_shootTransform, 0.2f, new TweenParms().Prop("localScale", Vector3.one * _scale).Ease(EaseType.EaseOutBack));

        Tweener tweener = HOTween.To(_shootTransform, 0.4f, new TweenParms().Prop("position", position).Ease(EaseType.EaseInBack));

        // Only the move tween is awaited; it is the longer of the two, so the callback comes after
        // both.
        while (!tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        if (callback != null)
        {
            callback();
        }

        _shootTransform.gameObject.SetActive(false);
    }
}
