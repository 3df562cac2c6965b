/*
 * One ring item: Play fades it in over 0.1 s while it shrinks from scale 9 to zero and turns once
 * over 0.5 s. On completion it calls Stop, which hides it and kills the tween.
 */
using Holoville.HOTween;
using Beltelio;
using UnityEngine;

public class ExtensionEffectItem : ColorObject
{
    private Tweener _tweener;

    public void Play()
    {
        gameObject.SetActive(true);
        alpha = 0f;
        this.ChangeAlpha(1, 0.1f);
        transform.localScale = Vector3.one * 9f;
        transform.localRotation = Quaternion.Euler(0, 0, 0);
        _tweener = HOTween.To(transform, 0.5f, new TweenParms()
            .Prop("localScale", Vector3.zero)
            .Prop("localRotation", Quaternion.Euler(0, 0, 360))
            .Ease(EaseType.EaseOutCubic).OnComplete(Stop));
    }

    public void Stop()
    {
        gameObject.SetActive(false);

        if(_tweener != null)
            _tweener.Kill();
    }
}
