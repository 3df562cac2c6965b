/*
 * Animates a displayed long number from its current value to a target with HOTween. TweenTo
 * records the start and end values and has HOTween drive the float property tweenFloatValue from 0
 * to 1. That property's setter turns each step into an interpolated value for the inherited
 * number. An update callback receives that number, and on completion the number snaps to the
 * target and both callbacks are cleared. A tween still running is completed or killed before a new
 * one starts, as ResetType selects, and Stop kills it without finishing.
 */
using UnityEngine;
using System.Xml.Serialization;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;

public class NumberImageTweener : NumberImageResizer
{
    public delegate void UpdateDelegate(long number);
    public delegate void CompleteDelegate();

    private float _tweenFloatValue;
    private long _fromNumber;
    private long _toNumber;
    private Tweener _numberTweener;
    private UpdateDelegate _onUpdate;
    private CompleteDelegate _onComplete;

    public enum ResetType
    {
        Complete,
        Kill,
    }

    [HideInInspector]
    [XmlIgnore]
    public float tweenFloatValue
    {
        get
        {
            return _tweenFloatValue;
        }
        set
        {
            _tweenFloatValue = value;
            // The interpolation is computed in floating point and truncated by the cast. For
            // example, from 100 to 200 at 0.25 it gives 125. Easing is already applied by HOTween
            // to value.
            number = (long)(_fromNumber + (_toNumber - _fromNumber) * value);
        }
    }

    public bool isTweening
    {
        get
        {
            // HOTween is asked whether this object still has a running tween; the field alone is
            // not enough, because it stays set after a Kill inside TweenTo.
            return _numberTweener != null && _numberTweener.IsTweening(this);
        }
    }

    public void TweenTo(
        long newNumber,
        float time,
        EaseType easeType = EaseType.Linear,
        ResetType resetType = ResetType.Complete,
        CompleteDelegate onComplete = null,
        UpdateDelegate onUpdate = null)
    {
        if (_numberTweener != null)
        {
            // Complete pushes tweenFloatValue to 1, so number lands on the old target before it is
            // read as the new start. Kill leaves number at its partly tweened value, and the new
            // tween starts from there.
            switch (resetType)
            {
                case ResetType.Complete:
                    _numberTweener.Complete();
                    break;
                case ResetType.Kill:
                    _numberTweener.Kill();
                    break;
            }
        }

        // The start value is whatever number holds now, so retargeting mid-tween continues
        // smoothly from the shown value.
        _fromNumber = number;
        _toNumber = newNumber;
        _onUpdate = onUpdate;
        _onComplete = onComplete;
        _tweenFloatValue = 0.0f;
        // HOTween finds the property by this name string, so renaming tweenFloatValue requires
        // changing the string too.
        _numberTweener = HOTween.To(this, time,
            new TweenParms()
                .Prop("tweenFloatValue", 1)
                .Ease(easeType)
                .OnUpdate(OnTweenUpdate)
                .OnComplete(OnTweenComplete));
    }

    void OnTweenUpdate()
    {
        if (_onUpdate != null)
        {
            _onUpdate.Invoke(number);
        }
    }

    void OnTweenComplete()
    {
        // This sets the exact target, because the truncated float interpolation may stop short of
        // it.
        number = _toNumber;
        // The field is cleared before the callback runs, so isTweening is false there and a
        // TweenTo called from the callback does not complete or kill this finished tweener.
        _numberTweener = null;
        // The callback is held in a local so that a TweenTo started inside it can install fresh
        // callbacks without them being wiped afterwards.
        CompleteDelegate onComplete = _onComplete;
        // Callbacks are cleared before the call so they run once per tween.
        _onUpdate = null;
        _onComplete = null;
        if (onComplete != null)
        {
            onComplete.Invoke();
        }
    }

    public void Stop()
    {
        if (_numberTweener != null)
        {
            _numberTweener.Kill();
            _numberTweener = null;
        }
        _onUpdate = null;
        _onComplete = null;
    }
}
