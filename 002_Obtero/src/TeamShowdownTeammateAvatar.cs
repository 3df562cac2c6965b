/*
 * Animates one allied teammate in the showdown scene and tracks what it is doing in a public
 * Status value. Enter and Leave accept only certain states, and their callbacks check the status
 * again because a later Leave, Enter or SkipThenPause can change it mid-tween. PlayAction runs a
 * timed coroutine that plays batting, pops up the win and point numbers, flies the points to their
 * targets, fires the battle-point callback and may level up. After each wait,
 * CanContinuePlayAction ends the sequence and resets the overlays if the action was stopped or
 * data went missing. Release ends in Disabled.
 */
using System.Collections;
using Holoville.HOTween;
using Obtero.Models.Data;
using UnityEngine;

public class TeamShowdownTeammateAvatar : TeamShowdownAvatar
{
	public enum Status
	{
		Disabled,
		Idle,
		Playing,
		Entering,
		Leaving,
	};

	[SerializeField]
	private NumberImage _gotBattlePoint;

	[SerializeField]
	private Transform _gotBattlePointRoot;

	[SerializeField]
	private NumberImage _gotTeamworkPoint;

	[SerializeField]
	private Transform _gotTeamworkPointRoot;

	[SerializeField]
	private Transform _winText;

	[SerializeField]
	private UISprite _winSprite;

	private IEnumerator _coDelayCheer;
	private CompleteDelegate _onUpdateBattlePoint;

	private Vector3 _winShowPosition;
	private Vector3 _gotBpShowPosition;
	private Vector3 _gotTwShowPosition;

	private bool _isStopBatting;
	private bool _isTeamworkTime;

	private ActionAfterEntered _actionAfterEntered;

	private UserShowdownActionData _playingUserAction;


	/// <summary>
	/// A direct cast, so it throws if the base position is not an ally position.
	/// </summary>
	public TeamShowdownAllyAvatarPosition allyAvatarPosition
	{
		get
		{
			return (TeamShowdownAllyAvatarPosition)avatarPosition;
		}
	}

	public ShowdownAllyData playerData { get; private set; }

	public Status status;

	public override void Awake()
	{
		base.Awake();

		_winShowPosition = _winText.localPosition;
		_gotBpShowPosition = _gotBattlePointRoot.localPosition;
		// The teamwork number reuses the battle number's starting local position.
		_gotTwShowPosition = _gotBpShowPosition;
	}

	public void Setup(ShowdownAllyData player, TeamShowdownAvatarPosition avatarPosition,
		TeamShowdownController battleController, CompleteDelegate onUpdateBattlePoint)
	{
		Setup(battleController, avatarPosition);

		_onUpdateBattlePoint = onUpdateBattlePoint;

		UpdatePlayer (player);
		Reset();

		UpdateWidgetDepth (avatarPosition.avatarDepth.depth);

		PlayLevelEffect (player.showdownPlayerStatus.level, false);
	}

	/// <summary>
	/// Keeps the overlays above the avatar: a base depth of 10 gives the win sprite 11, the battle
	/// number 12 and the teamwork number 13.
	/// </summary>
	private void UpdateWidgetDepth(int baseDepth)
	{
		_winSprite.depth = baseDepth + 1;
		_gotBattlePoint.depth = baseDepth + 2;
		_gotTeamworkPoint.depth = baseDepth + 3;
	}

	public void UpdatePlayer(ShowdownAllyData player)
	{
		playerData = player;
		PlayerAvatarAnimationData playerAvatarAnimationData = PlayerAvatarAnimationData.Create(
			player, PlayerAvatarAnimationData.CostumeType.Normal);
		UpdatePlayerAvatarAnimationData (playerAvatarAnimationData);
	}


	public override void Enter(CompleteDelegate onComplete = null)
	{
		if (_playerAvatarAnimation == null)
		{
			Debug.LogWarning("_playerAvatarAnimation is null");
			return;
		}

		// From Idle the avatar first jumps to the gate; from Leaving it keeps its current spot,
		// and its leave tween is killed so the enter tween takes over.
		switch (status)
		{
			case Status.Idle:
				_cacheTransform.position = avatarPosition.gatePoint.position;
				_cacheTransform.localScale = avatarPosition.gatePoint.localScale;
				break;

			case Status.Leaving:
				HOTween.Kill(_cacheTransform);
				break;

			default:
				Debug.LogError("invalid status for enter: " + status);
				return;
		}

		status = Status.Entering;
		_actionAfterEntered = ActionAfterEntered.Idle;

		base.Enter(delegate
		{
			// Skips completion if a Leave has since changed the status, but still tells the
			// caller.
			if (status == Status.Entering)
			{
				OnEnterCompleted();
			}

			if (onComplete != null)
			{
				onComplete();
			}
		});
	}

	private void OnEnterCompleted()
	{
		status = Status.Idle;

		// Pause is chosen when SkipThenPause arrived during the enter; it also turns the avatar to
		// face its position's direction.
		switch (_actionAfterEntered)
		{
			case ActionAfterEntered.Pause:
				if (_playerAvatarAnimation != null)
				{
					_playerAvatarAnimation.direction = avatarPosition.direction;
				}
				Pause();
				break;

			default:
				Idle(true);
				break;
		}
	}

	public override void Leave(CompleteDelegate onComplete = null)
	{
		switch (status)
		{
			case Status.Idle:
				break;

			case Status.Entering:
				HOTween.Kill(_cacheTransform);
				break;

			default:
				Debug.Log ("invalid status for leave: " + status);
				return;
		}

		if (_playerAvatarAnimation == null)
		{
			Debug.LogWarning("_playerAvatarAnimation is null");
			Release();
			return;
		}

		status = Status.Leaving;

		base.Leave(delegate
		{
			// Releases only if no new Enter took over during the leave.
			if (status == Status.Leaving)
			{
				Release();
			}

			if (onComplete != null)
			{
				onComplete();
			}
		});
	}

	public override void Idle(bool resetDirection = true)
	{
		base.Idle(resetDirection);
		status = Status.Idle;
	}

	public void Stand(bool resetDirection = true)
	{
		status = Status.Idle;

		if (_playerAvatarAnimation != null)
		{
			_playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.Stand);
		}
	}

	public void DelayCheer(float delay)
	{
		// Only an idle avatar can schedule a cheer, and any earlier schedule is replaced.
		if (status != Status.Idle)
		{
			return;
		}

		StopDelayCheer();

		_coDelayCheer = CoDelayCheer(delay);
		StartCoroutine(_coDelayCheer);
	}

	private IEnumerator CoDelayCheer(float delay)
	{
		yield return new WaitForSeconds (delay);

		// The status is checked again after the wait, so an action started in the meantime is not
		// interrupted.
		if (status == Status.Idle)
		{
			Idle();
		}
	}

	public void StopDelayCheer()
	{
		if (_coDelayCheer != null)
		{
			StopCoroutine(_coDelayCheer);
			_coDelayCheer = null;
		}
	}

	public void PlayAction(UserShowdownActionData userAction, bool isTeamworkTime)
	{
		if (userAction == null)
		{
			return;
		}

		status = Status.Playing;
		_isStopBatting = false;
		_isTeamworkTime = isTeamworkTime;
		_playingUserAction = userAction;

		// Started by name so StopAction can stop the coroutine by name; a second PlayAction
		// restarts the sequence.
		StopCoroutine("CoPlayAction");
		StartCoroutine("CoPlayAction");
	}

	public void StopAction()
	{
		if (status == Status.Playing)
		{
			_isStopBatting = true;

			if (_playingUserAction != null)
			{
				// Marks the action Skipped before Reset clears the reference.
				_playingUserAction.playingStatus = UserShowdownActionData.PlayingStatus.Skipped;
			}

			StopCoroutine ("CoPlayAction");
			StopCoroutine ("CoFlyBpPoint");
			HOTween.Kill (_winText);
			HOTween.Kill (_gotBattlePointRoot);
			Reset ();
		}
	}

	private IEnumerator CoPlayAction()
	{
		_winText.gameObject.SetActive (false);
		_gotBattlePointRoot.gameObject.SetActive (false);
		_gotTeamworkPointRoot.gameObject.SetActive (false);

		// batting first
		yield return PlayBattingFirst ();

		// batting after
		yield return StartCoroutine (CoPlayBattingAfter ());

		if (!CanContinuePlayAction ())
		{
			yield break;
		}

		// win animation
		if (_playingUserAction.showdownOpponentStatus == UserShowdownActionData.OpponentStatus.Destroyed
		    || _playingUserAction.showdownOpponentStatus == UserShowdownActionData.OpponentStatus.AllDestroyed)
		{
			_winText.gameObject.SetActive (true);
			// The win text rises 70 units into place over 0.3 seconds, but the sequence waits only
			// 0.25 seconds, so the number pop-up overlaps the end of the rise.
			_winText.localPosition = _winShowPosition - new Vector3 (0.0f, 70.0f, 0.0f);
			HOTween.To (_winText, 0.3f, new TweenParms ()
						.Prop ("localPosition", _winShowPosition)
						.Ease (EaseType.EaseOutBack));
			yield return new WaitForSeconds (0.25f);
		}

		if (!CanContinuePlayAction ())
		{
			yield break;
		}

		// got bp animation
		_gotBattlePoint.number = _playingUserAction.point;
		_gotBattlePointRoot.gameObject.SetActive (true);
		_gotBattlePointRoot.localPosition = _gotBpShowPosition - new Vector3 (0.0f, 50.0f, 0.0f);
		HOTween.To (_gotBattlePointRoot, 0.3f, new TweenParms ()
					.Prop ("localPosition", _gotBpShowPosition)
					.Ease (EaseType.EaseOutBack));
		yield return new WaitForSeconds (0.5f);

		_winText.gameObject.SetActive (false);

		if (!CanContinuePlayAction ())
		{
			yield break;
		}

		// got teamwork point
		if (!_isTeamworkTime)
		{
			// Teamwork points show only outside teamwork time, using the action's raw point.
			_gotTeamworkPoint.number = _playingUserAction.rawPoint;
			_gotTeamworkPointRoot.gameObject.SetActive(true);
			_gotTeamworkPointRoot.localPosition = _gotTwShowPosition;
		}

		// fly to list
		StopCoroutine ("CoFlyBpPoint");
		// Runs as its own coroutine, so the flight continues while this sequence waits only 0.1
		// seconds before the stand pose.
		StartCoroutine ("CoFlyBpPoint");
		yield return new WaitForSeconds (0.1f);

		if (!CanContinuePlayAction ())
		{
			yield break;
		}

		_playerAvatarAnimation.Play (PlayerAvatarAnimation.AnimationName.TeamShowdownStand);
		yield return new WaitForSeconds (0.2f);

		if (!CanContinuePlayAction ())
		{
			yield break;
		}

		// level up animation
		if (_playingUserAction.upgradedLevel != null && _playingUserAction.upgradedLevel.Value > 0)
		{
			yield return new WaitForSeconds (0.2f);
			yield return LevelUp (_playingUserAction.upgradedLevel.Value);
		}

		if (!CanContinuePlayAction ())
		{
			yield break;
		}

		// Reached only if every check passed; for a destroyed opponent with no level up, this adds
		// 0.25 + 0.5 + 0.1 + 0.2 = 1.05 seconds of waits after batting.
		_playingUserAction.playingStatus = UserShowdownActionData.PlayingStatus.Played;
		Idle (resetDirection: true);
	}

	private IEnumerator CoFlyBpPoint()
	{
		HOTween.To (_gotBattlePointRoot, 0.2f, new TweenParms ()
					.Prop ("position", allyAvatarPosition.teamBattlePointFlyTarget.position)
					.Ease (EaseType.Linear));

		if (!_isTeamworkTime)
		{
			HOTween.To (_gotTeamworkPointRoot, 0.2f, new TweenParms ()
						.Prop ("position", allyAvatarPosition.teamworkPointFlyTarget.position)
						.Ease (EaseType.Linear));
		}

		// Waits out the 0.2 second flight before hiding both numbers and notifying the caller, so
		// the total updates as the numbers arrive.
		yield return new WaitForSeconds (0.2f);

		_gotBattlePointRoot.gameObject.SetActive (false);
		_gotTeamworkPointRoot.gameObject.SetActive (false);
		OnUpdateBattlePoint ();
	}


	public void Enjoy()
	{
		if (status != Status.Idle || _playerAvatarAnimation == null)
		{
			return;
		}

		_playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.Joy);
		// Looping keeps the joy pose playing; StopEnjoy returns an idle avatar to Idle.
		_playerAvatarAnimation.currentWrapMode = WrapMode.Loop;
	}

	public void StopEnjoy()
	{
		if (status != Status.Idle || _playerAvatarAnimation == null)
		{
			return;
		}

		Idle();
	}


	private void OnUpdateBattlePoint()
	{
		if (_onUpdateBattlePoint != null)
		{
			_onUpdateBattlePoint ();
		}
	}


	/// <summary>
	/// Called after each wait; on failure it marks the action Skipped, resets the overlays and
	/// returns false so the coroutine exits.
	/// </summary>
	protected override bool CanContinuePlayAction()
	{
		if (_playerAvatarAnimation == null
		    || playerData == null
		    || _playingUserAction == null
		    || _showdownController == null
		    || _isStopBatting)
		{
			if (_playingUserAction != null)
			{
				_playingUserAction.playingStatus = UserShowdownActionData.PlayingStatus.Skipped;
			}

			Reset();
			return false;
		}

		return true;
	}

	public override void Reset()
	{
		base.Reset();

		// Also cancels any pending cheer so it cannot fire after the reset.
		StopDelayCheer();

		_playingUserAction = null;
		_winText.gameObject.SetActive(false);
		_gotBattlePointRoot.gameObject.SetActive(false);
		_gotTeamworkPointRoot.gameObject.SetActive(false);
	}

	private enum ActionAfterEntered
	{
		Idle,
		Pause,
	};

	public void SkipThenPause()
	{
		// While entering, the pause is deferred to OnEnterCompleted; Idle and Playing are stopped
		// and paused at once; other statuses are ignored.
		switch (status)
		{
			case Status.Entering:
				_actionAfterEntered = ActionAfterEntered.Pause;
				break;

			case Status.Idle:
			case Status.Playing:
				StopDelayCheer();
				StopAction();
				Pause();
				status = Status.Idle;
				break;
		}
	}

	public override void Release()
	{
		base.Release();

		HOTween.Kill(_cacheTransform);
		_onUpdateBattlePoint = null;
		// Disabled makes later Enter and Leave calls log and return.
		status = Status.Disabled;
	}

	public override void Format()
	{
		base.Format();
		// Also stops a pending delayed cheer coroutine.
		StopDelayCheer();
	}
}
