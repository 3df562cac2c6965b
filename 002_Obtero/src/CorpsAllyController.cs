using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio.Scene;
using Obtero.Models.Data;
using Obtero.Models.State;
using UnityEngine;

/// <summary>
/// The team mates on the corps stage: one avatar per ally in the state, each at a position of its
/// own, that attack enemies, go after the boss with the player, jump, and return.
/// </summary>
public class CorpsAllyController : BaseScript
{
	[SerializeField]
	private CorpsPositionManager _positionManager;

	private Dictionary<long, CorpsAllyAvatar> _allyAvatars = new Dictionary<long, CorpsAllyAvatar>();

	/// <summary>The allies' avatars by user id.</summary>
	public Dictionary<long, CorpsAllyAvatar> allyAvatars
	{
		get { return _allyAvatars; }
	}

	/// <summary>
	/// Releases the avatars of an earlier setup, then places one avatar for each ally in the state.
	/// </summary>
	public void Setup()
	{
		CorpsState state = CorpsLogic.GetState();
		foreach (var allyAvatar in _allyAvatars.Values)
		{
			if (allyAvatar != null)
			{
				_positionManager.ReturnPosition(allyAvatar.avatarPosition);
				allyAvatar.Release();
			}
		}
		_allyAvatars.Clear();
		foreach (CorpsAllyData ally in state.corpsAllies)
		{
			CorpsAvatarPosition position = _positionManager.GetPosition();
			if (position == null)
			{
				// No place left: the remaining allies are not shown.
				break;
			}
			var avatar = PoolingManager.Instance.GetPoolingObject<CorpsAllyAvatar>();
			avatar.transform.parent = transform;
			avatar.transform.localScale = Vector3.one;
			avatar.transform.localPosition = Vector3.zero;
			avatar.Setup(ally, position);
			_allyAvatars[ally.userId] = avatar;
		}
	}

	public CorpsAllyAvatar FindAlly(long userId)
	{
		CorpsAllyAvatar avatar;
		return _allyAvatars.TryGetValue(userId, out avatar) ? avatar : null;
	}

	public void MoveToBoss(CorpsBossAvatar bossAvatar, float time, bool useAnimation)
	{
		foreach (var avatar in _allyAvatars.Values)
		{
			avatar.MoveToBoss(bossAvatar, time, useAnimation);
		}
	}

	public void TurnToEnemy(CorpsBossAvatar bossAvatar)
	{
		foreach (var avatar in _allyAvatars.Values)
		{
			avatar.Idle();
			avatar.TrunToPositon(bossAvatar.transform.position);
		}
	}

	/// <summary>
	/// The enemy leaves its place (the boss comes there); the allies fighting it go with it, back
	/// to their own places. Reports when the enemy and they have gone.
	/// </summary>
	public void MoveWithEnemy(CorpsEnemyAvatar enemyAvatar, Action onComplete)
	{
		int movingCount = 1;
		Action done = () =>
		{
			if (--movingCount == 0 && onComplete != null)
			{
				onComplete();
			}
		};
		foreach (var avatar in _allyAvatars.Values)
		{
			if (avatar.attackingEnemy == enemyAvatar)
			{
				++movingCount;
				avatar.ReturnStartPoint(() => done());
			}
		}
		enemyAvatar.Leave(() => done());
	}

	/// <summary>The allies standing at the enemy place given go back to their own places.</summary>
	public void BackToStartPoint(CorpsAvatarPosition enemyPosition)
	{
		if (enemyPosition == null)
		{
			return;
		}
		foreach (var avatar in _allyAvatars.Values)
		{
			if (avatar.enemyPositionIndex == enemyPosition.index)
			{
				avatar.ReturnStartPoint();
			}
		}
	}

	/// <summary>Every ally goes back to its own place; ends when all are there.</summary>
	public IEnumerator CoReturnStartPoint()
	{
		int movingCount = 0;
		foreach (var avatar in _allyAvatars.Values)
		{
			++movingCount;
			avatar.ReturnStartPoint(() => --movingCount);
		}
		while (movingCount > 0)
		{
			yield return null;
		}
	}

	public void ShowMVP(long userId)
	{
		var avatar = FindAlly(userId);
		if (avatar != null)
		{
			avatar.ShowMVP();
		}
	}

	public void AllJump()
	{
		foreach (var avatar in _allyAvatars.Values)
		{
			avatar.Jump();
		}
	}

	public void Pause()
	{
		foreach (var avatar in _allyAvatars.Values)
		{
			if (avatar != null)
			{
				avatar.Pause();
			}
		}
	}

	/// <summary>Every ally stands idle again; what Pause cut off does not go on.</summary>
	public void Resume()
	{
		foreach (var avatar in _allyAvatars.Values)
		{
			if (avatar != null)
			{
				avatar.Idle();
			}
		}
	}
}
