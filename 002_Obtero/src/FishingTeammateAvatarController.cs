/*
 * Keeps one FishingTeammateAvatar per teammate user id, each in a free slot from a fixed list of
 * positions, and feeds them the team's pending fishing records. A repeating Check started by SetUp
 * sends expired idle players away and, while playback is on and the interval timer has ended,
 * hands a batch of playable records to idle avatars. Records for busy avatars are queued per user,
 * and the longest queue can shorten the next interval. OnStateUpdated resets the timer and moves
 * avatars in and out; Hide parks the group off screen and stops all fishing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using Obtero.Models.State;
using Obtero.Models.Data;
using Obtero.Service;
using Beltelio.Util;

public class FishingTeammateAvatarController : BaseScript
{
	[SerializeField] private FishingTeammateAvatar _fishingTeammateAvatarPrefab;

	[SerializeField] private List<FishingAvatarPosition> _positions = new List<FishingAvatarPosition>();
	public List<FishingAvatarPosition> positions { get { return _positions; } }

	// 一番後ろなら見えない位置
	private readonly Vector3 _hidePosition = new Vector3(0f, -2000f, 0f);
	/// <summary>
	/// Local position captured in Awake and restored by Show.
	/// </summary>
	private Vector3 _defaultPosition;
	private bool _isPlaying;
	private bool _isShowing = true;

	/// <summary>
	/// Once any user has this many queued records, the next interval is fixed at 1 second instead
	/// of random.
	/// </summary>
	private const int MaxUnplayedCount = 3;
	/// <summary>
	/// CheckFishingAfterFished settles all pending points at once when the fever points of playable
	/// records add up past this value.
	/// </summary>
	private const int MaxNotAddedFeverPoint = 200;

	private const float _checkInterval = 1f;
	private Dictionary<long, FishingTeammateAvatar> _teammateAvatars = new Dictionary<long, FishingTeammateAvatar>();
	private RealtimeIntervalTimer _fishingTimer = new RealtimeIntervalTimer();
	private FishingController _fishingController;
	/// <summary>
	/// Records that could not start because their avatar was Fishing or Entering, keyed by user id;
	/// FishingCompleted removes them and drops emptied lists.
	/// </summary>
	private readonly Dictionary<long, List<UserFishingLargeData>> _waitingForPlayingFishingDataDic = new Dictionary<long, List<UserFishingLargeData>>();

	public override void Awake ()
	{
		base.Awake();

		_defaultPosition = transform.localPosition;
	}

	/// <summary>
	/// Existing avatars are released but stay in the dictionary for AddTeammateAvatar to reuse.
	/// When shown, players are sorted latest expiry first and placed in slot order, with expired
	/// players skipped without using a slot, and the loop stops when slots run out. Any earlier
	/// Check repetition is cancelled and a new one starts after 2 seconds.
	/// </summary>
	public void SetUp (FishingController fishingController, bool show)
	{
		_fishingController = fishingController;
		var fishingState = FishingLogic.GetState();
		foreach (FishingTeammateAvatar teammateAvatar in _teammateAvatars.Values) {
			teammateAvatar.Release();
		}

		SetFishingTimer(fishingState);

		if (show) {
			Show();

			var fishingPlayers = fishingState.fishingPlayers;
			if (fishingPlayers != null) {
				var index = 0;
				fishingPlayers.Sort((FishingPlayerData a, FishingPlayerData b) => {
					return b.expiredAt.CompareTo(a.expiredAt);
				});

				foreach (var player in fishingPlayers) {
					if(positions.Count <= index) {
						Debug.LogError("players are too many: " + fishingPlayers.Count);
						break;
					}

					if (player.IsExpired()) continue;
					AddTeammateAvatar(player, positions[index]);
					index++;
				}
			}
		}
		else {
			Hide();
		}

		CancelInvoke();
		InvokeRepeating("Check", 2f, _checkInterval);
	}

	private FishingTeammateAvatar AddTeammateAvatar (FishingPlayerData player, FishingAvatarPosition avatarPosition)
	{
		// A new clone is made only when the user has no entry or the entry compares equal to null;
		// otherwise the existing avatar is set up again in the given slot.
		if (_teammateAvatars.ContainsKey(player.userId) == false || _teammateAvatars[player.userId] == null) {
			FishingTeammateAvatar teammateAvatar = ObjectUtil.CloneGameObject<FishingTeammateAvatar>(_fishingTeammateAvatarPrefab, transform);
			teammateAvatar.transform.parent = transform;
			teammateAvatar.transform.localScale = Vector3.one;
			teammateAvatar.transform.localPosition = Vector3.zero;
			_teammateAvatars[player.userId] = teammateAvatar;
		}
		_teammateAvatars[player.userId].SetUp(player, avatarPosition, _fishingController);

		return _teammateAvatars[player.userId];
	}

	private void Check ()
	{
		// Does nothing once this object is destroyed, during a scene change, or while hidden.
		if (IsDestroiedObject(this) || SceneManager.Instance.isChanging || _isShowing == false) {
			return;
		}

		CheckExpiredPlayer();
		CheckFishing();
	}

	private void CheckExpiredPlayer ()
	{
		foreach (FishingTeammateAvatar teammateAvatar in _teammateAvatars.Values) {
			if (teammateAvatar.status == FishingAvatar.Status.Idle && teammateAvatar.fishingPlayerData.IsExpired()) {
				teammateAvatar.Leave();
			}
		}
	}

	private void CheckFishing ()
	{
		// Runs only while playing, shown and with the interval timer ended.
		if ((_isPlaying && _isShowing && _fishingTimer.CheckEnded()) == false) {
			return;
		}

		var state = FishingLogic.GetState();
		var playableFishings = state.GetPlayableUserFishings();
		if (playableFishings.Count == 0) {
			return;
		}

		// The batch size is the playable count over the polling timer's remaining seconds, rounded
		// up: 8 records with 2 seconds left allow 4 per check.
		int fishingNumberPerSeconds = Mathf.CeilToInt(playableFishings.Count / (_fishingController.pollingTimer.GetRemainSeconds() / 1));
		int checkCount = 0;
		foreach (var fishing in playableFishings) {
			FishingTeammateAvatar teammateAvatar = null;
			if (_teammateAvatars.TryGetValue(fishing.userId, out teammateAvatar)) {
				switch (teammateAvatar.status) {
				case FishingTeammateAvatar.Status.Idle:
					fishing.playingStatus = UserFishingLargeData.PlayingStatus.Playing;
					// Completion resets the avatar and removes this record from the waiting list.
					var valueSave = fishing;
					teammateAvatar.Fish(fishing, null, () => FishingCompleted(teammateAvatar, valueSave));
					break;
				case FishingTeammateAvatar.Status.Fishing:
				case FishingTeammateAvatar.Status.Entering:
					Debug.Log("userFishing suspended. status:" + teammateAvatar.status);
					if (_waitingForPlayingFishingDataDic.ContainsKey(fishing.userId))
					{
						if (!_waitingForPlayingFishingDataDic[fishing.userId].Contains(fishing))
							_waitingForPlayingFishingDataDic[fishing.userId].Add(fishing);
					}
					else
					{
						_waitingForPlayingFishingDataDic.Add(fishing.userId, new List<UserFishingLargeData>() { fishing });
					}
					// Queued records leave the loop through continue, so they do not count toward
					// the batch.
					continue;
				default:
					Debug.Log("userFishing skipped. status:" + teammateAvatar.status);
					fishing.playingStatus = UserFishingLargeData.PlayingStatus.Skipped;
					break;
				}
			}
			else {
				// A record whose user has no avatar is marked Skipped.
				fishing.playingStatus = UserFishingLargeData.PlayingStatus.Skipped;
			}

			if (++checkCount >= fishingNumberPerSeconds) {
				break;
			}
		}

		SetFishingTimer(state);
	}

	/// <summary>
	/// Adds up the fever points of playable records in order and settles everything at once as soon
	/// as the sum exceeds 200; records of 120 and 90 trigger it on the second one, at 210.
	/// </summary>
	public void CheckFishingAfterFished()
	{
		var state = FishingLogic.GetState();
		var playableFishings = state.GetPlayableUserFishings();

		Debug.Log("Check First!");

		int currentNotAddPoint = 0;
		foreach (var fishing in playableFishings)
		{
			currentNotAddPoint += fishing.feverPoint;

			if (currentNotAddPoint > MaxNotAddedFeverPoint)
			{
				Debug.LogWarning("UpdatePointImmediately! Point: " + currentNotAddPoint);
				UpdatePointImmediately();
				break;
			}
		}
	}

	/// <summary>
	/// Each playable record whose user has an avatar is marked Played, its avatar reset and its
	/// points added to the totals; records of users without an avatar are left untouched. The
	/// header receives the totals 0.2 seconds later.
	/// </summary>
	private void UpdatePointImmediately()
	{
		var state = FishingLogic.GetState();
		var playableFishings = state.GetPlayableUserFishings();

		int point = 0;
		int feverpoint = 0;

		foreach (var fishing in playableFishings)
		{
			FishingTeammateAvatar teammateAvatar = null;
			if (_teammateAvatars.TryGetValue(fishing.userId, out teammateAvatar))
			{
				var value = fishing;
				point += value.point;
				feverpoint += value.feverPoint;
				value.playingStatus = UserFishingLargeData.PlayingStatus.Played;
				FishingCompleted(teammateAvatar, value);
			}
		}

		StartCoroutine(CoUpdatePointImmediately(point, feverpoint));
	}

	IEnumerator CoUpdatePointImmediately(int point, int feverPoint)
	{
		yield return new WaitForSeconds(0.2f);
		_fishingController.header.UpdateTeamBattlePoint(true, point);
		_fishingController.header.UpdateTeamFeverPoint(true, feverPoint);
	}

	/// <summary>
	/// Used both when a catch finishes and by the immediate settlement; removes the record from its
	/// user's queue and drops the queue once empty.
	/// </summary>
	private void FishingCompleted(FishingTeammateAvatar teammateAvatar, UserFishingLargeData fishing )
	{
		teammateAvatar.Reset();
		if(_waitingForPlayingFishingDataDic.ContainsKey(fishing.userId))
		{
			_waitingForPlayingFishingDataDic[fishing.userId].Remove(fishing);

			if (_waitingForPlayingFishingDataDic[fishing.userId].Count == 0)
				_waitingForPlayingFishingDataDic.Remove(fishing.userId);
		}
	}

	/// <summary>
	/// Stops the timer when nothing is playable.
	/// </summary>
	private void SetFishingTimer(FishingState state)
	{
		var playableFishings = state.GetPlayableUserFishings();
		if (playableFishings.Count == 0) {
			_fishingTimer.Stop();
			return;
		}

		var total = _fishingController.pollingTimer.GetRemainSeconds();

		int maxCount = 0;
		foreach (var fishing in _waitingForPlayingFishingDataDic)
		{
			if (maxCount < fishing.Value.Count)
				maxCount = fishing.Value.Count;
		}

		// Otherwise the interval is a random value from 0 up to remaining polling seconds over
		// playable count, for example 0 to 2 for 10 seconds and 5 records, or exactly 1 when any
		// user has 3 or more queued records.
		var interval = (maxCount >= MaxUnplayedCount) ? 1 : Random.Range(0, total / playableFishings.Count);

		Debug.LogFormat("WaitingFor User count:{0}, maxCount:{1}, interval:{2}", _waitingForPlayingFishingDataDic.Count, maxCount, interval);

		_fishingTimer.Start(interval);
	}

	public void OnStateUpdated ()
	{
		// State is read from the service here, and the timer is reset even while hidden or during
		// a scene change; only the avatar update is skipped in those cases.
		var state = FishingServiceGenerated.New().GetState();
		SetFishingTimer(state);

		if (_isShowing == false || SceneManager.Instance.isChanging) {
			return;
		}

		UpdateAvatars(state);
	}

	/// <summary>
	/// First sends away every avatar whose user is missing or expired in the new state. Then, in
	/// latest-expiry order, each active player gets a new or reused avatar entering a free slot,
	/// has a Leaving avatar turned around into a free slot, or only has its data refreshed.
	/// </summary>
	private void UpdateAvatars (FishingState state)
	{
		// 消えた人
		List<long> userIds = new List<long>();
		if (state.fishingPlayers != null) {
			foreach (var player in state.fishingPlayers) {
				if (player.IsExpired() == false) {
					userIds.Add(player.userId);
				}
			}
		}
		foreach (long userId in _teammateAvatars.Keys) {
			if (userIds.Contains(userId) == false) {
				_teammateAvatars[userId].Leave();
			}
		}

		// 追加された人
		if (state.fishingPlayers == null) {
			return;
		}
		state.fishingPlayers.Sort((FishingPlayerData a, FishingPlayerData b) => {
			return b.expiredAt.CompareTo(a.expiredAt);
		});
		foreach (var player in state.fishingPlayers) {
			if (player.IsExpired()) continue;

			var emptyAvatarPosition = GetEmptyAvatarPosition();
			FishingTeammateAvatar presentAvatar;
			bool holdsSlot = _teammateAvatars.TryGetValue(player.userId, out presentAvatar)
				&& presentAvatar.status != FishingAvatar.Status.Disabled
				&& presentAvatar.status != FishingAvatar.Status.Leaving;
			// With no free slot a player without one is skipped this update and tried again on a later one.
			if (emptyAvatarPosition == null && holdsSlot == false) continue;

			bool addTeammateAvatar = true;
			if (_teammateAvatars.ContainsKey(player.userId)) {
				var teammateAvatar = _teammateAvatars[player.userId];
				switch (teammateAvatar.status) {
				case FishingAvatar.Status.Disabled:
					addTeammateAvatar = true;
					break;
				case FishingAvatar.Status.Leaving:
					addTeammateAvatar = false;
					teammateAvatar.SetUp(player, emptyAvatarPosition, _fishingController);
					teammateAvatar.Enter();
					break;
				default:
					addTeammateAvatar = false;
					teammateAvatar.UpdatePlayer(player);
					break;
				}
			}

			// 今はいないが回ってくる人
			if (addTeammateAvatar) {
				var teammateAvatar = AddTeammateAvatar(player, emptyAvatarPosition);
				teammateAvatar.Enter();
			}
		}
	}

	/// <summary>
	/// A slot counts as used while its avatar is neither Disabled nor Leaving, so a leaving
	/// avatar's slot can be given out again. The first unused slot in list order is returned, or
	/// null with an error log.
	/// </summary>
	private FishingAvatarPosition GetEmptyAvatarPosition ()
	{
		List<FishingAvatarPosition> usedPositions = new List<FishingAvatarPosition>();
		foreach (var teammateAvatar in _teammateAvatars.Values) {
			if (teammateAvatar.status == FishingAvatar.Status.Disabled) continue;
			if (teammateAvatar.status == FishingAvatar.Status.Leaving) continue;
			usedPositions.Add(teammateAvatar.avatarPosition);
		}

		foreach (var position in positions) {
			if (usedPositions.Contains(position) == false) {
				return position;
			}
		}

		Debug.LogError("no empty position");
		return null;
	}

	/// <summary>
	/// PlayFishing and StopPlayFishing only gate whether CheckFishing hands out new records;
	/// catches already running go on.
	/// </summary>
	public void PlayFishing()
	{
		_isPlaying = true;
	}

	public void StopPlayFishing()
	{
		_isPlaying = false;
	}

	public void Show ()
	{
		_isShowing = true;
		transform.localPosition = _defaultPosition;
	}

	/// <summary>
	/// Moves the group to the hide offset and stops every avatar mid-catch; Check and UpdateAvatars
	/// do nothing until Show is called.
	/// </summary>
	public void Hide ()
	{
		_isShowing = false;
		transform.localPosition = _hidePosition;
		foreach (FishingTeammateAvatar teammateAvatar in _teammateAvatars.Values) {
			teammateAvatar.StopFishing();
		}
	}

	/// <summary>
	/// Clears the dictionary without releasing its avatars and drops the controller reference
	/// before the base Format.
	/// </summary>
	public override void Format()
	{
		Show();
		_fishingController = null;
		_teammateAvatars.Clear();
		base.Format();
	}
}
