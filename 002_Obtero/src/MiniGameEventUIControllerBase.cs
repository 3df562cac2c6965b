/*
 * Defines the default, do-nothing behaviour for event-specific mini-game UI. Subclasses override
 * the setup, show and hide calls and the score, combo and bonus coroutines. The score, combo and
 * bonus parts are public fields assigned from outside rather than in the inspector.
 */
using Beltelio.Scene;
using UnityEngine;
using System.Collections;
public class MiniGameEventUIControllerBase : BaseScript
{
    [HideInInspector]
    public MiniGameScore score;
    [HideInInspector]
    public MiniGameCombo combo;
    [HideInInspector]
    public MiniGameBonus bonus;

    public virtual void Setup() { }

    // 各種イベント開始時演出
    public virtual void ShowStartUI() { }
    public virtual void HideStartUI() { }

    // 各種イベントボーナスバルーン演出
    public virtual void ShootItemDouble(Vector3 position, MiniGameShootDoubleNumber.OnCompleteDelegate callback = null)
    {
        // The default runs the callback at once, so code waiting on it does not stall when an
        // event has no item animation.
        if (callback != null)
            callback();
    }

    // 各種イベントスコア演出
    public virtual IEnumerator CoShootScoreNumber()
    {
        // The default coroutines yield a single null, so they take one frame and do nothing.
        yield return null;
    }

    // 各種イベントコンボ演出アニメーション
    public virtual IEnumerator CoShootComboNumber()
    {
        yield return null;
    }

    // 各種イベントボーナス演出アニメーション
    public virtual IEnumerator CoShootBonusNumber(long bonus)
    {
        yield return null;
    }

    // 各種イベント演出アニメーション
    public virtual void ShowPlayUI() {}
    public virtual void HidePlayUI() {}
}
