/*
 * Shows player avatars inside an NGUI widget container, either as one large avatar or as a set of
 * pooled avatars keyed by id. The large avatar is fetched from PoolingManager once and rebuilt by
 * the LAvatarSetUp coroutines. AllAvatarSetUp or SetupPracticeAvatar builds the keyed avatars
 * hidden. DisplayAvatarChange or DisplayPracticeAvatarChange then moves one into view and records
 * its id as current. PlayPositionAnimation loops swing or pitching clips on that current avatar,
 * and Preformat hands the keyed avatars back to the pool and empties the dictionary.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Beltelio;
using Beltelio.Scene;
using Obtero.Models.Data;
using static Obtero.Const;

public class AvatarDisplay : BaseScript
{
	/// <summary>
	/// Separate from the keyed dictionary; stays null until a LAvatarSetUp coroutine has fetched it
	/// from the pool.
	/// </summary>
	public PlayerAvatarAnimation playerLargeAvatar{get{return _playerLargeAvatar;}}
	/// <summary>
	/// Null while no id is set; otherwise the id must still be a dictionary key, or the indexer
	/// throws.
	/// </summary>
	public PlayerAvatarAnimation currentAvatar
	{
		get
		{
			if(_currentAvatarId.HasValue)
			{
				return _playerAvatarAnimations[_currentAvatarId.Value];
			}
			else
			{
				return null;
			}
		}
	}

	/// <summary>
	/// Keyed by AvatarData.id or PlayerLargeData.id; a repeated id replaces the earlier entry.
	/// </summary>
	Dictionary<long, PlayerAvatarAnimation> _playerAvatarAnimations = new Dictionary<long, PlayerAvatarAnimation>();
	
	[SerializeField]
	private UIWidget _avatarContainer;

	/// <summary>
	/// Avatars are shown and hidden only by moving them, never deactivated: the shown one sits at
	/// the container origin and hidden ones 2000 units up in its local space.
	/// </summary>
	Vector3 _displayPosition = Vector3.zero;
	Vector3 _notDisplayPosition = new Vector3(0, 2000, 0);

	PlayerAvatarAnimation _playerLargeAvatar;

	/// <summary>
	/// Used by the setup coroutines and overwritten by AnimationNameSet or by the PlayerLargeData
	/// overload of LAvatarSetUp.
	/// </summary>
	PlayerAvatarAnimation.AnimationName _animationName = PlayerAvatarAnimation.AnimationName.StandGlove;

	long? _currentAvatarId;

	/// <summary>
	/// The loop coroutines compare against this at the top of each cycle, so changing it ends the
	/// old loop.
	/// </summary>
	FieldingPositionType _currentPosition;
	/// <summary>
	/// Pitcher gets StandGlove; every other position gets Stand.
	/// </summary>
	private void AnimationNameSet(FieldingPositionType positionType)
	{
		if (positionType == FieldingPositionType.Pitcher)
		{
			_animationName = PlayerAvatarAnimation.AnimationName.StandGlove;
		}
		else
		{
			_animationName = PlayerAvatarAnimation.AnimationName.Stand;
		}
	}

	public void LAvatarSetUp(PlayerLargeData player, PlayerAvatarAnimation.AnimationName animationName = PlayerAvatarAnimation.AnimationName.Stand)
	{
		StartCoroutine(CoLAvatarSetUp(player, animationName));
	}

	public void LAvatarSetUp(AvatarData avatar, FieldingPositionType positionType)
	{
		StartCoroutine(CoLAvatarSetUp(avatar, positionType));
	}
	

	/// <summary>
	/// The large avatar is fetched only when the field is null, so later calls rebuild the same
	/// instance. If the pool gives null, nothing happens. Play runs one frame after SetUp.
	/// </summary>
	IEnumerator CoLAvatarSetUp(PlayerLargeData player, PlayerAvatarAnimation.AnimationName animationName)
	{
		_animationName = animationName;
		if (_playerLargeAvatar == null)
		{
			_playerLargeAvatar = PoolingManager.Instance.GetPoolingObject<PlayerAvatarAnimation>();
		}
		if (_playerLargeAvatar != null)
		{
			_playerLargeAvatar.transform.parent = _avatarContainer.transform;
			_playerLargeAvatar.renderQueueAdjuster.targetWidget = _avatarContainer;
			_playerLargeAvatar.transform.localPosition = Vector3.zero;
			_playerLargeAvatar.transform.localScale = new Vector3(1.4f, 1.4f, 1f);
			_playerLargeAvatar.direction = BaseAvatarAnimation.Direction.FrontLeft;
			_playerLargeAvatar.StopAutoWink();
			_playerLargeAvatar.SetUp(PlayerAvatarAnimationData.Create(player));
			yield return 0;
			_playerLargeAvatar.Play(_animationName);
			yield break;
		}
	}

	/// <summary>
	/// Same steps as the PlayerLargeData overload, but the data comes from CreateFromAvatar and the
	/// clip from AnimationNameSet.
	/// </summary>
	IEnumerator CoLAvatarSetUp(AvatarData avatar, FieldingPositionType positionType)
	{
		AnimationNameSet(positionType);
		if (_playerLargeAvatar == null)
		{
			_playerLargeAvatar = PoolingManager.Instance.GetPoolingObject<PlayerAvatarAnimation>();
		}
		if (_playerLargeAvatar != null)
		{
			_playerLargeAvatar.transform.parent = _avatarContainer.transform;
			_playerLargeAvatar.renderQueueAdjuster.targetWidget = _avatarContainer;
			_playerLargeAvatar.transform.localPosition = Vector3.zero;
			_playerLargeAvatar.transform.localScale = new Vector3(1.4f, 1.4f, 1f);
			_playerLargeAvatar.direction = BaseAvatarAnimation.Direction.FrontLeft;
			_playerLargeAvatar.StopAutoWink();
			_playerLargeAvatar.SetUp(PlayerAvatarAnimationData.CreateFromAvatar(avatar));
			yield return 0;
			_playerLargeAvatar.Play(_animationName);
			yield break;
		}
	}

	public void AllAvatarSetUp(System.Collections.Generic.List<AvatarData> avatars, FieldingPositionType positionType, System.Action onComplete = null)
	{
		StartCoroutine(CoAllAvatarSetUp(avatars, positionType, onComplete));
	}

	/// <summary>
	/// Every avatar is built hidden at scale 1. With onComplete, each SetUp callback bumps a shared
	/// counter and the callback equal to avatars.Count fires it once: for 3 avatars, the third one.
	/// An empty list never fires it.
	/// </summary>
	IEnumerator CoAllAvatarSetUp(System.Collections.Generic.List<AvatarData> avatars, FieldingPositionType positionType, System.Action onComplete = null)
	{
		_currentAvatarId = null;
		AnimationNameSet(positionType);
		int completeCount = 0;


		foreach(var avatar in avatars)
		{
			PlayerAvatarAnimation newAvatar = PoolingManager.Instance.GetPoolingObject<PlayerAvatarAnimation>();
			newAvatar.transform.parent = _avatarContainer.transform;
			newAvatar.renderQueueAdjuster.targetWidget = _avatarContainer;
			if (onComplete == null)
				newAvatar.SetUp(PlayerAvatarAnimationData.CreateFromAvatar(avatar));
			else
				newAvatar.SetUp(PlayerAvatarAnimationData.CreateFromAvatar(avatar),
				() => {
								completeCount++;
								if (completeCount == avatars.Count)
									onComplete();
				} );
			newAvatar.transform.localPosition = _notDisplayPosition;
			newAvatar.transform.localScale = Vector3.one;
			newAvatar.direction = BaseAvatarAnimation.Direction.FrontLeft;
			newAvatar.StopAutoWink();
			_playerAvatarAnimations[avatar.id] = newAvatar;
		}
		// After a one-frame wait, every dictionary entry plays, including entries from earlier
		// calls, not only this list.
		yield return 0;

		foreach (var avatar in _playerAvatarAnimations.Values)
		{
			avatar.Play(_animationName);
		}
	}

	/// <summary>
	/// Synchronous, unlike AllAvatarSetUp. The avatar is hidden, scale defaults to Vector3.one, and
	/// it plays at once.
	/// </summary>
	public void SetupPracticeAvatar(PlayerLargeData player, Vector3? scale = null, BaseAvatarAnimation.Direction direction = BaseAvatarAnimation.Direction.FrontLeft, PlayerAvatarAnimation.AnimationName animationName = PlayerAvatarAnimation.AnimationName.Stand)
	{
		_currentAvatarId = null;

		if (!scale.HasValue)
		{
			scale = Vector3.one;
		}
		PlayerAvatarAnimation newAvatar = PoolingManager.Instance.GetPoolingObject<PlayerAvatarAnimation>();
		newAvatar.transform.parent = _avatarContainer.transform;
		newAvatar.renderQueueAdjuster.targetWidget = _avatarContainer;
		newAvatar.SetUp(PlayerAvatarAnimationData.Create(player));
		newAvatar.transform.localPosition = _notDisplayPosition;
		newAvatar.transform.localScale = scale.Value;
		newAvatar.direction = direction;
		_playerAvatarAnimations[player.id] = newAvatar;
		newAvatar.Play(animationName);
	}

	/// <summary>
	/// Reuses the first dictionary value and rebuilds it with the new player's data instead of
	/// fetching another. It becomes visible only in SetUp's completion callback, after
	/// HideAllPlayer has hidden everything.
	/// </summary>
	public void DisplayPracticeAvatarChange(PlayerLargeData player)
	{
		if (player == null)
		{
			Debug.LogError("player data is null!");
			return;
		}

		var avatar = _playerAvatarAnimations.Values.FirstOrDefault();
		if (avatar != null)
		{
			HideAllPlayer();
			var data = PlayerAvatarAnimationData.Create(player);
			avatar.SetUp(data, () =>
			{
				avatar.transform.localPosition = _displayPosition;
			});
			// The current id becomes the key under which the reused avatar is stored.
			_currentAvatarId = _playerAvatarAnimations.Keys.First();
		}
		else
		{
			Debug.LogError("Dont have playerAvatarAnimation. Setup required");
		}
	}

	/// <summary>
	/// Clearing the id makes currentAvatar return null until another avatar is displayed.
	/// </summary>
	public void HideAllPlayer()
	{
		foreach (var value in _playerAvatarAnimations.Values)
		{
			value.transform.localPosition = _notDisplayPosition;
		}
		_currentAvatarId = null;
	}

	/// <summary>
	/// All avatars are hidden first. If avatar.id is not a key, the indexer throws with everything
	/// still hidden.
	/// </summary>
	public void DisplayAvatarChange(AvatarData avatar)
	{
		foreach (var value in _playerAvatarAnimations.Values)
		{
			value.transform.localPosition = _notDisplayPosition;
		}
		var newAvatar = _playerAvatarAnimations[avatar.id];
		newAvatar.transform.localPosition =_displayPosition;
		_currentAvatarId = avatar.id;
	}

	/// <summary>
	/// Frame speeds passed to ChangeSpeed; the pauses are seconds for WaitForSeconds.
	/// </summary>
	const float swingSpeed = 30;
	const float swingPause = 0.1f;

	//ピッチャーのアニメーション速度
	const float pitchingSpeed = 30;
	const float pitchingReadySpeed=30;
	//ピッチャーの静止
	const float pitchingPause = 0.5f;


	/// <summary>
	/// StopAllCoroutines ends every coroutine on this component. That includes a setup coroutine
	/// still waiting its frame, which then never plays its clip. The default case needs a current
	/// avatar.
	/// </summary>
	public void PlayPositionAnimation(FieldingPositionType positionType)
	{
		_currentPosition = positionType;
		StopAllCoroutines();
		switch (_currentPosition){
		case FieldingPositionType.Fielder:
			PlayFielderAnimationLoop();
			break;
		case FieldingPositionType.Pitcher:
			PlayPitcherAnimationLoop();
			break;
		default:
			currentAvatar.Play(PlayerAvatarAnimation.AnimationName.Stand);
			break;
		}
	}

	void PlayFielderAnimationLoop()
	{
		StartCoroutine("CoLoopFielderAnimation");
	}
	void PlayPitcherAnimationLoop()
	{
		StartCoroutine ("CoLoopPitcherAnimation");
	}

	/// <summary>
	/// The avatar is captured once, and the exit test runs only between cycles. Each cycle plays
	/// Swing at speed 30 to its end, waits 0.1 s, then plays SwingWait once to its end.
	/// </summary>
	IEnumerator CoLoopFielderAnimation()
	{
		var avatar = currentAvatar;
		while (enabled && _currentPosition == FieldingPositionType.Fielder)
		{
			avatar.Play(PlayerAvatarAnimation.AnimationName.Swing);
			avatar.ChangeSpeed(swingSpeed);
			while (avatar.isPlaying) yield return null;
			yield return new WaitForSeconds(swingPause);
			avatar.Play(PlayerAvatarAnimation.AnimationName.SwingWait);
			avatar.currentWrapMode = WrapMode.Once;
			while (avatar.isPlaying) yield return null;
		}
	}
	
	/// <summary>
	/// Each cycle plays Pitching at speed 30 to its end, waits 0.5 s, then starts SetPosition and
	/// waits a fixed 0.6 s without checking isPlaying.
	/// </summary>
	IEnumerator CoLoopPitcherAnimation()
	{
		var avatar = currentAvatar;
		while (enabled && _currentPosition == FieldingPositionType.Pitcher)
		{
			avatar.Play(PlayerAvatarAnimation.AnimationName.Pitching);
			avatar.ChangeSpeed(pitchingSpeed);
			while (avatar.isPlaying) yield return null;
			yield return new WaitForSeconds(pitchingPause);
			avatar.Play(PlayerAvatarAnimation.AnimationName.SetPosition);
			avatar.ChangeSpeed(pitchingReadySpeed);
			yield return new WaitForSeconds(0.6F);
		}
	}


	/// <summary>
	/// Only avatars flagged needRelease go back to the pool, but the dictionary is cleared either
	/// way, so later id lookups fail.
	/// </summary>
	protected override void Preformat()
	{
		foreach(var avatar in _playerAvatarAnimations.Values)
		{
			if(avatar != null)
			{
				if(avatar.needRelease)
				{
					avatar.Release();
					PoolingManager.Instance.ReleasePoolingObject(avatar);
				}
			}
		}
		_playerAvatarAnimations.Clear();
		base.Preformat();
	}
}
