// Stand-in for SmoothMoves (outside code that can't be had here): a bone animation that plays its clips by name and sends their user triggers; it draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
	/// <summary>
	/// Plays a clip by name for its length: maxFrame / fps from the clip data where given,
	/// otherwise the engine's blank clip length. The clip's time runs on the object's legacy
	/// Animation (mAnimation), so its state's time and speed can be read and set; each frame the
	/// trigger frames passed are sent to the registered user trigger delegates. A clip that does
	/// not loop stops at its end. Texture, material, colour and visibility changes are kept and
	/// not drawn. Bones are the child transforms named like them.
	/// </summary>
	[RequireComponent(typeof(Animation), typeof(MeshRenderer))]
	public class BoneAnimation : MonoBehaviour
	{
		public AnimationClipSM_Lite[] mAnimationClips = new AnimationClipSM_Lite[0];
		public TriggerFrame[] triggerFrames = new TriggerFrame[0];
		public BoneSource[] mBoneSource = new BoneSource[0];
		public List<TextureAtlas> textureAtlases = new List<TextureAtlas>();
		public bool updateColors;

		AnimationStateSM[] _states = new AnimationStateSM[0];
		UserTriggerDelegate _userTriggerDelegates;
		AnimationStateSM _playing;
		float _lastTime;
		Color _meshColor = Color.white;
		readonly HashSet<string> _hiddenBones = new HashSet<string>();
		readonly Dictionary<string, string[]> _boneTextureSwaps = new Dictionary<string, string[]>();
		readonly Dictionary<Material, Material> _materialSwaps = new Dictionary<Material, Material>();

		/// <summary>The legacy Animation that keeps the clips' time.</summary>
		public Animation mAnimation
		{
			get {
				Animation animation = GetComponent<Animation>();
				return animation != null ? animation : gameObject.AddComponent<Animation>();
			}
		}

		/// <summary>One state per clip, in clip order.</summary>
		public AnimationStateSM[] mAnimationStates { get { return _states; } }

		public AnimationStateSM this[string p_clipName] { get { return State(p_clipName); } }

		/// <summary>Sets how every clip ends (Once stops, Loop repeats).</summary>
		public WrapMode wrapMode
		{
			set {
				mAnimation.wrapMode = value;
				foreach (AnimationStateSM state in _states) state.wrapMode = value;
			}
		}

		/// <summary>Whether a clip is playing (a looping clip plays until stopped).</summary>
		public bool isPlaying
		{
			get {
				if (_playing == null) return false;
				return IsLooping(_playing) || IsClampForever(_playing) || _playing._realAnimationState.time <= _playing.length;
			}
		}

		/// <summary>Builds a state for each clip; sent again after the clips or trigger frames are replaced.</summary>
		void Awake()
		{
			Animation animation = mAnimation;
			foreach (AnimationStateSM old in _states) {
				animation.RemoveClip(old.name);
			}
			List<AnimationStateSM> states = new List<AnimationStateSM>();
			foreach (AnimationClipSM_Lite clip in mAnimationClips ?? new AnimationClipSM_Lite[0]) {
				if (clip == null || string.IsNullOrEmpty(clip.animationName)) continue;
				AnimationClip blank = new AnimationClip();
				blank.name = clip.animationName;
				blank.wrapMode = clip.wrapMode;
				animation.AddClip(blank, clip.animationName);
				AnimationState real = animation[clip.animationName];
				real.wrapMode = clip.wrapMode;
				states.Add(new AnimationStateSM(clip, real, states.Count));
			}
			_states = states.ToArray();
			_playing = null;
		}

		public bool AnimationClipExists(string p_clipName)
		{
			return State(p_clipName) != null;
		}

		/// <summary>Starts the clip from its beginning; an unknown clip or an inactive object plays nothing.</summary>
		public void Play(string p_clipName)
		{
			AnimationStateSM state = State(p_clipName);
			if (state == null) {
				Debug.LogWarning("BoneAnimation " + name + ": no clip named " + p_clipName);
				return;
			}
			if (!mAnimation.Play(p_clipName)) return;
			_playing = state;
			// The first frame's triggers are sent on the next update.
			_lastTime = -1f;
		}

		public void Stop()
		{
			mAnimation.Stop();
			_playing = null;
		}

		public void RegisterUserTriggerDelegate(UserTriggerDelegate p_delegate)
		{
			_userTriggerDelegates += p_delegate;
		}

		public void UnregisterUserTriggerDelegate(UserTriggerDelegate p_delegate)
		{
			_userTriggerDelegates -= p_delegate;
		}

		void Update()
		{
			AnimationStateSM state = _playing;
			if (state == null) return;
			float length = state.length;
			float time = state._realAnimationState.time;
			if (IsLooping(state) && length > 0f) {
				float from = _lastTime;
				if (time < from) from = time - 0.0001f;
				// Each pass over the clip's end sends the rest of that pass, then starts again at 0.
				int fromCycle = from < 0f ? 0 : (int)(from / length);
				int toCycle = (int)(time / length);
				for (int cycle = fromCycle; cycle <= toCycle && _playing == state; cycle++) {
					float start = cycle == fromCycle ? from - cycle * length : -1f;
					float end = cycle == toCycle ? time - cycle * length : length;
					SendTriggers(state, start, end);
				}
				_lastTime = time;
				return;
			}
			bool ended = time > length;
			float upTo = ended ? length : time;
			if (upTo > _lastTime || _lastTime < 0f) {
				SendTriggers(state, _lastTime < 0f ? -1f : Math.Min(_lastTime, upTo - 0.0001f), upTo);
			}
			_lastTime = time;
			if (ended && _playing == state && !IsClampForever(state)) {
				_playing = null;
			}
		}

		/// <summary>Sends the user triggers of the state's clip at frames with a time in (p_from, p_to].</summary>
		void SendTriggers(AnimationStateSM p_state, float p_from, float p_to)
		{
			if (triggerFrames == null) return;
			float fps = p_state.clip.fps > 0f ? p_state.clip.fps : 30f;
			foreach (TriggerFrame triggerFrame in triggerFrames) {
				if (triggerFrame == null || triggerFrame.clipIndex != p_state.index || triggerFrame.triggerFrameBones == null) continue;
				float frameTime = triggerFrame.frame / fps;
				if (frameTime <= p_from || frameTime > p_to) continue;
				foreach (TriggerFrameBone bone in triggerFrame.triggerFrameBones) {
					if (bone == null || !bone.userTriggerCallback || _userTriggerDelegates == null) continue;
					_userTriggerDelegates(new UserTriggerEvent(bone.userTriggerTag));
					if (_playing != p_state) return;
				}
			}
		}

		AnimationStateSM State(string p_clipName)
		{
			foreach (AnimationStateSM state in _states) {
				if (state.name == p_clipName) return state;
			}
			return null;
		}

		WrapMode WrapOf(AnimationStateSM p_state)
		{
			WrapMode wrap = p_state.wrapMode;
			return wrap != WrapMode.Default ? wrap : mAnimation.wrapMode;
		}

		bool IsLooping(AnimationStateSM p_state)
		{
			WrapMode wrap = WrapOf(p_state);
			return wrap == WrapMode.Loop || wrap == WrapMode.PingPong;
		}

		bool IsClampForever(AnimationStateSM p_state)
		{
			return WrapOf(p_state) == WrapMode.ClampForever;
		}

		/// <summary>The child transform of the bone, or null (with a warning) if there is none.</summary>
		public Transform GetBoneTransform(string p_boneName)
		{
			Transform bone = FindChild(transform, p_boneName);
			if (bone == null) {
				Debug.LogWarning("BoneAnimation " + name + ": no bone named " + p_boneName);
			}
			return bone;
		}

		/// <summary>The transform the bone's sprite is drawn at (the bone's own).</summary>
		public Transform GetSpriteTransform(string p_boneName)
		{
			return GetBoneTransform(p_boneName);
		}

		static Transform FindChild(Transform p_parent, string p_name)
		{
			for (int i = 0; i < p_parent.childCount; i++) {
				Transform child = p_parent.GetChild(i);
				if (child.name == p_name) return child;
				Transform found = FindChild(child, p_name);
				if (found != null) return found;
			}
			return null;
		}

		public void HideBone(string p_boneName, bool p_hide)
		{
			if (p_hide) {
				_hiddenBones.Add(p_boneName);
			} else {
				_hiddenBones.Remove(p_boneName);
			}
		}

		/// <summary>Shows another texture where the bone shows the original one.</summary>
		public void SwapBoneTexture(string p_boneName, string p_originalAtlasName, string p_originalTextureName, string p_newAtlasName, string p_newTextureName)
		{
			_boneTextureSwaps[p_boneName + "/" + p_originalAtlasName + "/" + p_originalTextureName] = new[] { p_newAtlasName, p_newTextureName };
		}

		/// <summary>As SwapBoneTexture, for one clip only.</summary>
		public void SwapAnimationBoneTexture(string p_clipName, string p_boneName, string p_originalAtlasName, string p_originalTextureName, string p_newAtlasName, string p_newTextureName)
		{
			_boneTextureSwaps[p_clipName + ":" + p_boneName + "/" + p_originalAtlasName + "/" + p_originalTextureName] = new[] { p_newAtlasName, p_newTextureName };
		}

		/// <summary>Drops the bone's texture swaps.</summary>
		public void RestoreBoneTexture(string p_boneName)
		{
			List<string> keys = new List<string>();
			foreach (string key in _boneTextureSwaps.Keys) {
				if (key.StartsWith(p_boneName + "/", StringComparison.Ordinal)) keys.Add(key);
			}
			foreach (string key in keys) _boneTextureSwaps.Remove(key);
		}

		public void SwapMaterial(Material p_original, Material p_new)
		{
			if (p_original == null) return;
			_materialSwaps[p_original] = p_new;
		}

		public void RestoreOriginalMaterials()
		{
			_materialSwaps.Clear();
		}

		public void SetMeshColor(Color p_color)
		{
			_meshColor = p_color;
		}
	}

	/// <summary>A clip's state: its data and the legacy animation state that keeps its time and speed.</summary>
	public class AnimationStateSM
	{
		public readonly string name;
		public readonly AnimationClipSM_Lite clip;
		public readonly AnimationState _realAnimationState;
		internal readonly int index;

		internal AnimationStateSM(AnimationClipSM_Lite p_clip, AnimationState p_realAnimationState, int p_index)
		{
			name = p_clip.animationName;
			clip = p_clip;
			_realAnimationState = p_realAnimationState;
			index = p_index;
		}

		public WrapMode wrapMode
		{
			get { return _realAnimationState.wrapMode; }
			set { _realAnimationState.wrapMode = value; }
		}

		/// <summary>maxFrame / fps where the clip gives them, otherwise the blank clip's length.</summary>
		internal float length
		{
			get { return clip.maxFrame > 0 && clip.fps > 0f ? clip.maxFrame / clip.fps : _realAnimationState.length; }
		}
	}
}
