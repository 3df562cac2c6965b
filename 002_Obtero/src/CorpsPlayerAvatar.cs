/*
 * The player's own avatar on the corps stage. It stands at its serialized position, builds
 * normal-costume animation data from the player data, and idles facing that position's direction.
 * It moves at a fixed speed of 500 and never plays random wait actions.
 */
using Obtero.Models.Data;
using Beltelio;

/// <summary>
/// プレイヤーのアバター。
/// </summary>
public class CorpsPlayerAvatar : CorpsAllyAvatar
{
	/// <summary>プレイヤーの移動スピード</summary>
	protected const float _playerMovingSpeed = 500;

	[UnityEngine.SerializeField] private CorpsAvatarPosition _playerAvatarPosition;

	override protected float movingSpeed { get { return _playerMovingSpeed; } }

	/// <summary>
	/// アバター作成
	/// </summary>
	public void Setup(PlayerLargeData player)
	{
		Setup(_playerAvatarPosition);

		var animationData = PlayerAvatarAnimationData.Create<PlayerLargeData>(player, PlayerAvatarAnimationData.CostumeType.Normal);
		UpdatePlayerAvatarAnimationData(animationData);
		Idle(avatarPosition.direction);
	}

	protected override void ReleasePoolingObject()
	{
		// Only the animation object goes back to the pool; the avatar itself is not released here.
		Singleton<PoolingManager>.Instance.ReleasePoolingObject<PlayerAvatarAnimation>(_playerAvatarAnimation);
	}

	public override bool CanPlayRandomWaitAction()
	{ return false;	// プレイはやらない
	}
}
