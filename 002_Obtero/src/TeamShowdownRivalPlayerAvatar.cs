/*
 * Rival avatar driven by a player's data. Setup places it in its slot and builds its animation
 * from that data. Enter and Leave wrap the base transitions to stand or release the animation, and
 * Ready runs the avatar to the slot's play position. It also staggers cheers and plays a pitcher
 * routine at random intervals, using a repeating one-second check against a deadline plus a flag
 * so that one routine plays at a time. Hide, Pause and Format stop that loop.
 */
using Holoville.HOTween;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using System;
using System.Collections;
using UnityEngine;

public class TeamShowdownRivalPlayerAvatar : TeamShowdownRivalAvatar
{
	protected override PlayerAvatarAnimation.AnimationName _idleAnimation
	{
		get
		{
			return PlayerAvatarAnimation.AnimationName.Stand;
		}
	}

	private CompleteDelegate _onReadyComplete;

	public override void SetUp(ShowdownOpponentData player, ShowdownNpcOpponentData npcIdPlayer, TeamShowdownAvatarPosition avatarPosition, TeamShowdownController battleController)
	{
		Setup(battleController, avatarPosition);

		// Clears any leftover offset, scale and rotation on the animation transform before the
		// avatar is used.
		ResetPosition();

		if (player != null)
		{
			// NPC data is ignored; without player data no animation data is built.
			UpdatePlayer(player, false);
		}
	}

	public override void SetData(ShowdownOpponentData player, ShowdownNpcOpponentData npc)
	{
		playerData = player;
	}

	private void UpdatePlayer(ShowdownOpponentData player, bool isShowLevelUp = true)
	{
		playerData = player;

		var playerAvatarAnimationData = PlayerAvatarAnimationData.Create(player);
		UpdatePlayerAvatarAnimationData(playerAvatarAnimationData);

		// Setup passes false, so the level-up display is suppressed on first setup.
		PlayLevelEffect(player.showdownPlayerStatus.level, isShowLevelUp);
	}

	public override void Enter(CompleteDelegate onComplete = null)
	{
		// Stand is played after the base entry finishes and before the caller's callback runs.
		base.Enter(() =>
		{
			// とりあえず棒立ち
			if (_playerAvatarAnimation != null)
			{
				_playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.Stand);
			}
		
			if (onComplete != null)
				onComplete();
		});
	}

	public override void Leave(CompleteDelegate onComplete = null)
	{
		base.Leave(() =>
		{
			if (_playerAvatarAnimation != null)
			{
				// Animation resources are released after the base leave finishes and before the
				// caller's callback runs.
				_playerAvatarAnimation.Release();
			}

			if (onComplete != null)
				onComplete();
		});
	}

	/// <summary>
	/// 登場後の攻撃位置へ移動
	/// </summary>
	public override void Ready(CompleteDelegate onComplete = null)
	{
		// The callback is kept in a field so the coroutine can call it; a new Ready call replaces
		// a pending one.
		_onReadyComplete = onComplete;

		// The string-based stop matches the string-based start, so a second Ready call restarts
		// the move instead of running two at once.
		StopCoroutine("CoReady");
		StartCoroutine("CoReady");
	}

	private IEnumerator CoReady()
	{
		if (SceneManager.Instance.isChanging || _playerAvatarAnimation == null)
		{
			// During a scene change or without an animation, nothing moves and the stored callback
			// is not called.
			yield break;
		}

		var playPosition = (avatarPosition as TeamShowdownRivalAvatarPosition).playPosition;
		// 移動
		if (playPosition.position != _cacheTransform.position ||
			playPosition.localScale != _cacheTransform.localScale)
		{
			_playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.Run);
			_playerAvatarAnimation.direction =  _cacheTransform.position.x > playPosition.position.x ? BaseAvatarAnimation.Direction.FrontRight : BaseAvatarAnimation.Direction.FrontLeft;

			Vector3 targetPosition = _cacheTransform.parent.InverseTransformPoint(playPosition.position);
			float distance = (_cacheTransform.localPosition - targetPosition).magnitude;
			// Duration follows distance; for example, 300 local units at a _movingSpeed of 600
			// takes 0.5 seconds.
			float time = distance / _movingSpeed;

			HOTween.To(_cacheTransform, time, new TweenParms().Prop("position", playPosition.position).Prop("localScale", playPosition.localScale));
			// Waits for the computed time rather than for the tween to report completion.
			yield return new WaitForSeconds(time);
		}
		Idle(true);

		if (_onReadyComplete != null)
		{
			_onReadyComplete();
			// The callback is cleared after the call so it runs only once.
			_onReadyComplete = null;
		}
	}

	public override void PlayCheer(bool isTeamwork)
	{
		if (_playerAvatarAnimation != null)
		{
			_playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.Stand);
		}

		// アピールを少しずらす
		var offset = UnityEngine.Random.Range(0.7f, avatarPosition.index);
		// The delay is random between 0.7 and the slot index, in seconds, so avatars in different
		// slots start their appeal at different moments.
		Invoke("DelayCheer", offset);
	}

	private void DelayCheer()
	{
		if (_playerAvatarAnimation != null)
		{
			_playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.TeamShowdownStand);
		}
	}

	public override void PlayRandomPitching(bool isTeamwork)
	{
		if (!_isPlayingPitching && _playerAvatarAnimation != null)
		{
			_playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.PitchingReadyWait);
		}
		// The first routine is due 2 to 4 seconds from now.
		_nextRandomPitching = Time.realtimeSinceStartup + UnityEngine.Random.Range(2f, 4f);

		// Cancelling first keeps repeated calls from stacking several one-second checks.
		CancelInvoke("CheckRandomPitching");
		InvokeRepeating("CheckRandomPitching", 1f, 1f);
	}

	public override void StopRandomPitching()
	{
		CancelInvoke("CheckRandomPitching");

		if (_coPitching != null)
		{
			StopCoroutine(_coPitching);
			_coPitching = null;
		}
		// Clearing the flag lets the next PlayRandomPitching start a routine right away.
		_isPlayingPitching = false;
	}

	private void CheckRandomPitching()
	{
		if (Time.realtimeSinceStartup < _nextRandomPitching)
		{
			return;
		}

		if (_isPlayingPitching)
		{
			return;
		}

		// Later routines are spaced 4 to 7 seconds apart, but they are checked only on the
		// one-second ticks, so a routine can start up to a second after its deadline.
		_nextRandomPitching = Time.realtimeSinceStartup + UnityEngine.Random.Range(4f, 7f);

		_coPitching = CoPlayPitching();
		StartCoroutine(_coPitching);
	}

	private IEnumerator CoPlayPitching()
	{
		// When the base reports that actions cannot continue, no routine plays and the flag stays
		// false.
		if (!CanContinuePlayAction())
		{
			yield break;
		}

		_isPlayingPitching = true;

		if (_playerAvatarAnimation != null)
		{
			_playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.PitcherRoutine);
		}
		
		// Waits frame by frame until the routine animation ends before returning to the wait pose.
		while (isAnimationPlaying)
		{
			yield return 0;
		}

		if (_playerAvatarAnimation != null)
		{
			_playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.PitchingReadyWait);
		}
		_isPlayingPitching = false;
	}

	// 非表示
	public override void Hide()
	{
		base.Hide();
		StopRandomPitching();
		ResetPosition();
		Idle(true);
	}

	// ポーズ
	public override void Pause()
	{
		// The pitching loop is stopped before the base pause so no new routine starts while
		// paused.
		StopRandomPitching();
		base.Pause();
	}

	// リリース
	public override void Release()
	{
		base.Release();
		playerData = null;
	}

	public override void Format()
	{
		base.Format();
		_onReadyComplete = null;
		// Also drops any pending Ready callback and stops the pitching loop.
		StopRandomPitching();
	}
}
