/*
 * Keeps a scene content's running tweens and its tutorial spotlight so both can be wound up when
 * the content is reset. Position, scale and float tweens all pass through TweenTo, which keys each
 * tween by target name plus property name. It completes any tween still running under that key and
 * drops the entry when the tween finishes. CompleteTweeners empties the registry, and Preformat
 * calls it before the base step. Format hides a spotlight shown by SpotlightTarget, and the
 * isShowSpotlight flag makes TurnoffSpotlight act only once per show.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class GameMainContent : BaseScript
{
    /// <summary>
    /// Set by SpotlightTarget and cleared by TurnoffSpotlight, so later turn-off calls do nothing
    /// until the spotlight is shown again.
    /// </summary>
    protected bool isShowSpotlight = false;

    /// <summary>
    /// The key is target.name + property, so a transform named "Ball" tweening localPosition is
    /// stored under "BalllocalPosition". Distinct targets with equal names share one entry per
    /// property.
    /// </summary>
    protected Dictionary<string, Tweener> _tweeners = new Dictionary<string, Tweener>();

    public override void Format()
    {
        base.Format();
        TurnoffSpotlight();
    }

    /// <summary>
    /// onComplete is handed to Hide only while a spotlight is showing; otherwise it is never
    /// invoked.
    /// </summary>
    public void TurnoffSpotlight(Spotlight.OnHideComplete onComplete = null)
    {
        if (isShowSpotlight)
        {
            TutorialManager.Instance.RevertLayer();
            TutorialManager.Instance.spotlight.Hide(onComplete);
            isShowSpotlight = false;
        }
    }

    public void SpotlightTarget(TutorialManager.TagName tag, Transform target)
    {
        TutorialManager.Instance.ChangeLayer(tag);
        TutorialManager.Instance.spotlight.Show(target, null, 0f, 1.2f);
        isShowSpotlight = true;
    }

    public Dictionary<string, Tweener> tweeners
    { 
        get
        {
            return _tweeners;
        }
    }

    protected override void Preformat()
    {
        // Finishing the tweens first means every tweened value reaches its end value before the
        // base preparation runs.
        CompleteTweeners();
        base.Preformat();
    }

    public bool isTweening()
    {
        // True while any tween is registered. Entries leave when a tween finishes, through the
        // delegate in TweenTo, or all at once through CompleteTweeners.
        return _tweeners.Count > 0;
    }

    public void CompleteTweeners()
    {
        if (_tweeners != null && _tweeners.Keys != null)
        {
            // The keys are copied first because a completing tween's delegate removes its own key
            // from _tweeners. Changing the dictionary while enumerating Keys would throw.
            string[] keys = new string[_tweeners.Keys.Count];
            _tweeners.Keys.CopyTo(keys,0);
            for (int i = keys.Length, j = 0; j < i; j++)
            {
                Tweener tween;
                // A key already removed by an earlier completion leaves tween null, and the null
                // check skips it.
                _tweeners.TryGetValue(keys[j],out tween);
                if (tween != null && !tween.isComplete)
                {
                    tween.Complete();
                }
            }

            // Clear also drops entries whose tween had already finished but were still listed.
            _tweeners.Clear();
            keys = null;
        }
    }

	public void TweenToPosition(float duration, Vector3 targetPosition, System.Action onComplete = null, EaseType easeType = EaseType.EaseInOutSine)
	{
        // Tweens the transform of this component's own game object.
        TweenToPosition(this.gameObject.transform, duration, targetPosition, onComplete, easeType);
	}

    public void TweenToPosition(Transform target, float duration, Vector3 targetPosition, System.Action onComplete = null, EaseType easeType = EaseType.EaseInOutSine)
    {
        TweenTo("localPosition", target, duration, targetPosition, onComplete, easeType);
    }

    public void TweenToScale(Transform target, float duration, Vector3 targetScale, System.Action onComplete, EaseType easeType)
    {
        TweenTo("localScale", target, duration, targetScale, onComplete, easeType);
    }

    public void TweenTo(string prop, Component target, float duration, Vector3 targetPosition, System.Action onComplete, EaseType easeType)
    {
        string tweenerKey = target.name + prop;
        // A running tween on the same key is completed first, so the target snaps to that tween's
        // end value. The new tween then starts from there, which keeps two tweens from fighting
        // over one property.
        if (_tweeners.ContainsKey(tweenerKey))
        {
            Tweener orgTween = _tweeners[tweenerKey];
            if (orgTween != null && !orgTween.isComplete)
            {
                orgTween.Complete();               
            }
        }
        // The entry is removed before onComplete runs. A callback that starts another tween on the
        // same target and property therefore keeps its new entry.
        _tweeners[tweenerKey] = HOTween.To(
            target,
            duration,
            new TweenParms().Prop(prop, targetPosition).Ease(easeType).OnComplete(
                delegate()
                {
                    _tweeners.Remove(tweenerKey);
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                }));
    }

    /// <summary>
    /// Same flow as the Vector3 overload, for a float-valued property named by prop.
    /// </summary>
    public void TweenTo(string prop, Component target, float duration, float targetValue, System.Action onComplete, EaseType easeType)
    {
        string tweenerKey = target.name + prop;
        if (_tweeners.ContainsKey(tweenerKey))
        {
            Tweener orgTween = _tweeners[tweenerKey];
            if (orgTween != null && !orgTween.isComplete)
            {
                orgTween.Complete();
            }
        }
        
        _tweeners[tweenerKey] = HOTween.To(
            target,
            duration,
            new TweenParms().Prop(prop, targetValue).Ease(easeType).OnComplete(
                delegate()
                {
                    _tweeners.Remove(tweenerKey);
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                }));
    }
}
