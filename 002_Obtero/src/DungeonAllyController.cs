/*
 * Places an ally avatar in a dungeon slot and swaps in ally-specific looping run and victory
 * animations.
 */
using UnityEngine;
using Beltelio;
using Obtero.Models.Data;

public class DungeonAllyController : DungeonAvatarControllerBase
{
	public void SetAvatar(DungeonAllyData playerData, DungeonAvatarPosition avatarPos)
	{
		var data = PlayerAvatarAnimationData.Create<DungeonAllyData>(playerData, PlayerAvatarAnimationData.CostumeType.Normal);
		UpdatePlayerAvatarData(data);

		// SetDirection uses the animation object that UpdatePlayerAvatarData creates, so it has to
		// come after that call.
		SetDirection(avatarPos.direction);

		transform.parent = avatarPos.transform;
		transform.localScale = avatarPos.avatarScale;
		transform.localPosition = Vector3.zero;

		// The slot's widget becomes the depth target, so avatarDepth and render ordering follow
		// it.
		_depthTarget = avatarPos.depthTarget;
		_avatarAnimation.renderQueueAdjuster.targetWidget = avatarPos.depthTarget;

		Stand ();
	}

	public override void Run()
	{
		base.Run();
		PlayAnimation (PlayerAvatarAnimation.AnimationName.DungeonRunFriend, true);
	}

	public override void Victory()
	{
		base.Victory();
		PlayAnimation (PlayerAvatarAnimation.AnimationName.DungeonJoyFriend, true);
	}
}
