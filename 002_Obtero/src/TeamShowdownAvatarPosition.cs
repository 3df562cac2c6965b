using Beltelio.Scene;
using UnityEngine;

/// <summary>
/// TeamShowdown用のAvatarPositionの基底クラス
/// </summary>
public class TeamShowdownAvatarPosition : BaseScript
{
    /// <summary>
    /// 配置index
    /// </summary>
    public int index;

    /// <summary>
    /// アニメーションの向き
    /// </summary>
    public BaseAvatarAnimation.Direction direction;

    /// <summary>
    /// ゲートの位置（未設定時は自身の位置）
    /// </summary>
    [SerializeField]
    private Transform _gatePoint;

    /// <summary>
    /// アバター表示時の深度管理用Widget
    /// </summary>
    public UIWidget avatarDepth;

    /// <summary>
    /// アバターレベルアップエフェクト表示時の深度管理用Widget
    /// </summary>
    public UIWidget levelupEffectDepth;

    /// <summary>
    /// ゲートの位置
    /// </summary>
    public Transform gatePoint
    {
        get
        {
            // Falls back to the slot's own transform, so gatePoint is never null.
            return _gatePoint != null ? _gatePoint : transform;
        }
    }
}
