/*
 * Common contract for the cycling waiting and result controllers. A scene calls Setup, then
 * StartShow with a completion callback, and later ExitStatus; the controllers signal through
 * onExitActionComplete once they have hidden themselves.
 */
using UnityEngine;
using Beltelio.Scene;

public abstract class CyclingUIControllerBase : BaseScript
{
    public delegate void OnActionComplete();

    public OnActionComplete onExitActionComplete;

    public abstract void Setup();

    /// <summary>
    /// シーンを閉じる
    /// OnCompleteDelegateを使って次のシーンにいく
    /// </summary>
    public abstract  void ExitStatus();

    /// <summary>
    /// 状態遷移の終わりに呼ぶ
    /// アニメーションの都合上スクリプトが動いているシーンで状態遷移を行います
    /// </summary>
    public abstract void StartShow(OnActionComplete onComplete);
}
