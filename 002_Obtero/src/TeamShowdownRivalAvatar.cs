/*
 * Abstract base for team showdown rival avatars. It holds the opponent's player or NPC data,
 * provides a looping shake through a MotionObject, and resets the animation transform. It declares
 * the setup, data, ready, cheer and random pitching steps that subclasses implement. Subclasses
 * share the pitching fields declared here as state for their pitching loop.
 */
using Obtero.Models.Data;
using System.Collections;
using UnityEngine;

public abstract class TeamShowdownRivalAvatar : TeamShowdownAvatar
{
	[SerializeField]
	protected Transform _animationTransform;

	protected bool _isPlayingPitching;
	protected float _nextRandomPitching;

	protected IEnumerator _coPitching;

	// プレイヤーのデータ
	private ShowdownOpponentData _playerData;
	public ShowdownOpponentData playerData
	{
		get { return _playerData; }
		set { _playerData = value; }
	}

	// NPCのデータ
	private ShowdownNpcOpponentData _npcPlayerData;
	public ShowdownNpcOpponentData npcPlayerData
	{
		get { return _npcPlayerData; }
		set { _npcPlayerData = value; }
	}

	private MotionObject _shakeMotion;
	private MotionObject shakeMotion
	{
		get
		{
			if (_shakeMotion == null)
			{
				// Looks on the avatar container first; if no MotionObject is there, one is added
				// to this object instead, and the result is cached.
				_shakeMotion = _avatarContainer.gameObject.GetComponent<MotionObject>();
				if (_shakeMotion == null)
				{
					_shakeMotion = gameObject.AddComponent<MotionObject>();
				}
			}
			return _shakeMotion;
		}
	}

	public void ShakeStart()
	{
		// Setup is called on the motion before each shake loop starts.
		shakeMotion.Setup();
		shakeMotion.ShakeLoop(20f, 0.01f);
	}

	public void ShakeStop()
	{
		// 停止
		shakeMotion.ShakeStop();
	}

	public abstract void SetData(ShowdownOpponentData player, ShowdownNpcOpponentData npc);

	public abstract void Ready(CompleteDelegate onComplete = null);

	public abstract void SetUp(ShowdownOpponentData player, ShowdownNpcOpponentData npcIdPlayer, TeamShowdownAvatarPosition avatarPosition, TeamShowdownController battleController);

	protected void ResetPosition()
	{
		_animationTransform.localPosition = Vector3.zero;
		_animationTransform.localScale = Vector3.one;
		// This sets the world rotation, not the local one, to identity.
		_animationTransform.rotation = Quaternion.Euler(Vector3.zero);
	}

	public abstract void PlayCheer(bool isTeamwork);

	public abstract void PlayRandomPitching(bool isTeamwork);

	public abstract void StopRandomPitching();
}
