// Stand-in for SmoothMoves (outside code that can't be had here): clip, bone and trigger data of a bone animation.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
	/// <summary>A clip: its name, and its length as frames at a frame rate (maxFrame 0: length unknown).</summary>
	[Serializable]
	public class AnimationClipSM_Lite
	{
		public string animationName;
		public int maxFrame;
		public float fps = 30f;
		public WrapMode wrapMode = WrapMode.Once;
	}

	/// <summary>A bone of the animation; its transform is the child of that name.</summary>
	[Serializable]
	public class BoneSource
	{
		public string boneName;
	}

	/// <summary>What happens at one frame of one clip (by index into the clip list).</summary>
	[Serializable]
	public class TriggerFrame
	{
		public int clipIndex;
		public int frame;
		public List<TriggerFrameBone> triggerFrameBones = new List<TriggerFrameBone>();

		public TriggerFrame(int p_clipIndex, int p_frame)
		{
			clipIndex = p_clipIndex;
			frame = p_frame;
		}
	}

	/// <summary>One bone's part of a trigger frame; a user trigger tag here is sent to the registered delegates.</summary>
	[Serializable]
	public class TriggerFrameBone
	{
		public int boneNodeIndex;
		public bool userTriggerCallback;
		public string userTriggerTag;

		public TriggerFrameBone() {}

		public TriggerFrameBone(TriggerFrameBone p_other)
		{
			boneNodeIndex = p_other.boneNodeIndex;
			userTriggerCallback = p_other.userTriggerCallback;
			userTriggerTag = p_other.userTriggerTag;
		}
	}

	/// <summary>A user trigger reached by a playing clip.</summary>
	public class UserTriggerEvent
	{
		public string tag;

		internal UserTriggerEvent(string p_tag)
		{
			tag = p_tag;
		}
	}

	public delegate void UserTriggerDelegate(UserTriggerEvent triggerEvent);
}
