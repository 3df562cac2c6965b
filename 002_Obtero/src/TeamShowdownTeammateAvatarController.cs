/*
 * Seats teammate avatars in a fixed, ordered set of slots and keeps them in step with the shared
 * showdown state. SetUp fills the slots once. After that, OnStateUpdated compares the ally list
 * with the avatar dictionary: absent allies are sent away, and others are updated in place or
 * entered into a free slot. RepeatCheck runs from outside at intervals. It sends expired idle
 * avatars away and, while PlayBatting has raised the playing flag and the randomized batting timer
 * has run out, hands a batch of playable actions to idle avatars. SetUp must run before
 * OnStateUpdated or RepeatCheck, because the batting timer reads the showdown controller's polling
 * timer.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Beltelio;
using Beltelio.Scene;
using Obtero.Models.State;

public class TeamShowdownTeammateAvatarController : BaseScript
{
	/// <summary>
	/// Assumed spacing, in seconds, between RepeatCheck calls; CheckPlayAnimation uses it to
	/// estimate how many checks remain.
	/// </summary>
	private const float _checkInterval = 1f;
	public delegate void CompleteDelegate();

	[SerializeField] private List<TeamShowdownAllyAvatarPosition> _positions = new List<TeamShowdownAllyAvatarPosition>();
	public List<TeamShowdownAllyAvatarPosition> positions { get { return _positions; } }

	[SerializeField] private TeamShowdownTeammateAvatar _teammateAvatarPrefab = null;
	/// <summary>
	/// Keyed by user id. Entries stay after an avatar leaves, so a returning teammate can reuse its
	/// instance.
	/// </summary>
	private Dictionary<long, TeamShowdownTeammateAvatar> _teammateAvatars = new Dictionary<long, TeamShowdownTeammateAvatar>();
	private TeamShowdownController _showdownController = null;
	/// <summary>
	/// Holds the random delay until the next batch of actions is handed out.
	/// </summary>
	private RealtimeIntervalTimer _battingTimer = new RealtimeIntervalTimer ();
	private CompleteDelegate _onUpdateBattlePoint = null;
	private bool _isPlaying = false;
	public bool isPlaying { get { return _isPlaying;} }

	/// <summary>
	/// The controller is stored before SetBattingTimer runs, because that method reads its polling
	/// timer.
	/// </summary>
	public void SetUp(TeamShowdownController teamShowdownController, CompleteDelegate onUpdateBattlePoint) {
		_showdownController = teamShowdownController;
		_onUpdateBattlePoint = onUpdateBattlePoint;
		TeamShowdownState state = TeamShowdownLogic.GetState ();

		// アバターのリセット
		foreach (TeamShowdownTeammateAvatar avatar in _teammateAvatars.Values) {
			// Entries are not removed from the dictionary here. AddTeammateAvatar below reuses any
			// instance that still reads as non-null, or clones a new one.
			if (avatar != null) {
				avatar.Release ();
			}
		}

		// ポジションの設定
		int positionIndex = 0;
		SetBattingTimer ();

		// The state's own list is sorted in place, latest expiredAt first. For example, 300, 100,
		// 200 becomes 300, 200, 100, so the ally with expiredAt 300 gets slot 0.
		var allies = state.showdownAllies;
		if (allies != null) {
			// 新しく加入した人を前にしたいので、ID順とかでためたあと、expiredAt 新しい順でもう一回回す。
			allies.Sort ((a, b) =>
			{
				return b.expiredAt.CompareTo (a.expiredAt);
			});
			// Slots are handed out in list order. positionIndex advances only for allies that are
			// not expired, and the loop stops with an error once every slot is used.
			foreach (var ally in allies) {
				// メンバー追加
				if (positionIndex >= positions.Count) {
					Debug.LogError ("players are too many: " + allies.Count);
					break;
				}
				if (ally.IsExpired ()) {
					continue;
				}
				TeamShowdownTeammateAvatar avatar = AddTeammateAvatar (ally, positions [positionIndex++]);
				avatar.Stand (true);
			}
		}
	}

	/// <summary>
	/// Creates the avatar only when the id is absent or its entry reads as null. Setup runs on
	/// every call with the new slot and the callback, and the stored instance is returned.
	/// </summary>
	private TeamShowdownTeammateAvatar AddTeammateAvatar(Obtero.Models.Data.ShowdownAllyData player, TeamShowdownAvatarPosition avatarPosition) {
		// インスタンス作成
		if (!_teammateAvatars.ContainsKey (player.userId) || _teammateAvatars[player.userId] == null) {
			// The clone is parented here with unit scale and zero local position.
			var avatar = Beltelio.Util.ObjectUtil.CloneGameObject<TeamShowdownTeammateAvatar>(_teammateAvatarPrefab, base.transform);
			avatar.transform.parent = base.transform;
			avatar.transform.localScale = Vector3.one;
			avatar.transform.localPosition = Vector3.zero;
			_teammateAvatars [player.userId] = avatar;
		}
		// 初期化処理
		_teammateAvatars [player.userId].Setup(player, avatarPosition, _showdownController, OnUpdateBattlePoint);

		return _teammateAvatars [player.userId];
	}

	public void PlayRandomCheer() {
		foreach (var avatar in _teammateAvatars.Values) {
			if (avatar != null && avatar.status == TeamShowdownTeammateAvatar.Status.Idle) {
				// A random delay of 0 to 1 second staggers the cheers, so idle avatars do not all
				// cheer in the same frame.
				avatar.DelayCheer (Random.Range (0.0f, 1.0f));
			}
		}
	}

	// アバターから呼ばれる
	private void OnUpdateBattlePoint() {
		if (_onUpdateBattlePoint != null) { _onUpdateBattlePoint.Invoke ();}
	}

	/// <summary>
	/// Stops the timer when no action is playable; otherwise it re-arms the timer with a random
	/// delay.
	/// </summary>
	private void SetBattingTimer() {
		TeamShowdownState state = TeamShowdownLogic.GetState ();
		var playableActions = state.GetPlayableShowdownActions ();
		if (playableActions == null || playableActions.Count == 0) {
			_battingTimer.Stop ();
			return;
		}

		// 残り時間/プレー数 をランダムでアバターの行動時間をセットする
		float endTime = _showdownController.pollingTimer.GetRemainSeconds();
		// For example, 30 seconds left and 5 actions gives a delay picked from 0 to 6 seconds, so
		// the plays spread across the remaining time.
		float playAnimTime = Random.Range (0.0f, endTime / playableActions.Count);
		_battingTimer.Start (playAnimTime);
	}

	// 定期的に来る
	public void RepeatCheck() {
		// 削除されてもコールバックは呼ばれる
		if (IsDestroiedObject (this) || SceneManager.Instance.isChanging) {
			return;
		}

		// Expiry is checked before actions are handed out on each tick.
		CheckExpiredPlayer ();
		CheckPlayAnimation ();
	}

	// 情報更新をしない人の期限を確認
	private void CheckExpiredPlayer() {
		// Only Idle avatars are checked, so an avatar that is playing or entering is not sent away
		// mid-action.
		foreach (var avatar in _teammateAvatars.Values) {
			if (avatar.status != TeamShowdownTeammateAvatar.Status.Idle) {
				continue;
			}
			if (avatar.playerData.IsExpired ()) {
				avatar.Leave (null);
			}
		}
	}

	// プレーさせる タイマーが切れたら ランダムで設定時間をいい感じに返す
	private void CheckPlayAnimation() {
		// Does nothing until PlayBatting has set the flag and the random delay has elapsed.
		if (!_isPlaying || !_battingTimer.CheckEnded ()) {
			return;
		}

		TeamShowdownState state = TeamShowdownLogic.GetState ();
		List<Obtero.Models.Data.UserShowdownActionData> playableActions = state.GetPlayableShowdownActions();
		if (playableActions.Count == 0) {
			return;
		}

		bool iswork = state.IsTeamworkTime ();

		// Sets the batch size so the actions are spread over the checks that remain. For example,
		// 10 actions with 20 seconds left gives ceil(10/20) = 1 per check. With 4 seconds left it
		// gives ceil(10/4) = 3.
		int changeCount = Mathf.CeilToInt(playableActions.Count / (_showdownController.pollingTimer.GetRemainSeconds() / _checkInterval));
		int checkNum = 0;
		foreach (var action in playableActions) {
			TeamShowdownTeammateAvatar avatar;
			if (_teammateAvatars.TryGetValue(action.userId, out avatar)) {
				// An Idle avatar takes the action, which is marked Playing.
				switch (avatar.status) {
					case TeamShowdownTeammateAvatar.Status.Idle:
						action.playingStatus = Obtero.Models.Data.UserShowdownActionData.PlayingStatus.Playing;
						avatar.PlayAction(action, iswork);
					break;

					// Busy avatars skip the counter increment, so they neither use up the batch
					// nor change the action's status.
					case TeamShowdownTeammateAvatar.Status.Playing:
					case TeamShowdownTeammateAvatar.Status.Entering:
						Debug.Log("TeamShowdownTeammateAvatar suspended. status:" + avatar.status);
						continue;

					// Any other status, or an action with no matching avatar, marks the action
					// Skipped; that consumes one slot of the batch.
					default:
						action.playingStatus = Obtero.Models.Data.UserShowdownActionData.PlayingStatus.Skipped;
					break;
				}
			} else {
				action.playingStatus = Obtero.Models.Data.UserShowdownActionData.PlayingStatus.Skipped;
			}

			if ((++checkNum) >= changeCount) {
				break;
			}
		}

		// 時間更新
		SetBattingTimer ();
	}

	/// <summary>
	/// Re-arms the timer, then reconciles the avatars with the new ally list. This is skipped while
	/// a scene change is in progress.
	/// </summary>
	public void OnStateUpdated() {
		// シーン切り替え中なら更新しない
		if (SceneManager.Instance.isChanging) {
			return;
		}

		SetBattingTimer ();

		TeamShowdownState state = TeamShowdownLogic.GetState ();
		UpdateAvatars(state.showdownAllies);
	}

	private void UpdateAvatars(List<Obtero.Models.Data.ShowdownAllyData> showdownAllies) {
		// サーバからアバターの取得
		var newIds = new List<long> ();
		// Collects the ids of allies that are not expired. A null list sends every avatar away.
		if (showdownAllies != null) {
			foreach (Obtero.Models.Data.ShowdownAllyData ally in showdownAllies) {
				if (ally.IsExpired()) {
					continue;
				}
				newIds.Add (ally.userId);
			}
		}

		// アバターの削除
		foreach (long userId in _teammateAvatars.Keys) {
			// Leave is called for each avatar whose id is absent, whatever its current status.
			if (!newIds.Contains (userId)) {
				_teammateAvatars[userId].Leave (null);
			}
		}

		// アバターの追加と更新
		if (showdownAllies == null) {
			return;
		}

		// 新しく来た人を前にしたいので、ID順とかでためたあと、expiredAt 新しい順でもう一回回す
		showdownAllies.Sort ((a, b) => {
			// Sorting before the loop gives the latest expiredAt first pick of the free slots, as
			// in SetUp.
			return b.expiredAt.CompareTo (a.expiredAt);
		});

		foreach (Obtero.Models.Data.ShowdownAllyData ally in showdownAllies) {
			if (ally.IsExpired ()) {
				continue;
			}

			// Looks up a free slot before checking for an existing avatar; a known teammate that
			// still holds a slot is updated even when every slot is taken.
			TeamShowdownAvatarPosition position = GetEmptyAvatarPosition();
			TeamShowdownTeammateAvatar current;
			// An avatar that is not Disabled or Leaving already occupies a slot. It is kept even
			// when no slot is free.
			bool holdsPosition = _teammateAvatars.TryGetValue(ally.userId, out current)
				&& current.status != TeamShowdownTeammateAvatar.Status.Disabled
				&& current.status != TeamShowdownTeammateAvatar.Status.Leaving;
			// 場所がもういっぱいで空いてなかったらスキップ。
			if (position == null && !holdsPosition) {
				// Past this check, position is non-null whenever the ally is new, Disabled or
				// Leaving. Only the update branch can run with it null, and that branch ignores
				// position.
				continue;
			}

			// アバター情報の追加
			bool addAvatar = true;

			// Disabled means AddTeammateAvatar re-Setups the instance and it enters. Leaving means
			// it turns back into the free slot. Any other status only refreshes the player data.
			if (_teammateAvatars.ContainsKey(ally.userId)) {
				TeamShowdownTeammateAvatar.Status status = _teammateAvatars[ally.userId].status;
				switch (status) {
					case TeamShowdownTeammateAvatar.Status.Disabled: // 新しいやつはあとでAddTeammateAvatarつくってくれる。
						addAvatar = true;
						break;

					case TeamShowdownTeammateAvatar.Status.Leaving:
						addAvatar = false;
						TeamShowdownTeammateAvatar removingAvatar = _teammateAvatars[ally.userId];
						removingAvatar.Setup(ally, position, _showdownController, OnUpdateBattlePoint);
						removingAvatar.Enter(null);
						break;

					default:
						addAvatar = false;
						_teammateAvatars[ally.userId].UpdatePlayer(ally);
						break;
				}
			}

			// New allies and Disabled avatars go through AddTeammateAvatar, then enter.
			if (addAvatar) {
				var avatar = AddTeammateAvatar(ally, position);
				avatar.Enter(null);
			}
		}
	}

	/// <summary>
	/// Returns the first slot, in list order, that no avatar holds; it returns null when all are
	/// taken.
	/// </summary>
	private TeamShowdownAvatarPosition GetEmptyAvatarPosition() {
		// 使われているポジションを抽出
		var usingPositions = GetUsingPosition();
		foreach (TeamShowdownAllyAvatarPosition position in positions) {
			if (!usingPositions.Contains (position)) {
				return position;
			}
		}

		return null;
	}

	/// <summary>
	/// Only avatars that are not Disabled or Leaving count as holding a slot.
	/// </summary>
	public List<TeamShowdownAvatarPosition> GetUsingPosition() {
		var usingPositions = new List<TeamShowdownAvatarPosition>();
		foreach (var avatar in _teammateAvatars.Values) {
			if (avatar.status != TeamShowdownTeammateAvatar.Status.Disabled && avatar.status != TeamShowdownTeammateAvatar.Status.Leaving) {
				usingPositions.Add (avatar.avatarPosition);
			}
		}

		return usingPositions;
	}

	/*
	 * 演出
	 */
	public void PlayBatting() {
		// Opens the gate checked by CheckPlayAnimation.
		_isPlaying = true;
	}

	public void StopBatting() {
		_isPlaying = false;
	}

	/// <summary>
	/// Starting by string name lets StopCoroutine(string) find and stop the previous run, so each
	/// call restarts the sequence.
	/// </summary>
	public void PlayEnjoy() {
		StopCoroutine ("CoPlayEnjoy");
		StartCoroutine ("CoPlayEnjoy");
	}

	private IEnumerator CoPlayEnjoy() {
		var first  = new List<TeamShowdownTeammateAvatar> ();
		var second = new List<TeamShowdownTeammateAvatar> ();
		foreach (var avatar in _teammateAvatars.Values) {
			if (avatar == null) {
				continue;
			}
			// Even slot indexes form the first wave and odd ones the second. For example, slots 0,
			// 2, 4 play before 1, 3.
			if (avatar.avatarPosition.index % 2 == 0) {
				first.Add (avatar);
			} else {
				second.Add (avatar);
			}
		}

		first.Sort ((a, b) => {
			return a.avatarPosition.index.CompareTo (b.avatarPosition.index);
		});
		second.Sort ((a, b) => {
			return a.avatarPosition.index.CompareTo (b.avatarPosition.index);
		});

		// Gap in seconds between the two waves.
		float delay = 0.3f;

		foreach (var avatar in first) {
			avatar.Enjoy ();
		}
		yield return new WaitForSeconds (delay);
		foreach (var avatar in second) {
			avatar.Enjoy ();
		}
	}

	/// <summary>
	/// Stopping the coroutine first drops a pending second wave before each avatar stops.
	/// </summary>
	public void StopEnjoy() {
		StopCoroutine ("CoPlayEnjoy");
		foreach (var avatar in _teammateAvatars.Values) {
			if (avatar != null) {
				avatar.StopEnjoy ();
			}
		}
	}

	public void SkipThenPause() {
		foreach (var avatar in _teammateAvatars.Values) {
			if (avatar != null) {
				avatar.SkipThenPause ();
			}
		}
	}

	public void Resume() {
		foreach (var avatar in _teammateAvatars.Values) {
			if (avatar != null) {
				avatar.Resume ();
			}
		}
	}

	/// <summary>
	/// Drops the references so the delegate and controller are not kept after destruction.
	/// </summary>
	public override void OnDestroy() {
		base.OnDestroy ();

		_showdownController = null;
		_onUpdateBattlePoint = null;
	}
}
