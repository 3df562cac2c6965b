/*
 * Parents four avatars into four serialized containers, sets each one's facing, and starts them
 * all in the running pose. The motion comes from an Animation component that each container must
 * carry, which Play starts. A scene-change callback registered in Setup stops coroutines, and
 * Format also releases whichever avatars were assigned.
 */
using UnityEngine;
using System.Collections;


using DG.Tweening;

using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using Beltelio;
using Beltelio.Scene;


public class RunningPairAnimation : BaseScript {

	[SerializeField]
	private GameObject _avatarContainer1;
	[SerializeField]
	private GameObject _avatarContainer2;
	[SerializeField]
	private GameObject _avatarContainer3;
	[SerializeField]
	private GameObject _avatarContainer4;
	
	[SerializeField]
	private BaseAvatarAnimation.Direction _avatar1Direction;
	[SerializeField]
	private BaseAvatarAnimation.Direction _avatar2Direction;
	[SerializeField]
	private BaseAvatarAnimation.Direction _avatar3Direction;
	[SerializeField]
	private BaseAvatarAnimation.Direction _avatar4Direction;
	private PlayerAvatarAnimation _avatar1;
	private PlayerAvatarAnimation _avatar2;
	private PlayerAvatarAnimation _avatar3;
	private PlayerAvatarAnimation _avatar4;

	/// <summary>
	/// Unregisters the callback and stops coroutines before releasing. Each avatar is checked for
	/// null on its own, so a Format before Setup does no harm.
	/// </summary>
	public override void Format()
	{
		
		Singleton<SceneManager>.Instance.RemoveOnStartChangeScene(onStartChangeScene);
		StopAllCoroutines();

		if(_avatar1 != null) _avatar1.Release();
		if(_avatar2 != null) _avatar2.Release();
		if(_avatar3 != null) _avatar3.Release();
		if(_avatar4 != null) _avatar4.Release();
		
		base.Format();
	}

	private void onStartChangeScene()
	{
		Singleton<SceneManager>.Instance.RemoveOnStartChangeScene(onStartChangeScene);
		StopAllCoroutines();
	}

	/// <summary>
	/// All four avatars get zero local position and unit scale, so each follows its container's
	/// clip exactly. Every container and avatar argument must be non-null.
	/// </summary>
	public void Setup(
		PlayerAvatarAnimation avatar1,
		PlayerAvatarAnimation avatar2,
		PlayerAvatarAnimation avatar3,
		PlayerAvatarAnimation avatar4)
	{
		Singleton<SceneManager>.Instance.AddOnStartChangeScene(onStartChangeScene);
		_avatar1 = avatar1;
		_avatar2 = avatar2;
		_avatar3 = avatar3;
		_avatar4 = avatar4;
		_avatar1.transform.parent = _avatarContainer1.transform;
		_avatar1.transform.localPosition = Vector3.zero;
		_avatar1.transform.localScale = Vector3.one;
		_avatar1.direction = _avatar1Direction;
		_avatar1.Play(PlayerAvatarAnimation.AnimationName.GroundRun);
		
		_avatar2.transform.parent = _avatarContainer2.transform;
		_avatar2.transform.localPosition = Vector3.zero;
		_avatar2.transform.localScale = Vector3.one;
		_avatar2.direction = _avatar2Direction;
		_avatar2.Play(PlayerAvatarAnimation.AnimationName.GroundRun);
		
		_avatar3.transform.parent = _avatarContainer3.transform;
		_avatar3.transform.localPosition = Vector3.zero;
		_avatar3.transform.localScale = Vector3.one;
		_avatar3.direction = _avatar3Direction;
		_avatar3.Play(PlayerAvatarAnimation.AnimationName.GroundRun);
		
		_avatar4.transform.parent = _avatarContainer4.transform;
		_avatar4.transform.localPosition = Vector3.zero;
		_avatar4.transform.localScale = Vector3.one;
		_avatar4.direction = _avatar4Direction;
		_avatar4.Play(PlayerAvatarAnimation.AnimationName.GroundRun);
	}

	public void Play()
	{
		StartCoroutine(CoAvatarAnimation());
	}
	
	/// <summary>
	/// Waits one frame, then plays the default clip on each container's Animation; GetComponent
	/// returns null if a container has none.
	/// </summary>
	private IEnumerator CoAvatarAnimation()
	{
		yield return null;
		_avatarContainer1.GetComponent<Animation>().Play();
		_avatarContainer2.GetComponent<Animation>().Play();
		_avatarContainer3.GetComponent<Animation>().Play();
		_avatarContainer4.GetComponent<Animation>().Play();
		CoAvatarAnimation();
	}
}
