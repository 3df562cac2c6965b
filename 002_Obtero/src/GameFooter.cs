/*
 * Moves the in-game footer between a shown and a hidden height. An extension maps each state to a
 * local position, lowered by 50 when the camera reports a safe area, and the footerPosition setter
 * tweens there only when the state changes.
 */
using UnityEngine;
using System;

/// <summary>
/// フッター表示状態
/// </summary>
public enum GameFooterPosition
{
    /// <summary>
    /// 表示
    /// </summary>
    Show,

    /// <summary>
    /// 非表示
    /// </summary>
    Hide
}

/// <summary>
/// フッター表示状態拡張
/// </summary>
public static class GameFooterPositionExt
{
    static readonly Vector3 FooterShowPosition = new Vector3(0, -470, 0);
    static readonly Vector3 FooterHidePosition = new Vector3(0, -580, 0);
    public static Vector3 Position(this GameFooterPosition self)
    {
        // The offset is read on each call, so a change in safe-area state takes effect at the next
        // position change; unknown enum values fall back to Vector3.zero.
        var safeAreaOffset = CameraManager.hasSafeArea ? new Vector3(0f, -50f, 0f) : Vector3.zero;
        switch (self)
        {
            case GameFooterPosition.Show:
                return FooterShowPosition + safeAreaOffset;

            case GameFooterPosition.Hide:
                return FooterHidePosition + safeAreaOffset;

            default:
                return Vector3.zero;
        }
    }
}

public class GameFooter : GameMainContent
{

    //現在のポジション
    private GameFooterPosition _footerPosition = GameFooterPosition.Hide;

    //位置変更にかかる時間
    private readonly float _positonChangeDuration = 0.2f;

    public GameFooterPosition footerPosition
    {
        #region Get
        get
        {
            return _footerPosition;
        }
        #endregion

        #region Set
        set
        {
            if (_footerPosition != value)
            {
                _footerPosition = value;
                TweenToPosition(_positonChangeDuration, _footerPosition.Position());
            }
        }
        #endregion
    }

    #region MonoBehaviour
    public override void Awake()
    {
        base.Awake();
        // Snaps to the hidden position without a tween, matching the initial Hide state so that
        // the first assignment of Show actually moves the footer.
        transform.localPosition = GameFooterPosition.Hide.Position();
    }
    #endregion

    #region Interface
    public void Setup(Action onComplete)
    {
        if (onComplete != null) onComplete();
    }
    #endregion
}
