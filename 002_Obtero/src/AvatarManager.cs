/*
 * Prepares pools for avatar animations: PoolingManager pools of avatar prefabs, plus its own free
 * lists of BoneAnimation clones for each bone animation the prefabs use. Init pools the NPC, cutie
 * and mob bone animations at once. It defers the player prefab, which a coroutine finds in an
 * additively loaded scene, equips with a generated high-jump bone animation and pools before
 * setting loadFinished. Each prefab's full clip and trigger-frame arrays are kept by name and
 * stripped from clones. GetBoneAnimation lends a clone with one clip, and ReleaseBoneAnimation
 * puts it back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Util;
using UnityEngine.SceneManagement;
using Obtero.Models.Data;
using static Obtero.Const;
using SmoothMoves;

public class AvatarManager : Singleton<AvatarManager> 
{
	/// <summary>
	/// Becomes true only after the player prefab is pooled; mainPlayerAvatar relies on that pool.
	/// </summary>
	public bool loadFinished { get; private set; }

	/// <summary>
	/// Not serialized; filled from the loaded scene.
	/// </summary>
	PlayerAvatarAnimation _playerPrefab;
	[SerializeField]
	NpcAvatarAnimation _npcPrefab;
	[SerializeField]
	MobAvatarAnimation _mobPrefab;

	[SerializeField]
	CutieAvatarAnimation _cutiePrefab;

	/// <summary>
	/// Starting pool sizes. The mob prefab gets bone animations only, no PoolingManager pool here.
	/// </summary>
	const int _playerCacheCount = 50;
	const int _npcCacheCount = 16;
	const int _cutieCacheCount = 12;

	/// <summary>
	/// Free lists keyed by bone animation object name.
	/// </summary>
	Dictionary<string, List<BoneAnimation>> poolingBoneAnimations = new Dictionary<string, List<BoneAnimation>>();
	/// <summary>
	/// Maps avatar type name plus clip name to the bone animation name holding that clip.
	/// </summary>
	Dictionary<string, string> boneAnimationNames = new Dictionary<string, string>();
	/// <summary>
	/// The prefabs' full clip and trigger-frame arrays, keyed by bone animation name.
	/// </summary>
	Dictionary<string, AnimationClipSM_Lite[]> mAnimationClips = new Dictionary<string, AnimationClipSM_Lite[]>();
	Dictionary<string, TriggerFrame[]> mTriggerFrames = new Dictionary<string, TriggerFrame[]>();

	public override void Init()
	{
		base.Init();
		PoolBoneAnimation(_npcPrefab);
		if (!PoolingManager.Instance.IsPooling<NpcAvatarAnimation>())
		{
			PoolingManager.Instance.AddPoolingObject(_npcPrefab, _npcCacheCount, PoolingManager.ShortageBehaviour.Add, true);
		}

		PoolBoneAnimation(_cutiePrefab);
		if (!PoolingManager.Instance.IsPooling<CutieAvatarAnimation>())
		{
			PoolingManager.Instance.AddPoolingObject(_cutiePrefab, _cutieCacheCount, PoolingManager.ShortageBehaviour.Add, true);
		}

		PoolBoneAnimation(_mobPrefab);


		// Invoke with zero delay moves the scene load out of Init.
		Invoke("BeginLoadAvatar", 0);
	}

	void BeginLoadAvatar()
	{
		StartCoroutine(CoLoadPlayerAvatar());
	}

	/// <summary>
	/// The first root object carrying PlayerAvatarAnimation becomes the prefab. DontDestroyOnLoad
	/// keeps it alive when the scene is unloaded, and the unload is not awaited.
	/// </summary>
	IEnumerator CoLoadPlayerAvatar()
	{
		yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("AvatarLoadScene", LoadSceneMode.Additive);
		var scene = UnityEngine.SceneManagement.SceneManager.GetSceneByName("AvatarLoadScene");
		foreach (var rootGo in scene.GetRootGameObjects())
		{
			var avatarAnimation = rootGo.GetComponent<PlayerAvatarAnimation>();
			if (avatarAnimation != null)
			{
				_playerPrefab = avatarAnimation;
				GameObject.DontDestroyOnLoad(rootGo);
				break;
			}
		}
		UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync("AvatarLoadScene");

		// as the prefab held it: the high jump's bone animation (front and back, a second each, ending on their Complete event), for the board's avatar and its pair
		var highJump = new GameObject("PlayerAvatarHighJump").AddComponent<BoneAnimation>();
		highJump.transform.parent = transform;
		highJump.mAnimationClips = new[] { new AnimationClipSM_Lite { animationName = "HighJumpFront", maxFrame = 30 }, new AnimationClipSM_Lite { animationName = "HighJumpBack", maxFrame = 30 } };
		highJump.triggerFrames = new[] { new TriggerFrame(0, 30), new TriggerFrame(1, 30) };
		foreach (var frame in highJump.triggerFrames) frame.triggerFrameBones.Add(new TriggerFrameBone { userTriggerCallback = true, userTriggerTag = "Complete" });
		// Awake is sent by message once clips and trigger frames are assigned, the same step
		// GetBoneAnimation repeats on each lend.
		highJump.SendMessage("Awake");
		// Replaces the prefab's bone animation settings with this single entry, so the player pool
		// gets two high-jump clones.
		_playerPrefab.boneAnimationSettings = new[] { new BaseAvatarAnimation.BoneAnimationSetting { boneAnimationPrefab = highJump, requiredCount = 2 } };

		PoolBoneAnimation(_playerPrefab);
		if (!PoolingManager.Instance.IsPooling<PlayerAvatarAnimation>())
		{
			PoolingManager.Instance.AddPoolingObject(_playerPrefab, _playerCacheCount, PoolingManager.ShortageBehaviour.Add, true);
		}
		loadFinished = true;
	}

	/// <summary>
	/// For each setting, requiredCount clones are parked inactive under this object. Dictionary.Add
	/// throws if two settings share a bone animation name. Each clip in the prefab's Animation
	/// component then maps to that name; a later mapping for the same key wins.
	/// </summary>
	void PoolBoneAnimation(BaseAvatarAnimation avatarAnimation)
	{
		for (int i = 0; i < avatarAnimation.boneAnimationSettings.Length; i++)
		{
			var setting = avatarAnimation.boneAnimationSettings[i];
			var boneAnimations = InstantiateBoneAnimationMany(setting.boneAnimationPrefab, setting.requiredCount, avatarAnimation.textureSwappableBoneNames);
			for (int j = 0; j < boneAnimations.Count; j++)
			{
				boneAnimations[j].transform.parent = transform;
				boneAnimations[j].gameObject.SetActive(false);
			}

			string boneAnimationName = setting.boneAnimationPrefab.gameObject.name;
			poolingBoneAnimations.Add(boneAnimationName, boneAnimations);

			string boneAnimationNamesKey = null;
			foreach (AnimationState clip in setting.boneAnimationPrefab.mAnimation)
			{
				// Plain concatenation: PlayerAvatarAnimation and clip Swing give
				// PlayerAvatarAnimationSwing.
				boneAnimationNamesKey = GetBoneAnimationNamesKey(avatarAnimation, clip.name);
				boneAnimationNames[boneAnimationNamesKey] = boneAnimationName;
			}
		}
	}

	public string GetBoneAnimationName(BaseAvatarAnimation avatarAnimation, string animationClipName)
	{
		var boneAnimationNamesKey = GetBoneAnimationNamesKey(avatarAnimation, animationClipName);
		string boneAnimationName = null;
		if (!boneAnimationNames.TryGetValue(boneAnimationNamesKey, out boneAnimationName))
		{
			Debug.LogWarning("not found boneAnimationName for " + boneAnimationNamesKey);
			return null;
		}
		return boneAnimationName;
	}

	string GetBoneAnimationNamesKey(BaseAvatarAnimation avatarAnimation, string animationClipName)
	{
		return avatarAnimation.GetType().Name + animationClipName;
	}

	/// <summary>
	/// Takes the front clone of the free list and never grows it: an unknown name or an empty list
	/// gives null. The clone is activated with a one-clip array and must go back through
	/// ReleaseBoneAnimation.
	/// </summary>
	public BoneAnimation GetBoneAnimation(BaseAvatarAnimation avatarAnimation, string animationClipName)
	{
		var boneAnimationName = GetBoneAnimationName(avatarAnimation, animationClipName);
		if (string.IsNullOrEmpty(boneAnimationName)) return null;
		List<BoneAnimation> list = null;
		if (!poolingBoneAnimations.TryGetValue(boneAnimationName, out list))
		{
			Debug.LogWarning("not found poolingBoneAnimation for " + boneAnimationName);
			return null;
		}
		if (list.Count == 0)
		{
			Debug.LogError("poolingBoneAnimation shortage : " + boneAnimationName);
			return null;
		}
		var ret = list[0];
		list.RemoveAt(0);
		ret.gameObject.SetActive(true);

		ret.mAnimationClips = new AnimationClipSM_Lite[]{ GetAnimationClip(ret.name, animationClipName) };

		// The clip's index in the full array selects its trigger frames, which BuildTriggerFrames
		// renumbers to clip 0 to match the one-clip array.
		ret.triggerFrames = BuildTriggerFrames(avatarAnimation, ret, GetAnimationClipIndex(ret.name, animationClipName));

		ret.SendMessage("Awake");


		return ret;
	}

	AnimationClipSM_Lite GetAnimationClip(string boneAnimationName, string animationClipName)
	{
		var clips = mAnimationClips[boneAnimationName];
		for (int i = 0; i < clips.Length; i++)
		{
			if (clips[i].animationName == animationClipName) return clips[i];
		}
		return null;
	}

	int GetAnimationClipIndex(string boneAnimationName, string animationClipName)
	{
		var clips = mAnimationClips[boneAnimationName];
		for (int i = 0; i < clips.Length; i++)
		{
			if (clips[i].animationName == animationClipName) return i;
		}
		return -1;
	}

	/// <summary>
	/// Bones count as swappable by their position in mBoneSource. With bones Body, Head and Arm and
	/// swappable names holding Head, the set is {1}.
	/// </summary>
	TriggerFrame[] BuildTriggerFrames(BaseAvatarAnimation avatarAnimation, BoneAnimation boneAnimation, int index)
	{
		HashSet<int> swappableBoneIndexSet = new HashSet<int>();
		for (int i = 0; i < boneAnimation.mBoneSource.Length; i++)
		{
			if (avatarAnimation.textureSwappableBoneNames.Contains(boneAnimation.mBoneSource[i].boneName))
			{
				swappableBoneIndexSet.Add(i);
			}
		}

		var allTriggerFrames = mTriggerFrames[boneAnimation.name];
		List<TriggerFrame> frame = new List<TriggerFrame>();
		for (int i = 0; i < allTriggerFrames.Length; i++)
		{
			// Frames of the chosen clip move to index 0. Frames of other clips are left out.
			if (allTriggerFrames[i].clipIndex != index) continue;
			frame.Add(CloneTriggerFrame(allTriggerFrames[i], 0, swappableBoneIndexSet));
		}

		return frame.ToArray();
	}

	/// <summary>
	/// The frame number is kept and the clip index replaced. Bones in the swappable set get a new
	/// TriggerFrameBone built from the source; the others share the source's instance.
	/// </summary>
	static TriggerFrame CloneTriggerFrame(TriggerFrame source, int clipIndex, HashSet<int> swappableBoneIndexSet)
	{
		TriggerFrame cloned = new TriggerFrame(clipIndex, source.frame);
		cloned.triggerFrameBones = new List<TriggerFrameBone>();
		for (int j = 0; j < source.triggerFrameBones.Count; j++)
		{
			TriggerFrameBone clonedFrameBones;
			if (swappableBoneIndexSet.Contains(source.triggerFrameBones[j].boneNodeIndex))
			{
				clonedFrameBones = new TriggerFrameBone(source.triggerFrameBones[j]);
			}
			else
			{
				clonedFrameBones = source.triggerFrameBones[j];
			}
			cloned.triggerFrameBones.Add(clonedFrameBones);
		}
		return cloned;
	}

	/// <summary>
	/// Looks up its list by game object name, which is why clones keep the prefab's name. It
	/// appends to the end while GetBoneAnimation takes from the front, so clones cycle in order.
	/// </summary>
	public void ReleaseBoneAnimation(BoneAnimation boneAnimation)
	{
		List<BoneAnimation> list = null;
		if (!poolingBoneAnimations.TryGetValue(boneAnimation.gameObject.name, out list))
		{
			Debug.LogError("not found list of boneAnimation for " + boneAnimation.gameObject.name);
			return;
		}
		boneAnimation.mAnimationClips = null;
		boneAnimation.triggerFrames = null;
		boneAnimation.transform.parent = transform;
		boneAnimation.gameObject.SetActive(false);
		list.Add(boneAnimation);
	}

	/// <summary>
	/// Clip and trigger-frame arrays are emptied on the prefab before cloning and restored after,
	/// so clones start without them. The originals are stored under the prefab name, and the first
	/// registration wins.
	/// </summary>
	List<BoneAnimation> InstantiateBoneAnimationMany(BoneAnimation boneAnimationPrefab, int count, List<string> textureSwappableBoneNames)
	{
		var copyTriggerFrames = boneAnimationPrefab.triggerFrames;
		boneAnimationPrefab.triggerFrames = new TriggerFrame[0];
		var copyMAnimationClips = boneAnimationPrefab.mAnimationClips;
		boneAnimationPrefab.mAnimationClips = new AnimationClipSM_Lite[0];


		List<BoneAnimation> result = new List<BoneAnimation>();
		for (int i = 0; i < count; i++)
		{
			var clone = ObjectUtil.CloneGameObject(boneAnimationPrefab);
			clone.gameObject.name = boneAnimationPrefab.gameObject.name;
			result.Add(clone);
		}

		if (!mAnimationClips.ContainsKey(boneAnimationPrefab.name))
			mAnimationClips.Add(boneAnimationPrefab.name, copyMAnimationClips);	// animationclipはnameで参照するからkeyはnameでいい
		if (!mTriggerFrames.ContainsKey(boneAnimationPrefab.name))
			mTriggerFrames.Add(boneAnimationPrefab.name, copyTriggerFrames);	

		boneAnimationPrefab.triggerFrames = copyTriggerFrames;
		boneAnimationPrefab.mAnimationClips = copyMAnimationClips;

		return result;
	}

	/// <summary>
	/// With no swappable names, the stored trigger-frame array is shared as is. Otherwise each
	/// frame is cloned with its own clip index before the clips are assigned and Awake is sent.
	/// </summary>
	void InitBoneAnimationWithFields(BoneAnimation boneAnimation, List<string> textureSwappableBoneNames, TriggerFrame[] copyTriggerFrames, AnimationClipSM_Lite[] animationClips)
	{
		if (textureSwappableBoneNames.Count == 0)
		{
			boneAnimation.triggerFrames = copyTriggerFrames;
		}
		else
		{
			HashSet<int> swappableBoneIndexSet = new HashSet<int>();
			for (int i = 0; i < boneAnimation.mBoneSource.Length; i++)
			{
				if (textureSwappableBoneNames.Contains(boneAnimation.mBoneSource[i].boneName))
				{
					swappableBoneIndexSet.Add(i);
				}
			}

			TriggerFrame[] cloneTriggerFrames = new TriggerFrame[copyTriggerFrames.Length];
			for (int i = 0; i < copyTriggerFrames.Length; i++)
			{
				cloneTriggerFrames[i] = CloneTriggerFrame(copyTriggerFrames[i], copyTriggerFrames[i].clipIndex, swappableBoneIndexSet);
			}

			boneAnimation.triggerFrames = cloneTriggerFrames;
		}
		boneAnimation.mAnimationClips = animationClips;

		boneAnimation.SendMessage("Awake");
	}

	/// <summary>
	/// Each read takes another instance from the player pool and sets it up with the user's avatar
	/// data, so two reads give two objects.
	/// </summary>
	public PlayerAvatarAnimation mainPlayerAvatar
	{
		get
		{
			var avatarAnimation = PoolingManager.Instance.GetPoolingObject<PlayerAvatarAnimation>();
			avatarAnimation.SetUp(MyUserData.Instance.GetMyAvatarAnimationData());
			return avatarAnimation;
		}
	}
}
