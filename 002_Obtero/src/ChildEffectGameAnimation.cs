/*
 * Hides every child effect root on SetUp, then lets animation events show or hide single roots,
 * fading them through a UIPanel's alpha when one is present.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// 複数のチェックポイント上で再生する子エフェクトを含むアニメーションの管理をする
/// </summary>
public class ChildEffectGameAnimation : SpeedScaleAnimation
{
    [SerializeField]
    private List<GameObject> _childEffectRoot;

    /// <summary>
    /// セットアップ
    /// </summary>
    /// <param name="args"></param>
    public override void SetUp(params object[] args)
    {
        foreach (var childEffect in _childEffectRoot)
        {
            childEffect.gameObject.SetActive(false);
        }

        base.SetUp(args);
    }

    /// <summary>
    /// アクティブにする子エフェクトを持たせたフレーム
    /// アニメーションイベントでチェックポイントを起動させるとき：intParameterをチェックポイントの番号、stringParameterにチェックポイントをActive、Deactiveにするか(アクティブにする場合は文字列内に"Active"が含まれている)
    /// floatParameterはフェードの時間
    /// </summary>
    /// <param name="e"></param>
    public void OnChildEffectAnimationEvent(AnimationEvent e)
    {
        // intParameter picks the root by list index; indexes at or past the count are ignored.
        if (e.intParameter < _childEffectRoot.Count)
        {
            var target = _childEffectRoot[e.intParameter];
            if (target != null)
            {
                UIPanel panel = target.GetComponent<UIPanel>();
                float targetValue = 0.0f;
                // For example, intParameter 2, stringParameter "Active" and floatParameter 0.5
                // fade the third root from alpha 0 to 1 over half a second. Any string without
                // "Active" fades towards 0 from the current alpha.
                if (e.stringParameter.IndexOf("Active") >= 0)
                {
                    targetValue = 1.0f;
                    if (panel != null)
                    {
                        panel.alpha = 0.0f;
                    }
                }
                // 子エフェクトのフェードアニメーション
                if (panel)
                {
                    // The root is activated before fading even when hiding, so the fade-out is
                    // visible; it is deactivated only in the tween's completion.
                    target.SetActive(true);
                    HOTween.To(panel, e.floatParameter, new TweenParms().Prop("alpha", targetValue).Ease(EaseType.EaseInOutSine).OnComplete(() =>
                    {
                        target.SetActive(targetValue == 1);
                    }));
                }
                else
                {
                    target.SetActive(targetValue == 1);
                }
            }
        }
    }
}
