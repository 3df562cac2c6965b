/*
 * Builds the player's avatar on this square from a pooled player avatar and returns it to the pool
 * on release.
 */
using UnityEngine;
using Beltelio;
using Obtero.Models.Data;

/// <summary> /// プレイヤー /// </summary>
public class PlayerSquare : AvatarSquare {

	//----METHOD--------------------------------------
	protected override void CreateAndSetupAvatar(object animationData) {
		// This is a direct cast, so data of any other type throws InvalidCastException.
		var _data		= (PlayerAvatarAnimationData)animationData;
		var avatar	= Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation> ();
		avatar.transform.parent		    = _avatarRoot;
		avatar.transform.localScale	    = new Vector3(0.7f, 0.7f, 1);
		avatar.transform.localPosition 	= Vector3.zero;
		avatar.renderQueueAdjuster.targetWidget 	= _solidWidgetGroups[0].widgets[0];   //Avatar ikaのwidgetの一番始め

		avatar.SetUp(_data);
		avatar.direction	= AvatarAnimationDirectionExt.IsLeft (previousDirection) ?	BaseAvatarAnimation.Direction.FrontLeft : BaseAvatarAnimation.Direction.FrontRight;

		avatar.Play(PlayerAvatarAnimation.AnimationName.Stand);

		_avatar = avatar;
	}

	protected override void ReleaseAvatar() {
		// The avatar goes back to the pool, is released and cleared; with no avatar the call does
		// nothing.
		if (_avatar == null) {
			return;
		}

		var avatar	= (PlayerAvatarAnimation)_avatar;
		Singleton<PoolingManager>.Instance.ReleasePoolingObject(avatar);
		_avatar.Release();
		_avatar	= null;
	}
}
