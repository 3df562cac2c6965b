/*
 * Moves GameObjects to a target position, either at once or with an ease-in cubic HOTween tween,
 * and keeps a clear shield up while any of its tweens run. _tweeners holds the running tweens. The
 * first move shows the shield, each tween removes itself on completion, and the last removal hides
 * the shield. TweenTo works in local coordinates and TweenToWorld in world coordinates. Both share
 * the same list, so overlapping moves keep one shield up until all of them have finished.
 */
using System.Collections.Generic;
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Util;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CutieSlideComponentBase : BaseScript
{
    /// <summary>
    /// Entries are added when a tween starts and removed in its completion callback; the shield is
    /// hidden only when the list empties.
    /// </summary>
    protected List<Tweener> _tweeners = new List<Tweener>();

    /// <summary>
    /// 指定座標へ移動する.
    /// </summary>
    /// <param name="target">移動対象.</param>
    /// <param name="duration">移動にかける時間.</param>
    /// <param name="targetPosition">終点.</param>
    public void TweenTo(GameObject target, float duration, Vector3 targetPosition)
    {
        if (this._tweeners.Count == 0)
        {
            Singleton<ShieldManager>.Instance.DisplayClearShield(null);
        }

        // A zero duration moves the object instantly. The shield just shown is hidden again only
        // if no other tween is still running.
        if (duration == 0)
        {
            target.transform.localPosition = targetPosition;
            if (this._tweeners.Count == 0)
            {
                Singleton<ShieldManager>.Instance.HideClearShield(null);
            }
        }
        else
        {
            // Declared before assignment so the completion lambda can capture the variable and
            // remove this exact tweener.
            Tweener tweener = null;
            tweener = HOTween.To(target.transform, duration,
                                 new TweenParms().Prop("localPosition", targetPosition)
                                                 .Ease(EaseType.EaseInCubic)
									             .OnComplete((TweenDelegate.TweenCallback)(() =>
                                                 {
                this._tweeners.Remove(tweener);
                if (this._tweeners.Count == 0)
                {
                    Singleton<ShieldManager>.Instance.HideClearShield(null);
                }
            })));
            // Added after HOTween.To returns; its completion callback runs later, when the tween
            // ends.
            this._tweeners.Add(tweener);
        }
    }

    /// <summary>
    /// 指定スクリーン座標へ移動する.
    /// </summary>
    /// <param name="target">移動対象.</param>
    /// <param name="duration">移動にかける時間.</param>
    /// <param name="targetPosition">終点.</param>
    public void TweenToWorld(GameObject target, float duration, Vector3 targetPosition)
    {
        if (this._tweeners.Count == 0)
        {
            Singleton<ShieldManager>.Instance.DisplayClearShield(null);
        }

        // Same as TweenTo but on transform.position, so targetPosition is a world position.
        if (duration == 0)
        {
            target.transform.position = targetPosition;
            if (this._tweeners.Count == 0)
            {
                Singleton<ShieldManager>.Instance.HideClearShield(null);
            }
        }
        else
        {
            Tweener tweener = null;
            tweener = HOTween.To(target.transform, duration,
                                 new TweenParms().Prop("position", targetPosition)
                                                 .Ease(EaseType.EaseInCubic)
                                                 .OnComplete((TweenDelegate.TweenCallback)(() =>
                                                {
                this._tweeners.Remove(tweener);
                if (this._tweeners.Count == 0)
                {
                    Singleton<ShieldManager>.Instance.HideClearShield(null);
                }
            })));
            this._tweeners.Add(tweener);
        }
    }
}
