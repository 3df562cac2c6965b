using System.Collections.Generic;
using Beltelio;
using Beltelio.Util;
using SmoothMoves;
using UnityEngine;

public class GrammaAvatarAnimation : Beltelio.Scene.BaseScript
{
	// GrammarPrefabのアニメーション列挙値
	public enum AnimationName
	{
		GrammaStandFront,
		GrammaRunFront,
		GrammaRunBack,
		GrammaStandCenterFront,
		GrammaSurpriseFront,
		GrammaGiveFront,
		GrammaHappyFront,
		GrammaExchangeFront,
    }

	[SerializeField] 
	private UIWidget _targetWidget;
	[SerializeField] 
	private BoneAnimation _avatarPrefab;

	private RenderQueueAdjuster _renderQueueAdjuster;
	private BoneAnimation _boneAnimation;

	private Dictionary<int, GameObject> _attachedObjects = new Dictionary<int, GameObject>();
	private Dictionary<int, string> _attachedBoneNames = new Dictionary<int, string>(); 

	public int depth
	{
		get{ return _targetWidget.depth; }
		set{ _targetWidget.depth = value; }
	}

	public override void Awake()
	{
		base.Awake();

		_boneAnimation = ObjectUtil.CloneGameObject(_avatarPrefab);
		_boneAnimation.transform.parent = transform;
		_boneAnimation.transform.localScale = Vector3.one;
		_boneAnimation.transform.localPosition = Vector3.zero;

		_renderQueueAdjuster = _boneAnimation.gameObject.AddComponent<RenderQueueAdjuster>();
		_renderQueueAdjuster.targetWidget = _targetWidget;
	}

	public override void Init()
	{
		base.Init();
	}

    public void Play(AnimationName animationName)
    {
		_boneAnimation.Play(animationName.ToString());
    }

    public bool isPlaying
    {
		get{ return _boneAnimation.isPlaying; }
    }

	public void AttachObjectToBone(string boneName, GameObject attachObject, bool reset = true)
	{
		var instanceId = attachObject.GetInstanceID();

		_attachedBoneNames[instanceId] = boneName;
		_attachedObjects[instanceId] = attachObject;

		AttachObjectToBoneInternal(boneName, attachObject, reset);
	}

	private void AttachObjectToBoneInternal(string boneName, GameObject attachObject, bool reset = true)
	{
		if( _boneAnimation != null )
		{
			var bone = _boneAnimation.GetBoneTransform(boneName);
			attachObject.transform.parent = bone;

			if( reset )
			{
				attachObject.transform.localPosition = Vector3.zero;
				attachObject.transform.localScale = Vector3.one;
				attachObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
			}
		}
	}

	public void DetachObjectToBone(GameObject detachObject)
	{
		var instanceId = detachObject.GetInstanceID();
		_attachedObjects.Remove(instanceId);
		_attachedBoneNames.Remove(instanceId);

		detachObject.transform.parent = null;
	}
}
