/*
 * Keeps one pooled ally avatar for each unexpired duel player, puts each in a free slot from the
 * serialized position list, and replays those players' actions over the polling window. Setup
 * releases old avatars, schedules the action timer and starts a coroutine that places avatars one
 * per frame. It counts pending setups until each avatar's callback reports back. OnStateUpdated
 * reconciles the avatar dictionary with fresh DuelLogic state, sending off avatars of gone or
 * expired players and bringing in new ones. Once PlayAction has been called, RepeatCheck plays
 * queued user actions on idle avatars in batches sized to finish before the polling timer runs
 * out.
 */
using System.Collections;
using System.Collections.Generic;
using Beltelio.Scene;
using Obtero.Models.Data;
using UnityEngine;

public class DuelAllyController : BaseScript {
    [SerializeField]
    private List<DuelAvatarPosition> _positions;

    /// <summary>
    /// Seconds per action check; CheckUserAction divides the remaining polling seconds by it to get
    /// how many checks are left.
    /// </summary>
    private const float _checkInterval = 1f;
    private bool _isPlaying = false;

    public bool isPlaying { get { return _isPlaying; } }

    private DuelController _duelController;

    /// <summary>
    /// Keyed by player userId; entries for avatars that are already leaving stay here, so a
    /// returning player can reclaim them.
    /// </summary>
    private Dictionary<long, DuelAllyAvatar> _allyAvatars = new Dictionary<long, DuelAllyAvatar>();
    public System.Collections.Generic.Dictionary<long, DuelAllyAvatar> allyAvatars
    {
        get { return _allyAvatars; }
    }

    private RealtimeIntervalTimer _actionTimer = new RealtimeIntervalTimer();

    /// <summary>
    /// Raised before each avatar Setup and lowered by the completion callback passed in
    /// AddAllyAvatar, so isSetupFinished turns true once every started setup has reported back.
    /// </summary>
    private int _setupCount = 0;
    public bool isSetupFinished { get { return _setupCount <= 0; } }

    public void Setup(DuelController duelController) {
        _duelController = duelController;
        // Avatars from an earlier setup are released first; their dictionary entries are kept and
        // may be reused by AddAllyAvatar.
        foreach (var avatar in _allyAvatars.Values) {
            if (avatar != null) {
                avatar.Release();
            }
        }
        SetActionTimer();
        StartCoroutine(SetupAvatars());
    }

    private IEnumerator SetupAvatars() {
        var state = DuelLogic.GetState();
        _setupCount = 0;
        var players = state.duelPlayers;
        if (players != null) {
            // Latest expiry first, so the players staying longest get slots when there are fewer
            // slots than players; expiredAt 10, 30, 20 is placed as 30, 20, 10.
            players.Sort((a, b) => {
                return b.expiredAt.CompareTo(a.expiredAt);
            });

            for (var playerIndex = 0; playerIndex < players.Count; playerIndex++) {
                var player = players[playerIndex];
                // The slot is only claimed after the checks, so an expired player that is skipped
                // leaves it free for the next one.
                var position = GetEmptyPosition();
                if (player.IsExpired() || position == null) {
                    continue;
                }
                // Counted before AddAllyAvatar because the callback it registers lowers the count.
                _setupCount++;
                var ally = AddAllyAvatar(player, position);
                position.isUsed = true;
                ally.Idle();
                ally.SetupAnimation();
                // Waits one frame between avatars to spread the setup work.
                yield return 0;
            }
        }
    }

    private DuelAllyAvatar AddAllyAvatar(DuelPlayerData player, DuelAvatarPosition avatarPosition) {
        // Reuses the stored avatar when the key holds a non-null one; otherwise takes one from the
        // pool and resets its transform under this controller.
        if (!_allyAvatars.ContainsKey(player.userId) || _allyAvatars[player.userId] == null) {
            var avatar = Beltelio.Singleton<PoolingManager>.Instance.GetPoolingObject<DuelAllyAvatar> ();
            avatar.transform.parent = transform;
            avatar.transform.localScale = Vector3.one;
            avatar.transform.localPosition = Vector3.zero;
            _allyAvatars[player.userId] = avatar;
        }
        _allyAvatars[player.userId].Setup(player, avatarPosition, _duelController, () => {
            _setupCount--;
        });
        return _allyAvatars[player.userId];
    }

    public void OnStateUpdated() {
        // Ignores updates while a scene change is in progress.
        if (Beltelio.Singleton<SceneManager>.Instance.isChanging) {
            return;
        }
        SetActionTimer();
        UpdateAvatars();
    }

    private void UpdateAvatars() {
        var state = DuelLogic.GetState();
        var players = state.duelPlayers;
        if (players == null) {
            return;
        }
        players.Sort((a, b) => {
            return b.expiredAt.CompareTo(a.expiredAt);
        });

        // Holds the ids of players whose IsExpired is false; avatars whose id is not in it are
        // sent off below.
        var expiredPlayerIds = new List<long>();
        var removePlayerIds = new List<long>();

        foreach (var player in players) {
            if (!player.IsExpired()) {
                expiredPlayerIds.Add(player.userId);
            }
        }

        // Removal waits for the next loop because changing a Dictionary while enumerating its keys
        // throws.
        foreach (var playerId in _allyAvatars.Keys) {
            if (!expiredPlayerIds.Contains(playerId)) {
                var ally = _allyAvatars[playerId];
                // Avatars already Leaving or Disabled are skipped, so they stay in the dictionary
                // and are not sent off twice.
                if (ally.status != DuelAllyAvatar.Status.Leaving && ally.status != DuelAllyAvatar.Status.Disabled) {
                    // Frees the slot for new players, then plays the avatar's first animation and
                    // asks the duel controller whether the NPC can come back with it before the
                    // avatar leaves.
                    ally.avatarPosition.isUsed = false;
                    removePlayerIds.Add(playerId);

                    ally.StopDuelAnimation();
                    ally.firstAniamtion.Play();
                    _duelController.CheckCanNpcBack(ally.firstAniamtion, ally.firstAvatarIndex);

                    ally.transform.parent = transform;

                    ally.Leave();
                }
            }
        }

        foreach (var playerId in removePlayerIds) {
            _allyAvatars.Remove(playerId);
        }

        for (var i = 0; i < players.Count; i++ ) {
            var player = players[i];

            if (player.IsExpired()) {
                continue;
            }

            var position = GetEmptyPosition();
            // A player with no free slot is skipped only if it has no avatar yet; an existing
            // avatar keeps its slot.
            if (position == null && !_allyAvatars.ContainsKey(player.userId)) {
                continue;
            }

            var isCreateNewAvatar = true;
            if (_allyAvatars.ContainsKey(player.userId)) {
                var ally = _allyAvatars[player.userId];
                switch (ally.status) {
                    // A disabled avatar is rebuilt through AddAllyAvatar below, which reuses the
                    // stored object.
                    case DuelAllyAvatar.Status.Disabled:
                        isCreateNewAvatar = true;
                        break;
                    // A player whose avatar was leaving is brought back into a new slot; without a
                    // free slot the avatar keeps leaving. This path passes no callback, so
                    // _setupCount is not touched.
                    case DuelAllyAvatar.Status.Leaving:
                        isCreateNewAvatar = false;
                        if (position == null) {
                            break;
                        }
                        position.isUsed = true;
                        ally.Setup(player, position, _duelController);
                        ally.Enter();
                        break;
                    default:
                        isCreateNewAvatar = false;
                        ally.UpdatePlayer(player);
                        break;
                }
            }

            // New or disabled avatars need a free slot; they are counted as in SetupAvatars and
            // enter instead of idling.
            if (isCreateNewAvatar && position != null) {
                _setupCount++;
                position.isUsed = true;
                var ally = AddAllyAvatar(player, position);
                ally.Enter();
            }
        }
    }

    /// <summary>
    /// Returns the first unused slot in list order, or null when every slot is taken.
    /// </summary>
    private DuelAvatarPosition GetEmptyPosition() {
        for (var i = 0; i < _positions.Count; i++) {
            var position = _positions[i];
            if (!position.isUsed) {
                return position;
            }
        }
        return null;
    }

    public void Stand() {
        foreach (var avatar in _allyAvatars.Values) {
            avatar.Stand();
        }
    }

    public void TurnToPositon(Vector3 targetPosition) {
        foreach (var avatar in _allyAvatars.Values) {
            avatar.TurnToPositon(targetPosition);
        }
    }

    public override void Format() {
        // Only forgets the avatars and the controller; it does not release them.
        _allyAvatars.Clear();
        _duelController = null;
        base.Format();
    }

    public void RepeatCheck() {
        // Returns early when this object is destroyed or the scene is changing.
        if (Beltelio.Scene.BaseScript.IsDestroiedObject(this) || Beltelio.Singleton<SceneManager>.Instance.isChanging) {
            return;
        }
        CheckUserAction();
    }

    private void SetActionTimer() {
        var state = DuelLogic.GetState();
        var userActions = state.GetPlayableUserActions();
        // With no playable actions the timer is stopped and no start time is drawn.
        if (userActions == null || userActions.Count == 0) {
            _actionTimer.Stop();
            return;
        }
        // The next check is delayed by a random time of up to an even share of the polling time
        // left: 30 seconds left and 3 actions gives a delay between 0 and 10 seconds.
        var remainTime = _duelController.pollingTimer.GetRemainSeconds();
        var maxInterval = remainTime / userActions.Count;
        var startTime = UnityEngine.Random.Range(0f, maxInterval);

        _actionTimer.Start(startTime);
    }

    private void CheckUserAction() {
        // Does nothing until PlayAction is called, and nothing after StopAction.
        if (!_isPlaying) {
            return;
        }
        if (!_actionTimer.CheckEnded()) {
            return;
        }
        var state = DuelLogic.GetState();
        var userActions = state.GetPlayableUserActions();
        if (userActions.Count == 0) {
            return;
        }
        // Actions per check, rounded up so all of them fit in the checks left: 6 actions with 4
        // seconds left gives ceil(6 / 4) = 2.
        var actionCount = Mathf.CeilToInt(userActions.Count / (_duelController.pollingTimer.GetRemainSeconds() / _checkInterval));
        var playCount = 0;
        foreach (var userAction in userActions) {
            DuelAllyAvatar ally = null;
            if (_allyAvatars.TryGetValue(userAction.userId, out ally)) {
                // Idle avatars play the action; Playing or Entering ones leave it pending and do
                // not count toward the batch; any other status, or no avatar, marks it Skipped and
                // counts.
                switch (ally.status) {
                    case DuelAllyAvatar.Status.Idle:
                        userAction.playingStatus = UserDuelActionData.PlayingStatus.Playing;
                        ally.PlayAction(userAction);
                        break;
                    case DuelAllyAvatar.Status.Playing:
                    case DuelAllyAvatar.Status.Entering:
                        continue;
                    default:
                        userAction.playingStatus = UserDuelActionData.PlayingStatus.Skipped;
                        break;
                }
            } else {
                userAction.playingStatus = UserDuelActionData.PlayingStatus.Skipped;
            }
            playCount++;
            if (playCount >= actionCount) {
                break;
            }
        }

        // Reschedules with a new random delay based on the current remaining time.
        SetActionTimer();
    }

    public void PlayAction() {
        _isPlaying = true;
    }

    public void StopAction() {
        _isPlaying = false;
    }
}
