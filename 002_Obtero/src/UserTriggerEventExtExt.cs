/*
 * Extension methods test a SmoothMoves trigger event's tag against an EventTag name, ignoring
 * case, as exact match or prefix.
 */
using UnityEngine;
using System;

using SmoothMoves;

public static class UserTriggerEventExtExt
{
	public static bool IsEquals(this SmoothMoves.UserTriggerEvent ev, BaseAvatarAnimation.EventTag tag)
	{
		return ev.tag.ToUpper().Equals(tag.ToString().ToUpper());
	}

	public static bool IsStartsWith(this SmoothMoves.UserTriggerEvent ev, BaseAvatarAnimation.EventTag tag)
	{
		return ev.tag.ToUpper().StartsWith(tag.ToString().ToUpper());
	}
}
