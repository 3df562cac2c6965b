/*
 * Shows one number whose container pops larger and back whenever the value changes. Setup records
 * the container's starting scale, which the pop returns to, so it has to run before SetNumber.
 * SetNumber's coroutine scales up, updates the number, plays a hit sound, then starts the shrink
 * and calls Complete. Complete finishes the current tween and invokes the stored callback.
 * isComplete reports whether the last tween has ended, and is true when none exists.
 */
using System.Collections;
using Holoville.HOTween;
using Beltelio.Scene;
using UnityEngine;

/// <summary>
///     ホームラン数・飛距離などの数値表示
/// </summary>
public class MiniGameHomerunInfo : BaseScript {
    public delegate void OnCompleteDelegate();

    [SerializeField]
    private NumberImage _numberImage;

    [SerializeField]
    private Transform _container;

    [SerializeField]
    private float _scale;

    private Vector3 _defaultScale;
    private Tweener _tweener;
    private OnCompleteDelegate _onSetNumber;

    /// <summary>
    /// 終了したか
    /// </summary>
/// <value><c>true</c> if this instance is complete; otherwise, <c>false</c>.</value>

    public bool isComplete
    {
        get
        {
            if (_tweener != null)
            {
                return _tweener.isComplete;
            }
            return true;
        }
    }

    public override void Format()
    {
        base.Format();

        _onSetNumber = null;
        _tweener = null;
    }

    public virtual void Setup(float combo)
    {
        _defaultScale = _container.localScale;
        SetValue(combo);
    }

    public virtual void SetNumber(float current, float time = 0.6f, OnCompleteDelegate onComplete = null)
    {
        StartCoroutine(CoSetNumber(current, time, onComplete));
    }
    
    public Vector3 GetNumberPos()
    {
        if (_numberImage == null)
        {
            return Vector3.zero;
        }
        
        return _numberImage.transform.position;
    }

    private IEnumerator CoSetNumber(float current, float time = 0.6f, OnCompleteDelegate onComplete = null)
    {
        _onSetNumber = onComplete;
        
        // With the default time of 0.6: a 0.18 s grow to _scale times the default scale, 0.06 s
        // before the sound, 0.24 s more, then the shrink tween, which Complete finishes at once.
        _tweener = HOTween.To(_container, time * 0.3f, new TweenParms().Prop("localScale", _defaultScale * _scale).Ease(EaseType.EaseOutBack));
        SetValue(current);
        yield return new WaitForSeconds(time * 0.1f);
        SoundManager.Instance.PlaySE(SeId.BossDamage);
        yield return new WaitForSeconds(time * 0.4f);
        _tweener = HOTween.To(_container, time * 0.3f, new TweenParms().Prop("localScale", _defaultScale).Ease(EaseType.EaseInCubic));
        Complete();
    }

    private void SetValue(float number)
    {
        // Truncates toward zero, so a distance of 125.7 displays as 125.
        _numberImage.SetNumber((long)number);
    }

    public void Complete()
    {
        if (_tweener != null)
        {
            _tweener.Complete();
        }

        if (_onSetNumber != null)
        {
            _onSetNumber();
        }
    }
}
