/*
 * Drives the master avatar's SmoothMoves bone animation. Awake clones the avatar prefab as a child
 * at unit scale and the origin, then points its RenderQueueAdjuster at _targetWidget. Play starts
 * the clip whose name matches the given AnimationName member.
 */
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;
using SmoothMoves;

public class MasterAvatarAnimation : BaseScript
{
	/// <summary>
	/// Member names double as clip names, so each must match a clip in the bone animation exactly.
	/// </summary>
	public enum AnimationName
	{
		Stand,
		SoulChange,
		SoulChangeFinish,
		ItemMerge,
		ItemMergeLeft,
		ItemMergeRight,
		ItemMergeCenter,
		ItemMergeLoop
	}

	[UnityEngine.SerializeField]
	private UIWidget _targetWidget;

	[UnityEngine.SerializeField]
	private BoneAnimation _avatarPrefab;

	private BoneAnimation _boneAnimation;

	private RenderQueueAdjuster _renderQueueAdjuster;

	public override void Awake()
	{
		base.Awake();
		// The avatar prefab carried a RenderQueueAdjuster.
		if (_avatarPrefab.GetComponent<RenderQueueAdjuster>() == null) _avatarPrefab.gameObject.AddComponent<RenderQueueAdjuster>();
		_boneAnimation = ObjectUtil.CloneGameObject(_avatarPrefab);
		_boneAnimation.transform.parent = base.transform;
		_boneAnimation.transform.localScale = UnityEngine.Vector3.one;
		_boneAnimation.transform.localPosition = UnityEngine.Vector3.zero;
		_renderQueueAdjuster = _boneAnimation.GetComponent<RenderQueueAdjuster>();
		_renderQueueAdjuster.targetWidget = _targetWidget;
	}

	public void Play(AnimationName animationName)
	{
		// The clip is looked up by the member's ToString text, so renaming a member breaks the
		// link to its clip.
		_boneAnimation.Play(animationName.ToString());
	}
}
