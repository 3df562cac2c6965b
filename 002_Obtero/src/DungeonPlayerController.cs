/*
 * Builds and animates the player's dungeon avatar on DungeonAvatarControllerBase, creating it from
 * player data with the normal costume, facing front right, and returning it to the pool on Format.
 */
using UnityEngine;


using Obtero.Models.Data;

public class DungeonPlayerController : DungeonAvatarControllerBase
{
	int _expriencePoint = 0;
	int _attackFactor;
	
	public void Setup(PlayerLargeData playerdata)
	{
		// The avatar is built in the callback once InitPlayerAvatar finishes, parented to this
		// transform.
		InitPlayerAvatar(()=>
		{
			SetAvatar(transform, playerdata);
			Stand();
		});
	}
	
	public void SetAvatar(Transform parent, PlayerLargeData playerData)
	{	
		var data = PlayerAvatarAnimationData.Create(playerData, PlayerAvatarAnimationData.CostumeType.Normal);
		
		UpdatePlayerAvatarData(data);
		
        SetDirection(BaseAvatarAnimation.Direction.FrontRight);
		
		_avatarAnimation.renderQueueAdjuster.targetWidget = _depthTarget;
	}
	
	public override void Run()
	{
		base.Run();
		
		PlayAnimation(PlayerAvatarAnimation.AnimationName.DungeonRun, true);
	}

	public override void Victory()
	{
		base.Victory();
		
		PlayAnimation(PlayerAvatarAnimation.AnimationName.DungeonJoy, true);
	}
	
	public override void Format()
	{
		if (_avatarAnimation != null)
		{
			// The pooled avatar animation goes back to PoolingManager before the base reset.
			Beltelio.Singleton<PoolingManager>.Instance.ReleasePoolingObject(_avatarAnimation);
		}
		
		base.Format();
	}
}
