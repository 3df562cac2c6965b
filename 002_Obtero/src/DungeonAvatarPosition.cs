/*
 * Holds per-slot settings for placing a dungeon avatar: facing, depth widget and scale, plus an
 * entry point that falls back to this transform when unset.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class DungeonAvatarPosition : MonoBehaviour
{
    public BaseAvatarAnimation.Direction direction;

    [SerializeField]
    Transform _gatePoint;
    [FormerlySerializedAs("avatarDepth")]
    public UIWidget depthTarget;
    public Vector3 avatarScale = new Vector3(0.9f, 0.9f, 1f);

    public Transform gatePoint
    {
        get { return _gatePoint != null ? _gatePoint : transform; }
    }
}
