/*
 * Marks an avatar slot with index, facing and depth; gatePoint falls back to the slot's own
 * transform.
 */
using UnityEngine;

public class CorpsAvatarPosition : Beltelio.Scene.BaseScript {
    public int index;
    public BaseAvatarAnimation.Direction direction;

    [SerializeField]
    private Transform _gatePoint;
    public UIWidget avatarDepth;

    public Transform gatePoint {
        get {
            return _gatePoint != null ? _gatePoint : transform;
        }
    }
}
