/*
 * Avatar slot that adds a play position transform for rival avatars.
 */
using UnityEngine;

public class TeamShowdownRivalAvatarPosition : TeamShowdownAvatarPosition
{
	public Transform playPosition;
}
