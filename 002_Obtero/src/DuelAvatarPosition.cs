/*
 * A scene slot for one avatar, holding its facing, depth widget, gate point and the paired
 * animation and avatar-index lists that GoAndPlayAnimation reads at the same index.
 */
using UnityEngine;
using System.Collections.Generic;

using Beltelio.Scene;

public class DuelAvatarPosition : BaseScript
{
	public BaseAvatarAnimation.Direction direction = BaseAvatarAnimation.Direction.FrontLeft;
	[SerializeField]
	private Transform _gatePoint = null;
	public Transform gatePoint
	{
		get
		{
			// Falls back to the slot's own transform when no gate point is assigned.
			return _gatePoint != null ? _gatePoint : transform;
		}
	}

	public UIWidget avatarDepth = null;

	// ================================

	public List<DuelBaseAnimation> animations; // Size must be same avatarIndexs's size
	public List<int> avatarIndexs;
	
	// ================================	

	[System.NonSerialized]
	public bool isUsed = false;
}
