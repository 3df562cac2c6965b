/*
 * Shows a damage value as a row of digit widgets that pop up one after another, then drops the
 * whole number, fades it out and destroys the object. SetDamageNumber places the object, fills the
 * digits through the NumberImage, kills tweens and the coroutine left from an earlier call, resets
 * each digit, and starts CoStartAnimation, which runs the timed sequence. _numberTweeners,
 * _fallTweener and _coroutine are shared between the two so that a repeated call can stop the
 * earlier run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class DamageNumberAnimation : MonoBehaviour
{
    [SerializeField]
    NumberImage _numberImage;

    [SerializeField]
    float _intervalTime = 0.1f;

    /* ダメージ数字 */

    [SerializeField]
    float _ariseDuration = 0.2f;

    [SerializeField]
    float _ariseDistanceY = 50f;

    /* 全体 */

    [SerializeField]
    DamageType _damageType;

    [Header("各数字")]

    [SerializeField]
    AnimationClip _numberAnimation;

    [Header("全体")]

    [SerializeField]
    Transform _numberRoot;

    [SerializeField]
    float _fallDistanceY = 20f;

    [SerializeField]
    float _fallDuration = 0.2f;

    [SerializeField]
    Animation _fadeOutAnimation;

    static readonly Vector3 DAMAGE_OFFSET = new Vector3(0f, 100f, 0f);

    UIWidget[] _numbers;

    Tweener _fallTweener;

    List<Tweener> _numberTweeners = new List<Tweener>();

    Coroutine _coroutine;

    /// <summary>
    /// A pos of exactly Vector3.zero keeps the current world position. DAMAGE_OFFSET (100 up) plus
    /// offset is then added in local space on every call, so repeated calls on the same object keep
    /// moving it upward.
    /// </summary>
    public void SetDamageNumber(Vector3 pos, int damage, Vector3 offset = new Vector3())
    {
        if (pos != Vector3.zero)
        {
            transform.position = pos;
        }

        transform.localPosition += DAMAGE_OFFSET + offset;

        _numberImage.SetNumber(damage);
        // Read after SetNumber so the widget list matches the new digit count.
        _numbers = _numberImage.widgets;

        if (_fallTweener != null)
        {
            _fallTweener.Kill();
        }

        foreach (Tweener t in _numberTweeners)
        {
            if (t != null)
            {
                t.Kill();
            }
        }
        _numberTweeners.Clear();

        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
        }

        // Digits start hidden at local Y 0 so each rises from the same baseline. An Animation
        // component is added where one is missing so CoStartAnimation can play the clip on every
        // digit.
        foreach (UIWidget digitWidget in _numbers)
        {
            digitWidget.gameObject.SetActive(false);
            digitWidget.transform.localPosition = digitWidget.transform.localPosition.SetY(0f);

            Animation anim = digitWidget.GetComponent<Animation>();
            if (anim == null)
            {
                anim = digitWidget.gameObject.AddComponent<Animation>();
            }

            anim.clip = _numberAnimation;
            anim.playAutomatically = false;
        }

        // Undoes the drop applied by the previous run.
        _numberRoot.localPosition = _numberRoot.localPosition.SetY(0f);
        this.gameObject.SetActive(true);

        _coroutine = StartCoroutine(CoStartAnimation());
    }

    IEnumerator CoStartAnimation()
    {
        foreach (UIWidget digitWidget in _numbers)
        {
            digitWidget.gameObject.SetActive(true);
            digitWidget.GetComponent<Animation>().Play();

            // Relative tween (last argument true): each digit moves up _ariseDistanceY from where
            // it is. For example, 999 with the defaults shows three digits 0.1 s apart, so the
            // last digit starts at 0.2 s.
            Tweener t = HOTween.To(digitWidget.transform, _ariseDuration, "localPosition", new Vector3(0f, _ariseDistanceY, 0f), true);
            if (t == null)
            {
                Debug.LogError("HOTween is null", digitWidget.gameObject);
            }
            else
            {
                _numberTweeners.Add(t);
            }
            yield return new WaitForSeconds(_intervalTime);
        }

        // After the last digit's wait, the whole root drops _fallDistanceY relative to its
        // position. The fade starts 0.25 s later, and the object is destroyed only once the fade
        // clip stops playing.
        _fallTweener = HOTween.To(_numberRoot, _fallDuration, "localPosition", new Vector3(0f, -_fallDistanceY, 0f), true);
        yield return new WaitForSeconds(0.25f);
        _fadeOutAnimation.Play();
        yield return new WaitWhile(() => _fadeOutAnimation.isPlaying);

        gameObject.SetActive(false);
        Destroy(this.gameObject);
    }

    [ContextMenu("Debug Anim")]
    private void SetDamageNumber()
    {
        SetDamageNumber(Vector3.zero, 999);
    }

    enum DamageType
    {
        Common,
        Critical
    }
}
