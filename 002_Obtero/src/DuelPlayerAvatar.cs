/*
 * Runs the player's own pitcher avatar in a duel. Setup places it at its serialized position,
 * builds a normal-costume animation set from the player data, shows the name and starts idling.
 * The idle and wait actions use pitching clips, and the avatar moves at a fixed 500.
 */
using UnityEngine;
using System.Collections;

public class DuelPlayerAvatar : DuelAllyAvatar
{
	[SerializeField] private DuelAvatarPosition		_playerAvatarPosition;
	[SerializeField] private Animation				_animation;
	[SerializeField] private MotionObject			_explanation;

	protected override float movingSpeed
	{
		get{ return _playerMovingSpeed; }
	}

	protected const float _playerMovingSpeed = 500f;

	public void Setup(Obtero.Models.Data.PlayerLargeData player)
	{
		Setup(_playerAvatarPosition);

		var  animationData	= Obtero.Models.Data.PlayerAvatarAnimationData.Create(player, Obtero.Models.Data.PlayerAvatarAnimationData.CostumeType.Normal);

		_name.SetName(player.name);
		UpdatePlayerAvatarAnimationData(animationData);
		_name.Show();

		Idle();
	}

	protected override void ReleasePoolingObject()
	{
		Beltelio.Singleton<PoolingManager>.Instance.ReleasePoolingObject(_playerAvatarAnimation);
	}

	public void ExplanationShow()
	{
		_animation.Play();
	}

	public void ExplanationShowAnimation()
	{
		_explanation.gameObject.SetActive(true);
		_explanation.Setup();
		_explanation.Shake(20f, null, 0.1f);
	}

	public void ExplanationHide()
	{
		_explanation.Stop();
		_explanation.gameObject.SetActive(false);
	}

	protected override void IdleAnimation()
	{
		Play(PlayerAvatarAnimation.AnimationName.PitchingReadyWait);
	}

	protected override IEnumerator PlayWaitAction()
	{
		// Skips the action when no animation is loaded; otherwise it plays the pitcher routine,
		// waits until it stops, and returns to the ready pose.
		if(_playerAvatarAnimation == null)
		{
			yield break;
		}

		Play("PitcherRoutine");

		while(_playerAvatarAnimation.isPlaying)
		{
			yield return 0;
		}

		Play("PitchingReadyWait");
	}
}
