/*
 * Drives an ally avatar in a duel. It takes a pooled PlayerAvatarAnimation, tracks a Status
 * through entering, leaving and playing an action, and flies a point badge up to the team total.
 * Setup must run first, because it stores the DuelAvatarPosition and DuelController that Enter,
 * Leave and CoPlayAction read later. Enter and Leave walk the avatar through the base class's
 * GoAndPlayAnimation and MoveToTarget and update status in the tween callbacks. PlayAction
 * replaces any running action and restarts the CoPlayAction coroutine, which marks the action
 * Played and refreshes the team batting or pitching total.
 */
using System;
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

using Beltelio;
using Obtero.Models;
using Obtero.Models.Data;


public class DuelAllyAvatar : DuelAvatar
{
	/// <summary>
	/// Enter and Leave read this state to decide whether a move may start and whether a running
	/// tween must be killed first. Release resets it to Disabled.
	/// </summary>
	public enum Status
	{
		Disabled,
		Idle,
		Attacking,
		Playing,
		Entering,
		Leaving,

	}

	/// <summary>
	/// Replaces the base speed of 400. MoveToTarget divides the distance by this value, so a
	/// 250-unit walk takes 0.5 s.
	/// </summary>
	private const float _allyMovingSpeed = 500; 

	/// <summary>
	/// Holds the same object that the base class sees through _baseAvatarAnimation, so base code
	/// that sets that property to null also clears this field.
	/// </summary>
	protected PlayerAvatarAnimation _playerAvatarAnimation;
	[NonSerialized]
	public Status status = Status.Disabled;

	/// <summary>
	/// Badge objects that CoPlayAction reuses for every action; their number is overwritten with
	/// the point value of each new action.
	/// </summary>
	[SerializeField]
	private DuelUserActionPoint _battingPoint = null;
	[SerializeField]
	private DuelUserActionPoint _pitchingPoint = null;

	/// <summary>
	/// Kept so that UpdatePlayerAvatarAnimationData can forward the callback. Format clears it.
	/// </summary>
	private BaseAvatarAnimation.OnUpdateAtlasDelegate _onSetupComplete = null;

	/// <summary>
	/// Holds the action the coroutine is showing and is null once it finishes. PlayAction and
	/// Release mark it Played before dropping it.
	/// </summary>
	private UserDuelActionData _playingUserAction = null;
	private DuelController _duelController;

	// ================================

	protected override float movingSpeed
	{
		get
		{
			return _allyMovingSpeed;
		}
	}

	protected override BaseAvatarAnimation _baseAvatarAnimation
	{
		get
		{
			return _playerAvatarAnimation;
		}
		set
		{
			// A cast rather than a type check, so assigning any other BaseAvatarAnimation subtype
			// throws InvalidCastException.
			_playerAvatarAnimation = (PlayerAvatarAnimation)value;
		}
	}

	// ================================

	public void Setup(DuelPlayerData player, DuelAvatarPosition avatarPosition, DuelController duelController, BaseAvatarAnimation.OnUpdateAtlasDelegate callback = null)
	{
		// Base Setup sets avatarPosition and hooks Release to scene changes. It must run before
		// UpdatePlayer, which reads avatarPosition.avatarDepth.
		this.Setup(avatarPosition);

		this._duelController = duelController;
		this.UpdatePlayer(player, callback);
		// Idle needs the animation created by UpdatePlayer in order to apply the position's facing
		// direction.
		this.Idle();
	}

	public void UpdatePlayer(DuelPlayerData player, BaseAvatarAnimation.OnUpdateAtlasDelegate onSetupComplete = null)
	{
		_onSetupComplete = onSetupComplete;

		_name.SetName(player.name);

		PlayerAvatarAnimationData animationData = PlayerAvatarAnimationData.Create(player, PlayerAvatarAnimationData.CostumeType.Normal);
		UpdatePlayerAvatarAnimationData(animationData);
	}

	protected void UpdatePlayerAvatarAnimationData(PlayerAvatarAnimationData animationData)
	{
		// On first use the animation comes from the pool and is parented under the container with
		// unit scale and zero offset.
		if (_playerAvatarAnimation == null)
		{
			_playerAvatarAnimation = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
			_playerAvatarAnimation.transform.parent = _avatarContainer;
			_playerAvatarAnimation.transform.localScale = Vector3.one;
			_playerAvatarAnimation.transform.localPosition = Vector3.zero;
		}

		_playerAvatarAnimation.renderQueueAdjuster.targetWidget = avatarPosition.avatarDepth;

		// SetUp runs only when the data changed. Otherwise the callback fires at once, so callers
		// receive completion either way.
		if (_playerAvatarAnimation.data == null ||
			_playerAvatarAnimation.data.Equals(animationData) == false)
		{
			_playerAvatarAnimation.SetUp(animationData, _onSetupComplete);
		}
		else if (_onSetupComplete != null)
		{
			_onSetupComplete(); 
		}
	}

	// ================================

	public override void Idle()
	{
		this.status = Status.Idle;
		base.Idle();
	}

	public void Play(PlayerAvatarAnimation.AnimationName animationName)
	{
		if (_playerAvatarAnimation != null)
		{
			_playerAvatarAnimation.Play(animationName);
		}
	}

	// ================================

	protected override void ReleasePoolingObject()
	{
		Singleton<PoolingManager>.Instance.ReleasePoolingObject<PlayerAvatarAnimation>(_playerAvatarAnimation);
		Singleton<PoolingManager>.Instance.ReleasePoolingObject<DuelAllyAvatar>(this);
	}

	public override void Release()
	{
		Debug.LogWarning("in ally Release");
		// Base Release nulls _baseAvatarAnimation, which through the setter also nulls
		// _playerAvatarAnimation.
		base.Release();

		// Stops the badge coroutine mid-flight and kills any walk tween. An unfinished action is
		// still marked Played.
		StopCoroutine("CoPlayAction");
		HOTween.Kill(_cacheTransform);
		this.status = Status.Disabled;
		if (this._playingUserAction != null)
		{
			_playingUserAction.playingStatus = UserDuelActionData.PlayingStatus.Played;
		}
		_playingUserAction = null;
		_duelController = null;
	}

	// ================================

	public void SetupAnimation()
	{
		// Leaves the first animation and snaps into animation 0 with no walk tween.
		this.firstAniamtion.AvatarLeave(this.firstAvatarIndex, true);
		this.GoAndPlayAnimation(0, null, true);
	}

	public void Enter(CompleteDelegate onComplete = null)
	{
		if (_playerAvatarAnimation == null)
		{
			Debug.LogWarning("_playerAvatarAnimation is null");
			if (onComplete != null)
			{
				onComplete();
			}
			return;
		}

		// Entering is allowed only from Idle, which snaps to the slot position, or from Leaving,
		// which kills the leave tween so the avatar turns back from where it stands.
		switch (this.status)
		{
		case Status.Idle:
			_cacheTransform.position = avatarPosition.transform.position;
			break;
		case Status.Leaving:
			HOTween.Kill(_cacheTransform);
			break;
		// Any other status logs an error and still calls onComplete, so callers are never left
		// waiting.
		default:
			Debug.LogError("invalid status for enter: " + this.status);
			if (onComplete != null)
			{
				onComplete();
			}
			return;
		}

		firstAniamtion.AvatarLeave(firstAvatarIndex, false);
		this.status = Status.Entering;
		// Status stays Entering until the walk tween completes, and only then returns to Idle.
		this.GoAndPlayAnimation(0, delegate()
			{
				status = Status.Idle;
				if (onComplete != null)
				{
					onComplete();
				}
			});
	}

	public void Leave(CompleteDelegate onComplete = null)
	{
		bool shouldEnd = false;
		// Idle and Attacking leave directly. Entering first kills the enter tween. Any other
		// status finishes at once without moving.
		switch (this.status)
		{
		case Status.Idle:
		case Status.Attacking:
			break;
		case Status.Entering:
			HOTween.Kill(_cacheTransform);
			break;
		default:
			Debug.Log ("invalid status for leave: " + this.status);
			shouldEnd = true;
			break;
		}

		// With no animation the avatar is released immediately instead of walking out.
		if (_playerAvatarAnimation == null)
		{
			Debug.LogWarning("_playerAvatarAnimation is null");
			Release();
			shouldEnd = true;
		}

		if (shouldEnd)
		{
			if (onComplete != null)
			{
				onComplete();
			}
			return;
		}

		this.status = Status.Leaving;
		this.MoveToTarget(avatarPosition.transform.position, avatarPosition.transform.localScale, 
			delegate() {
				// Release runs only if status is still Leaving when the walk ends. If something
				// such as PlayAction changed status meanwhile, the avatar is kept.
				if (this.status == Status.Leaving)
				{
					Release();
				}

				if (onComplete != null)
				{
					onComplete();
				}
			});
	}

	public void PlayAction(UserDuelActionData userAction)
	{
		if (userAction == null)
		{
			return;
		}
		this.status = Status.Playing;

		// An action still running is marked Played and its total refreshed before it is replaced.
		if (_playingUserAction != null && _playingUserAction != userAction)
		{
			_playingUserAction.playingStatus = UserDuelActionData.PlayingStatus.Played;
			// Batting takes precedence when both points are set, which matches the choice
			// CoPlayAction makes.
			if (_playingUserAction.battingPoint != 0)
			{
				_duelController.uiController.UpdateTeamBattingPoint(true, true);
			}
			else if (_playingUserAction.pitchingPoint != 0)
			{
				_duelController.uiController.UpdateTeamPitchingPoint(true, true);
			}
		}

		_playingUserAction = userAction;

		// Both calls use the name string, so the restart works and any previous badge animation
		// starts over from the beginning.
		StopCoroutine("CoPlayAction");
		StartCoroutine("CoPlayAction");
	}

	private IEnumerator CoPlayAction()
	{
		// Batting wins when both values are nonzero. When both are zero, the coroutine shows
		// nothing and exits here.
		DuelUserActionPoint actionPoint = null;
		bool isBattingPoint = true;
		if (_playingUserAction.battingPoint != 0)
		{
			actionPoint = _battingPoint;
			actionPoint.number = _playingUserAction.battingPoint;
			isBattingPoint = true;
		}
		else if (_playingUserAction.pitchingPoint != 0)
		{
			actionPoint = _pitchingPoint;
			actionPoint.number = _playingUserAction.pitchingPoint;
			isBattingPoint = false;
		}
		if (actionPoint == null)
		{
			yield break;
		}
		actionPoint.transform.localPosition = Vector3.zero;
		// Timeline: pop from 0.1 to 2 in 0.2 s, held until 0.3 s. Shrink to 1.5 over 0.2 s. Fly to
		// the UI total at scale 0.7 over 0.4 s. The total is about 0.9 s.
		actionPoint.transform.localScale = new Vector3(0.1f, 0.1f, 1);
		actionPoint.gameObject.SetActive(true);

		HOTween.To(actionPoint.transform, 0.2f,
			new TweenParms().Prop("localScale", new Vector3(2, 2, 1))
				.Ease(EaseType.EaseOutBack));
		yield return new WaitForSeconds(0.3f);

		//shrink
		HOTween.To(actionPoint.transform, 0.2f,
			new TweenParms().Prop("localScale", new Vector3(1.5f, 1.5f, 1))
				.Ease(EaseType.EaseOutSine));
		yield return new WaitForSeconds(0.2f);

		//move
		{
			Vector3 targetPosition;
			if (isBattingPoint)
			{
				targetPosition = _duelController.uiController.battingPointTransform.position;
			}
			else
			{
				targetPosition = _duelController.uiController.pitchingPointTransform.position;
			}

			HOTween.To(actionPoint.transform, 0.4f,
			           new TweenParms().Prop("position", targetPosition)
			           .Prop("localScale", new Vector3(0.7f, 0.7f, 1))
			           .Ease(EaseType.EaseInBack));
			yield return new WaitForSeconds(0.4f);
		}

		actionPoint.gameObject.SetActive(false);
		// The action counts as Played only after the badge arrives. An interrupted run is finished
		// by PlayAction or Release instead.
		_playingUserAction.playingStatus = UserDuelActionData.PlayingStatus.Played;
		status = Status.Idle;

		 _playingUserAction = null;

		// Refreshes the team total only after the badge reaches its UI target.
		if (isBattingPoint)
		{
			_duelController.uiController.UpdateTeamBattingPoint(true, true);
		}
		else
		{
			_duelController.uiController.UpdateTeamPitchingPoint(true, true);
		}
	}

	// ================================

	public override void Format()
	{
		// Also drops the pending setup callback so a reused pooled avatar does not fire a stale
		// callback.
		base.Format();
		_onSetupComplete = null;
	}
}
