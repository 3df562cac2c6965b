/*
 * Places an NPC avatar on the square from pooled NPC or Cutie avatar objects, chosen by the type
 * of the animation data, and returns it to the matching pool on release. Data of any other type
 * creates no avatar and leaves _avatar as it was.
 */
using UnityEngine;
using Beltelio;
using Obtero.Models.Data;

public class NpcSquare : AvatarSquare {
	//----METHOD--------------------------------------
	protected override void CreateAndSetupAvatar(object animationData) {
		// Both branches set up the same way: parent under _avatarRoot at 0.7 scale, draw order
		// tied to the first widget of group 0, facing front-left when the previous direction was
		// left and front-right otherwise, then standing.
		if (animationData is NpcAvatarAnimationData) {
			var _data		= (NpcAvatarAnimationData)animationData;
			var avatar	= Singleton<PoolingManager>.Instance.GetPoolingObject<NpcAvatarAnimation>();
			avatar.transform.parent		= _avatarRoot;
			avatar.transform.localScale	= new Vector3(0.7f, 0.7f, 1);
			avatar.transform.localPosition	= Vector3.zero;
			avatar.renderQueueAdjuster.targetWidget 	= _solidWidgetGroups[0].widgets[0];   //Avatar ikaのwidgetの一番始め

			avatar.SetUp(_data);
			avatar.direction	= AvatarAnimationDirectionExt.IsLeft(previousDirection) ?	BaseAvatarAnimation.Direction.FrontLeft : BaseAvatarAnimation.Direction.FrontRight;

			avatar.Play(NpcAvatarAnimation.AnimationName.Stand);

			_avatar = avatar;
		}
        else if (animationData is CutieAvatarAnimationData)
        {
            var _data       = (CutieAvatarAnimationData)animationData;
            var avatar      = Singleton<PoolingManager>.Instance.GetPoolingObject<CutieAvatarAnimation>();
            avatar.transform.parent     = _avatarRoot;
            avatar.transform.localScale = new Vector3(0.7f, 0.7f, 1);
            avatar.transform.localPosition  = Vector3.zero;
            avatar.renderQueueAdjuster.targetWidget     = _solidWidgetGroups[0].widgets[0];   //Avatar ikaのwidgetの一番始め

            avatar.SetUp(_data);
            avatar.direction    = AvatarAnimationDirectionExt.IsLeft(previousDirection) ?   BaseAvatarAnimation.Direction.FrontLeft : BaseAvatarAnimation.Direction.FrontRight;

            avatar.Play(CutieAvatarAnimation.AnimationName.Stand);

            _avatar = avatar;
        }
	}

	protected override void ReleaseAvatar() {
		// With no avatar the call returns at once, so repeat calls do nothing.
		if (_avatar == null) {
			return;
		}

		// Casts to the concrete avatar type so the matching pool receives it.
		if (_avatar is CutieAvatarAnimation) {
			Singleton<PoolingManager>.Instance.ReleasePoolingObject((CutieAvatarAnimation)_avatar);
		} else {
			var avatar	= (NpcAvatarAnimation)_avatar;
			Singleton<PoolingManager>.Instance.ReleasePoolingObject(avatar);
		}
		_avatar.Release();
		// Cleared after Release, so a later call takes the early return.
		_avatar	= null;
	}
}
