/*
 * Inspector-set data for one avatar fishing spot: its facing direction, gate and throw points,
 * depth widgets, fish depth and idle pose.
 */
using UnityEngine;
using Beltelio.Scene;

public class FishingAvatarPosition : BaseScript
{

    public enum IdlePose
    {
        Stand,
        Sit,
    }

    public BaseAvatarAnimation.Direction direction;

    [SerializeField]
    private Transform _gatePoint;

	/// <summary>
	/// Falls back to this object's own transform when no gate point is assigned.
	/// </summary>
	public Transform gatePoint
	{
		get { return _gatePoint != null ? _gatePoint : transform; }
	}

    public Transform throwPoint;

    public UIWidget avatarDepth;

    public int fishDepth;

    public UIWidget sprashDepth;

    public IdlePose pose;

}
