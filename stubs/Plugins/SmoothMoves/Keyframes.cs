// Stand-in for SmoothMoves (outside code that can't be had here): the keyframe data the game's save tool copies field by field.
using System;
using UnityEngine;

namespace SmoothMoves
{
	/// <summary>One keyframe of one bone in a clip.</summary>
	[Serializable]
	public class KeyframeSM
	{
		/// <summary>The game copies the kind through and names none of its values.</summary>
		public enum KEYFRAME_TYPE
		{
		}

		public int boneDataIndex;
		public int frame;
		public bool userTriggerCallback;
		public string userTriggerTag;
		public bool useKeyframeType;
		public KEYFRAME_TYPE keyframeType;
		public KeyframeVector2CurveParameter localPosition = new KeyframeVector2CurveParameter();
		public KeyframeVector3CurveParameter localPosition3 = new KeyframeVector3CurveParameter();
		public KeyframeFloatCurveParameter localRotation = new KeyframeFloatCurveParameter();
		public KeyframeVector3CurveParameter localScale3 = new KeyframeVector3CurveParameter();
		public KeyframeVector2CurveParameter imageScale = new KeyframeVector2CurveParameter();
		public KeyframeColorCurveParameter color = new KeyframeColorCurveParameter();
		public bool useAtlas;
		public TextureAtlas atlas;
		public bool useTextureGUID;
		public string textureGUID;
		public bool usePivotOffset;
		public Vector2 pivotOffset;
		public bool useDefaultPivot;
		public bool useDepth;
		public int depth;
		public bool useCollider;
		public ColliderSM collider = new ColliderSM();
		public int textureIndex;

		/// <summary>A keyframe of the bone at p_boneDataIndex, at frame 0, with default values.</summary>
		public KeyframeSM(int p_boneDataIndex, AnimationClipBone.DEFAULT_SETTING p_setting)
		{
			boneDataIndex = p_boneDataIndex;
		}
	}

	/// <summary>A keyframed Vector2 (its curve data is not read by the game).</summary>
	[Serializable]
	public class KeyframeVector2CurveParameter
	{
	}

	/// <summary>A keyframed Vector3 (its curve data is not read by the game).</summary>
	[Serializable]
	public class KeyframeVector3CurveParameter
	{
	}

	/// <summary>A keyframed float (its curve data is not read by the game).</summary>
	[Serializable]
	public class KeyframeFloatCurveParameter
	{
	}

	/// <summary>A keyframed colour (its curve data is not read by the game).</summary>
	[Serializable]
	public class KeyframeColorCurveParameter
	{
	}

	/// <summary>A keyframe's collider settings (not read by the game).</summary>
	[Serializable]
	public class ColliderSM
	{
	}

	/// <summary>A bone's track in a clip.</summary>
	public class AnimationClipBone
	{
		public enum DEFAULT_SETTING
		{
			DEFAULT_VALUE
		}
	}

	/// <summary>A whole bone animation's data, as an asset.</summary>
	public class BoneAnimationData : ScriptableObject
	{
	}
}
