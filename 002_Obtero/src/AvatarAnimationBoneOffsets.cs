/*
 * A serializable asset holding a list of bone names paired with vector offsets, each defaulting to
 * an empty name and zero offset.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AvatarAnimationBoneOffset
{
	public string boneName = string.Empty;
	public Vector3 offset = Vector3.zero;
}	// AvatarAnimationBoneOffset

public class AvatarAnimationBoneOffsets : ScriptableObject
{
	public List<AvatarAnimationBoneOffset> offsets = new List<AvatarAnimationBoneOffset>();
}	// AvatarAnimationBoneOffsets
