/*
 * Drives one teammate's avatar in the fishing scene through a small status machine. SetUp places
 * it idle at its slot, Enter runs it in from the slot's gate point, Leave runs it back out and
 * then releases it, and Fish plays one catch as a coroutine. The coroutine steps through throw,
 * hit and catch animations on the avatar's fish object, then flies the team-point and fever-point
 * numbers to the header and marks the record Played. Between waits it calls CanContinueFishing, so
 * a missing dependency or StopFishing ends the run with the record marked Skipped and the numbers
 * hidden.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using Obtero.Models.Data;

public class FishingTeammateAvatar : FishingAvatar
{
	/// <summary>
	/// Movement speed in local units per second; Enter and Leave divide the local-space distance by
	/// it, so a 400-unit run lasts 2 seconds.
	/// </summary>
	private const float _movingSpeed = 200f;

	[SerializeField] private ParticleSystem _changeNumberSmallShine;
	[SerializeField] private ParticleSystem _changeNumberLargeShine;
	[SerializeField] private NumberImage _teamPointNumber;
	[SerializeField] private NumberImage _feverPointNumber;

	protected FishingPlayerData _fishingPlayerData;
	public FishingPlayerData fishingPlayerData { get { return _fishingPlayerData; } }

	private FishingTeammateFish _teammateFish;
	private bool _isStoppedFishing;

	/// <summary>
	/// Local offset added to both numbers and the large shine for a Rank Z catch, placing them 200
	/// units below the fish.
	/// </summary>
	private Vector3 _rankZPointNumberPosition = new Vector3(0f, -200f, 0f);

	/// <summary>
	/// Both numbers are hidden and the stop flag cleared before the null check, so even a rejected
	/// setup shows no number. The base SetUp must run before the cast because the cast reads _fish,
	/// and the cast result is used without a check, so the fish must be a FishingTeammateFish.
	/// Setup ends in Idle, the status from which Enter first snaps the avatar to the gate point.
	/// </summary>
	public void SetUp (FishingPlayerData player, FishingAvatarPosition avatarPosition, FishingController fishingController)
	{
		_teamPointNumber.gameObject.SetActive(false);
		_feverPointNumber.gameObject.SetActive(false);
		_isStoppedFishing = false;

		if (player == null) {
			Debug.LogError("player is null");
			return;
		}

		SetUp(avatarPosition, fishingController);
		_teammateFish = _fish as FishingTeammateFish;
		_teammateFish.direction = avatarPosition.direction;
		_changeNumberSmallShine.gameObject.GetComponent<RenderQueueAdjuster>().targetWidget = avatarPosition.avatarDepth;
		_changeNumberLargeShine.gameObject.GetComponent<RenderQueueAdjuster>().targetWidget = avatarPosition.avatarDepth;

		UpdatePlayer(player);
		Idle();
	}

	/// <summary>
	/// Rebuilds the avatar's animation data from the player data with the normal costume; the
	/// controller calls this to refresh a player who already holds a slot.
	/// </summary>
	public void UpdatePlayer (FishingPlayerData player)
	{
		_fishingPlayerData = player;
		
		PlayerAvatarAnimationData animationData = PlayerAvatarAnimationData.Create(_fishingPlayerData, PlayerAvatarAnimationData.CostumeType.Normal);
		UpdatePlayerAvatarAnimationData(animationData);
	}

	/// <summary>
	/// CoFish moves both numbers under the controller's effect root while they fly to the header,
	/// so Release parents them back under the avatar after killing its tweens and hiding them.
	/// </summary>
	public override void Release ()
	{
		base.Release();

		HOTween.Kill(transform);
		_fishingPlayerData = null;
		_teamPointNumber.gameObject.SetActive(false);
		_feverPointNumber.gameObject.SetActive(false);

		Transform teamPointParent = _teamPointNumber.transform;
		Transform avatarTransform = transform;
		_feverPointNumber.transform.parent = avatarTransform;
		teamPointParent.parent = avatarTransform;
	}

	/// <summary>
	/// Allowed only from Idle, where the avatar first jumps to the gate point, or from Leaving,
	/// where the outgoing tween is killed and the run turns around from where the avatar stands.
	/// Any other status logs an error and changes nothing.
	/// </summary>
	public void Enter ()
	{
		if (_playerAvatarAnimation == null) {
			Debug.LogWarning("_playerAvatarAnimation is null");
			return;
		}

		switch (_status) {
		case Status.Idle:
			transform.position = avatarPosition.gatePoint.position;
			transform.localScale = avatarPosition.gatePoint.localScale;
			break;
		case Status.Leaving:
			HOTween.Kill(transform);
			break;
		default:
			Debug.LogError("invalid status for enter: " + status);
			return;
		}

		_status = Status.Entering;
		_pole.gameObject.SetActive(false);
		// Faces front-left when starting to the right of the slot, otherwise front-right.
		_playerAvatarAnimation.direction = transform.position.x > avatarPosition.transform.position.x ? BaseAvatarAnimation.Direction.FrontLeft : BaseAvatarAnimation.Direction.FrontRight;
		_playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.Run);
		// Both points are measured in the parent's local space, so a distance of 300 gives a 1.5
		// second linear run.
		float time = Vector3.Distance(transform.localPosition, transform.parent.InverseTransformPoint(avatarPosition.transform.position)) / _movingSpeed;
		HOTween.To(transform, time, new TweenParms().Prop("position", avatarPosition.transform.position).Prop("localScale", avatarPosition.transform.localScale).Ease(EaseType.Linear).OnComplete(() => {
			// Checks that the status still reads Entering, so a Leave that interrupted the run is
			// not overwritten by Idle.
			if (_status == Status.Entering) {
				Idle();
			}
		}));
	}

	/// <summary>
	/// Accepts Idle, or Entering with its tween killed first; the run back faces away from the slot
	/// and only releases the avatar on arrival if nothing, such as a new Enter, changed the status
	/// in the meantime.
	/// </summary>
	public void Leave ()
	{
		switch (_status) {
		case Status.Idle:
			break;
		case Status.Entering:
			HOTween.Kill(transform);
			break;
		default:
			// ただし、他のプレイヤーは隠すので普通にあり得る
			Debug.Log("invalid status for leave: " + status);
			return;
		}

		if (_playerAvatarAnimation == null) {
			Debug.LogWarning("_playerAvatarAnimation is null");
			return;
		}

		_status = Status.Leaving;
		_pole.gameObject.SetActive(false);
		_playerAvatarAnimation.direction = transform.position.x > avatarPosition.gatePoint.position.x ? BaseAvatarAnimation.Direction.BackLeft : BaseAvatarAnimation.Direction.BackRight;
		_playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.Run);
		float time = Vector3.Distance(transform.localPosition, transform.parent.InverseTransformPoint(avatarPosition.gatePoint.position)) / _movingSpeed;
		HOTween.To(transform, time, new TweenParms().Prop("position", avatarPosition.gatePoint.position).Prop("localScale", avatarPosition.gatePoint.localScale).Ease(EaseType.Linear).OnComplete(() => {
			if (_status == Status.Leaving) {
				Release();
			}
		}));
	}

	public override void Fish (UserFishingLargeData userFishing, OnChangeDelengate onChange = null, OnCompleteDelegate onComplete = null)
	{
		// The base call runs before the status check; if the avatar is not Idle, the record is
		// marked Skipped instead of played.
		base.Fish(userFishing, onChange, onComplete);

		if (_status != Status.Idle) {
			Debug.LogError("invalid status for fish: " + _status);
			userFishing.playingStatus = UserFishingLargeData.PlayingStatus.Skipped;
			return;
		}

		// Clearing the flag here keeps an earlier StopFishing from cancelling this new catch.
		_isStoppedFishing = false;
		StartCoroutine(CoFish(userFishing));
	}

	private IEnumerator CoFish (UserFishingLargeData userFishing)
	{
		if (CanContinueFishing(userFishing) == false) {
			yield break;
		}

		// Status becomes Fishing only after the first check passes, so a record rejected at once
		// leaves the avatar Idle.
		_status = Status.Fishing;

		// A random delay of 0 to 1 second means teammates started in the same check begin at
		// different moments.
		yield return new WaitForSeconds(Random.Range(0f, 1f));
		if (CanContinueFishing(userFishing) == false) {
			yield break;
		}

		_pole.gameObject.SetActive(false);
		_playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.FishingThrow);
		yield return new WaitForSeconds(0.2f);
		if (CanContinueFishing(userFishing) == false) {
			yield break;
		}
		_teammateFish.Throw();
		_currentFishPoint = _teammateFish.fishTransform;
		// The pole is attached straight while throwing and curved while hooked.
		_playerAvatarAnimation.AttachObjectToBonePosition(_poleStraightPosition, _polePoint.gameObject);

		// Waits one frame at a time for the animation to finish, rechecking after each frame.
		while (_playerAvatarAnimation.isPlaying) {
			yield return null;
			if (CanContinueFishing(userFishing) == false) {
				yield break;
			}
		}
		yield return new WaitForSeconds(0.5f);
		if (CanContinueFishing(userFishing) == false) {
			yield break;
		}

		_playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.FishingHit);
		_teammateFish.Hit();
		_playerAvatarAnimation.AttachObjectToBonePosition(_poleCurvePosition, _polePoint.gameObject);
		_currentFishPoint = _teammateFish.fishTransform;

		while (_playerAvatarAnimation.isPlaying) {
			yield return null;
			if (CanContinueFishing(userFishing) == false) {
				yield break;
			}
		}

		_playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.FishingFishBefore);
		while (_playerAvatarAnimation.isPlaying) {
			yield return null;
			if (CanContinueFishing(userFishing) == false) {
				yield break;
			}
		}

		_playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.FishingFish);
		_teammateFish.Fished(userFishing.fishData);
		_playerAvatarAnimation.AttachObjectToBonePosition(_poleStraightPosition, _polePoint.gameObject);
		yield return new WaitForSeconds(0.5f);
		if (CanContinueFishing(userFishing) == false) {
			yield break;
		}

		// The numbers are moved under the effect root so their flight to the header does not
		// follow the avatar; Release moves them back.
		if (_fishingController != null) {
			Transform teamPointParent = _teamPointNumber.transform;
			Transform avatarTransform = _fishingController.effectRoot;
			_feverPointNumber.transform.parent = avatarTransform;
			teamPointParent.parent = avatarTransform;
		}
		// Yielding the fish's ChangeNumber routine holds the rest of the sequence until it
		// completes.
		yield return _teammateFish.ChangeNumber();
		if (CanContinueFishing(userFishing) == false) {
			yield break;
		}

		// エフェクト
		switch (userFishing.fishData.rank) {
		// Ranks Z, A and S get the large shine and every other rank the small one.
		case FishLargeData.Rank.Z:
			_changeNumberLargeShine.transform.position = _teammateFish.fishTransform.position;
			_changeNumberLargeShine.Play();
			break;
		case FishLargeData.Rank.A:
		case FishLargeData.Rank.S:
			_changeNumberLargeShine.transform.position = _teammateFish.fishTransform.position;
			_changeNumberLargeShine.Play();
			break;
		default:
			_changeNumberSmallShine.transform.position = _teammateFish.fishTransform.position;
			_changeNumberSmallShine.Play();
			break;
		}

		// 数字を徐々に変形
		_teamPointNumber.transform.position = _teammateFish.fishTransform.position;
		_feverPointNumber.transform.position = _teamPointNumber.transform.position;
		// For Rank Z the numbers and the large shine are all moved down by
		// _rankZPointNumberPosition.
		if (userFishing.fishData.rank == FishLargeData.Rank.Z) {
			_teamPointNumber.transform.localPosition += _rankZPointNumberPosition;
			_feverPointNumber.transform.localPosition += _rankZPointNumberPosition;
			_changeNumberLargeShine.transform.localPosition += _rankZPointNumberPosition;
		}
		_teamPointNumber.number = userFishing.point;
		_feverPointNumber.number = userFishing.feverPoint;
		// The team number pops from 0.1 to 2 in 0.2 s with overshoot, then after 0.3 s settles to
		// 1.5; the fever number starts at 1.5 and appears only after that.
		_teamPointNumber.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
		_feverPointNumber.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
		_teamPointNumber.gameObject.SetActive(true);
		HOTween.To(_teamPointNumber.transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(2f, 2f, 1f)).Ease(EaseType.EaseOutBack));
		yield return new WaitForSeconds(0.3f);
		if (CanContinueFishing(userFishing) == false) {
			yield break;
		}
		HOTween.To(_teamPointNumber.transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(1.5f, 1.5f, 1f)).Ease(EaseType.EaseOutSine));
		yield return new WaitForSeconds(0.2f);
		if (CanContinueFishing(userFishing) == false) {
			yield break;
		}

		_feverPointNumber.gameObject.SetActive(true);

		// 数字セットを移す
		if (_fishingController != null) {
			// Both numbers fly for 0.4 s to their header targets while shrinking to 0.7, and the
			// following 0.4 s wait lets them arrive before they are hidden.
			HOTween.To(_teamPointNumber.transform, 0.4f, new TweenParms().Prop("position", _fishingController.header.teamBattlePointTransform.position)
				.Prop("localScale", new Vector3(0.7f, 0.7f, 1f)).Ease(EaseType.EaseInBack));
			HOTween.To(_feverPointNumber.transform, 0.4f, new TweenParms().Prop("position", _fishingController.header.feverGaugeTransform.position)
				.Prop("localScale", new Vector3(0.7f, 0.7f, 1f)).Ease(EaseType.EaseInBack));
		}
		yield return new WaitForSeconds(0.4f);
		if (CanContinueFishing(userFishing) == false) {
			yield break;
		}

		_teamPointNumber.gameObject.SetActive(false);
		_feverPointNumber.gameObject.SetActive(false);
		// The record is marked Played and the header refreshed before the completion callback,
		// which the controller uses to reset this avatar to Idle.
		userFishing.playingStatus = UserFishingLargeData.PlayingStatus.Played;

		if (_fishingController != null) {
			_fishingController.header.UpdateTeamFeverPoint(true, 0);
			_fishingController.header.UpdateTeamBattlePoint(true, 0);
		}
		if (_onComplete != null) {
			_onComplete();
		}
	}

	/// <summary>
	/// Acts only while Fishing: the flag makes the coroutine's next check fail, and Reset hides the
	/// fish and returns to Idle at once.
	/// </summary>
	public void StopFishing ()
	{
		if (_status == Status.Fishing) {
			_isStoppedFishing = true;
			Reset();
		}
	}

	/// <summary>
	/// Besides returning false when an object is missing or a stop was requested, it marks the
	/// record Skipped and hides both numbers, so every early exit in CoFish leaves nothing on
	/// screen.
	/// </summary>
	private bool CanContinueFishing (UserFishingLargeData userFishing)
	{
		if (_playerAvatarAnimation == null || _fishingPlayerData == null || _fishingController == null || _teammateFish == null || _isStoppedFishing) {
			userFishing.playingStatus = UserFishingLargeData.PlayingStatus.Skipped;
			if (_teamPointNumber != null && _teamPointNumber.gameObject != null) {
				_teamPointNumber.gameObject.SetActive(false);
			}
			if (_feverPointNumber != null && _feverPointNumber.gameObject != null) {
				_feverPointNumber.gameObject.SetActive(false);
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Hides and resets the fish, then returns to Idle; _teammateFish is used unchecked, so SetUp
	/// must have run first.
	/// </summary>
	public override void Reset ()
	{
		_teammateFish.InvisibleFish();
		_teammateFish.Reset();
		Idle();
	}
}
