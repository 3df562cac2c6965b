/*
 * Behaves exactly like RunDirtAvatarEffect and inherits all of its members unchanged.
 */
using UnityEngine;

public class RunDirtOverAvatarEffect : RunDirtAvatarEffect
{
}
