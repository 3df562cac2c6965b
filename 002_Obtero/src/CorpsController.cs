/*
 * Drives the corps raid stage scene: it wires up the UI, enemy, ally, player avatar and action
 * controllers, polls the server on a timer, and runs the boss arrival, boss fight, boss departure
 * and minigame sequences. All shared flow goes through the CorpsState returned by
 * CorpsLogic.GetState(). Its corpsStageState gates the work: None allows enemy taps and polling,
 * Animating blocks both while a sequence runs, and Gaming marks a minigame in progress. A
 * once-per-second RepeatCheck drives remaining-time updates, boss expiry checks and polling.
 * Server refreshes go through UpdateInfo, whose success callback decides what runs next and
 * usually restarts the polling timer via OnUpdateInfo.
 */
using System.Collections;
using UnityEngine;

using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using Obtero.Logic;
using Obtero.Models.State;
using Obtero.Models.Data;

public class CorpsController : BaseScript
{
    /// <summary>
    /// Callback type used for every sequence-finished notification in this class; callers may pass
    /// null wherever it is optional.
    /// </summary>
    public delegate void CompleteDelegate();

    [SerializeField]
    private CorpsUIController _uiController;
    public CorpsUIController uiController
    {
        get { return _uiController; }
    }
    [SerializeField]
    private CorpsEnemyController _enemyController;
    public CorpsEnemyController enemyController
    {
        get { return _enemyController; }
    }
    [SerializeField]
    private CorpsAllyController _allyController;
    public CorpsAllyController allyController
    {
        get { return _allyController; }
    }
    [SerializeField]
    private CorpsPlayerAvatar _playerAvatar;
    public CorpsActionController actionController;
    [SerializeField]
    private CorpsCamera _camera;
    [SerializeField]
    private TeamEventFeverPointTxt _bossWarningTxt;
    [SerializeField]
    private EncountRaidTxt _encountBossTxt;
    [SerializeField]
    private CorpsBossCutin _bossCutin;
    [SerializeField]
    private CircleImpactEffect _circle;
    [SerializeField]
    private ColorObject _brokenGround;
    public UnityEngine.Camera avatarCamera { get { return _camera.avatarCamera; } }

    /// <summary>
    /// Seconds left on the polling timer when Pause ran, so Resume continues the same countdown
    /// instead of starting a full interval.
    /// </summary>
    private float _remainPollingInterval = 0;
    /// <summary>
    /// Counts down to the next server poll. It is stopped whenever a refresh or a blocking sequence
    /// starts, and restarted by OnUpdateInfo, Resume or a non-maintenance failure.
    /// </summary>
    private RealtimeIntervalTimer _pollingTimer = new RealtimeIntervalTimer();
    // True while the refresh started by an expired boss is in flight.
    private bool _isBossExpiredUpdating = false;

    /// <summary>
    /// Id of the enemy currently marked as target; -1 means none is selected.
    /// </summary>
    public long selectedEnemyId { get; set; }

    /// <summary>
    /// Raised when the player taps to attack but has less physical than the state requires; no
    /// attack starts in that case.
    /// </summary>
    public event CompleteDelegate onRecoveryPhysical;

    /// <summary>
    /// Must run before StartShow. The sub-controllers are set up first because the boss-only branch
    /// below reads the boss avatar from the enemy controller.
    /// </summary>
    public void Setup()
    {
        CorpsState state = CorpsLogic.GetState();

        _uiController.Setup(this);
        _enemyController.Setup(OnTapEnemy);
        _allyController.Setup();
        actionController.Setup(this, _enemyController, _allyController);
        _playerAvatar.Setup(state.player);
        _encountBossTxt.Setup(_camera);

        selectedEnemyId = -1;

        // boss only
        state.isFightingBoss = false;
        if (state.isBossOnly)
        {
            // gametop開始時すでにbossonlyの戦闘画面になるsetupの処理に追加する
            CorpsBossAvatar bossAvatar = _enemyController.bossAvatar;
            state.isFightingBoss = true;
            bossAvatar.StartFighting();
            _camera.ZoomIn(false, 0.65f, 0.1f);
            _playerAvatar.MoveToBoss(bossAvatar, 0.1f, false);
            _allyController.MoveToBoss(bossAvatar, 0.1f, false);
        }
        PlayBGM();
    }

    /// <summary>
    /// A state still in Gaming means a minigame was under way when the scene was set up, so the
    /// player walks to the saved target and the minigame starts again. Any other state returns the
    /// scene to idle and starts the one-second RepeatCheck loop.
    /// </summary>
    public void StartShow()
    {
        CorpsState state = CorpsLogic.GetState();

        if (state.corpsStageState == CorpsState.CorpsStageState.Gaming)
        {
            long enemyId = state.corpsInfo.teamCorpsRaidEnemy.id;
            CorpsEnemyAvatar enemyAvatar;
            if (_enemyController.enemyAvatars.TryGetValue(enemyId, out enemyAvatar))
            {
                _playerAvatar.MoveToEnemy(enemyAvatar, DoStartMinigame);
            }
            else
            {
                Debug.LogError("敵方不存在");
                DoStartMinigame();
            }
        }
        else
        {
            state.corpsStageState = CorpsState.CorpsStageState.None;
            uiController.Resume();
            OnUpdateInfo();
            // Cancelled first so that repeated StartShow calls never stack a second repeating
            // invoke.
            CancelInvoke("RepeatCheck");
            InvokeRepeating("RepeatCheck", 1, 1);
        }
    }

    /// <summary>
    /// Runs once per second. Remaining time is refreshed in every state except Gaming, but boss
    /// expiry and polling run only in None, so they never interrupt an animation or a minigame.
    /// </summary>
    private void RepeatCheck()
    {
        CorpsState state = CorpsLogic.GetState();
        
        if (IsDestroiedObject(this) || SceneManager.Instance.isChanging)
        {
            return;
        }
        if (state.corpsStageState != CorpsState.CorpsStageState.Gaming)
        {
            uiController.UpdateRemainTime();
        }

        if (state.corpsStageState != CorpsState.CorpsStageState.None)
        {
            return;
        }

        CheckHaveBossExpired();
        CheckPolling();
        uiController.RepeatCheck();
    }

    /// <summary>
    /// Polls only after the timer has run out and while ApplicationLogic reports no other execution
    /// in progress; otherwise it waits for the next tick.
    /// </summary>
    private void CheckPolling()
    {
        if (!_pollingTimer.CheckEnded() || ApplicationLogic.Instance.isDuringExecution)
        {
            return;
        }

        Debug.Log("check polling");
        UpdateInfo(OnUpdateInfo);
    }

    /// <summary>
    /// The timer is stopped first so that no poll fires while this request is pending. When
    /// reentryRequired is set, the stage is re-entered instead of refreshed, and showLoading is
    /// passed only to the plain refresh.
    /// </summary>
    private void UpdateInfo(CompleteDelegate onComplete, bool showLoading = false)
    {
        _pollingTimer.Stop();

        CorpsState state = CorpsLogic.GetState();
        if (state.reentryRequired == true)
        {
            CorpsLogic.Enter(() =>
            {
                UpdateInfoSuccess(onComplete);
            }, (Metadata meta) =>
            {
                UpdateInfoFailure(meta);
            });
        }
        else
        {
            CorpsLogic.UpdateInfo(() =>
            {
                UpdateInfoSuccess(onComplete);
            }, (Metadata meta) =>
            {
                UpdateInfoFailure(meta);
            }, showLoading);
        }
    }

    /// <summary>
    /// Callbacks are dropped if the object was destroyed or a scene change began while the request
    /// was pending.
    /// </summary>
    private void UpdateInfoSuccess(CompleteDelegate onComplete)
    {
        if (IsDestroiedObject(this) || SceneManager.Instance.isChanging)
        {
            return;
        }
        if (onComplete != null)
        {
            onComplete();
        }
    }

    /// <summary>
    /// When the failed request was the boss-expiry refresh, the Animating state and the stopped
    /// actions it set are undone here, because its success callback will never run.
    /// </summary>
    private void UpdateInfoFailure(Metadata metadata)
    {
        CorpsState state = CorpsLogic.GetState();
        
        if (IsDestroiedObject(this) || SceneManager.Instance.isChanging)
        {
            return;
        }
        if (_isBossExpiredUpdating)
        {
            _isBossExpiredUpdating = false;
            state.corpsStageState = CorpsState.CorpsStageState.None;
            actionController.isStopped = false;
        }
        CheckError(metadata);

        // Maintenance　エラー以外のエラーが起こると、ポーリングが再開される
        if(!(metadata.error != null && metadata.error.errorId == ErrorData.ErrorId.EventUnderMaintenance))
        {
            _pollingTimer.Start(state.pollingTimeInterval);
        }
    }

    /// <summary>
    /// Shared end point after a successful refresh: restart the poll countdown, let the UI redraw
    /// from the new state, and resume ambient actions.
    /// </summary>
    private void OnUpdateInfo()
    {
        CorpsState state = CorpsLogic.GetState();
        _pollingTimer.Start(state.pollingTimeInterval);
        _uiController.OnStateUpdated();
        actionController.Play();
    }

    /// <summary>
    /// Unlike Pause, this keeps no remaining time, so the next poll waits for a later OnUpdateInfo.
    /// </summary>
    public void StopGame()
    {
        _pollingTimer.Stop();
        actionController.StopAction();
    }

    /// <summary>
    /// Pause and Resume only hold the poll countdown and the action controller; the stage state is
    /// left to the caller.
    /// </summary>
    public void Pause()
    {
        _remainPollingInterval = _pollingTimer.GetRemainSeconds();
        _pollingTimer.Stop();
        actionController.isPuase = true;
    }

    public void Resume()
    {
        _pollingTimer.Start(_remainPollingInterval);
        actionController.isPuase = false;
    }

    // ボスの猛攻が出現するとき
    public void ShowBossFeverMaxAnimation(CompleteDelegate onComplete = null)
    {
        CorpsState state = CorpsLogic.GetState();

        ShieldManager.Instance.DisplayClearShield();
        state.corpsStageState = CorpsState.CorpsStageState.Animating;

        Pause();
        _bossWarningTxt.Show(() =>
        {
            state.corpsStageState = CorpsState.CorpsStageState.None;
            ShieldManager.Instance.HideClearShield();
            Resume();
            if (onComplete != null)
            {
                onComplete();
            }
        });
    }

    // 猛攻のように、ボスが登場する
    public void CheckHaveEncountedBoss(CompleteDelegate onComplete = null)
    {
        CorpsState state = CorpsLogic.GetState();
        if (!state.hasBossNow && state.bossEnemy != null)
        {
            // 猛攻に入った際の処理（Encount Boss、ボス落下）
            state.hasBossNow = true;
            StartCoroutine(CoEncountBoss(onComplete));
        }
        else
        {
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }

    /// <summary>
    /// The sequence runs in order: clear any enemy at the boss spot together with the allies,
    /// switch the music, show the encounter text, then drop the boss. Each wait polls a flag that
    /// the step's callback clears.
    /// </summary>
    IEnumerator CoEncountBoss(CompleteDelegate onComplete = null)
    {
        CorpsState state = CorpsLogic.GetState();

        ShieldManager.Instance.DisplayClearShield();
        state.corpsStageState = CorpsState.CorpsStageState.Animating;

        CorpsEnemyAvatar enemyAvatar = null;
        bool isPlaying = false;
        // Besides the landing spot, this also returns the enemy avatar standing there, if any;
        // that avatar is moved out with the allies.
        CorpsAvatarPosition bossPosition = _enemyController.GetBossPosition(out enemyAvatar);

        yield return null;

        if(enemyAvatar != null)
        {
            isPlaying = true;
            _allyController.MoveWithEnemy(enemyAvatar, delegate()
            {
                isPlaying = false;
            });
        }

        _allyController.BackToStartPoint(bossPosition);
        while (isPlaying)
        {
            yield return null;
        }

        // hasBossNow is already true at this point, so PlayBGM picks the boss track.
        PlayBGM();

        isPlaying = true;
        _encountBossTxt.Show(delegate()
        {
            isPlaying = false;
        });
        while (isPlaying)
        {
            yield return null;
        }

        // ボス落下
        BossFall(bossPosition, onComplete);
    }

    /// <summary>
    /// The boss avatar is placed 350 units above its landing spot and tweened down in 0.1 s. The
    /// landing effects and the final return to None all hang off the tween's completion.
    /// </summary>
    private void BossFall(CorpsAvatarPosition bossPosition, CompleteDelegate onComplete = null)
    {
        CorpsState state = CorpsLogic.GetState();
        _enemyController.AddEnemyAvatar(state.bossEnemy, bossPosition);
        CorpsBossAvatar bossAvatar = _enemyController.bossAvatar;
        Vector3 landPosition = bossAvatar.transform.localPosition;
        bossAvatar.transform.localPosition += new Vector3(0, 350f, 0);
        bossAvatar.Idle();

        HOTween.To(bossAvatar.transform, 0.1f, new TweenParms().Prop("localPosition", landPosition).OnComplete(delegate()
        {
            SoundManager.Instance.PlaySE(SeId.Land);

            // The crowd jump is delayed 0.3 s after touchdown through Invoke, which relies on the
            // method name AllJump.
            Invoke("AllJump", 0.3f);

            _camera.Shake(0.1f);
            // Turning the object off and back on restarts its on-enable behaviour, so the impact
            // effect replays even if it was still active from an earlier landing.
            _circle.gameObject.SetActive(false);
            _circle.gameObject.SetActive(true);

            // The alpha is set back to 1 before fading, because an earlier fade leaves it at 0.
            _brokenGround.alpha = 1;
            _brokenGround.gameObject.SetActive(true);
            _brokenGround.ChangeAlpha(0.0f, 1.0f, new System.Action(() =>
            {
                _brokenGround.gameObject.SetActive(false);
                bossAvatar.ShowTime();
                state.corpsStageState = CorpsState.CorpsStageState.None;
                ShieldManager.Instance.HideClearShield();
                if (onComplete != null)
                {
                    onComplete();
                }
            }));
        }));
    }

    private void AllJump()
    {
        _enemyController.AllJump();
        _allyController.AllJump();
        _playerAvatar.Jump();
    }

    /// <summary>
    /// Only a boss-only stage that is not yet fighting plays the intro; every other case just runs
    /// onComplete.
    /// </summary>
    public void CheckStartFightingWithBoss(CompleteDelegate onComplete = null)
    {
        CorpsState state = CorpsLogic.GetState();
        if (state.isBossOnly && !state.isFightingBoss)
        {
            StartCoroutine(CoStartFightingWithBoss(onComplete));
        }
        else
        {
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }

    /// <summary>
    /// The timeline after the cut-in is about 1.6 s: 1 s of looping shake and rumble, a 0.5 s zoom
    /// out, a 0.1 s rush to the boss, then a zoom out. isFightingBoss is set only at the end.
    /// </summary>
    IEnumerator CoStartFightingWithBoss(CompleteDelegate onComplete = null)
    {
        CorpsState state = CorpsLogic.GetState();
        CorpsBossAvatar bossAvatar = _enemyController.bossAvatar;

        // onComplete still runs here so the caller's chain does not stall when the boss data is
        // missing.
        if (bossAvatar == null || state.bossEnemy == null)
        {
            Debug.LogError("boss is null");
            if (onComplete != null)
            {
                onComplete();
            }
            yield break;
        }

        ShieldManager.Instance.DisplayClearShield();
        state.corpsStageState = CorpsState.CorpsStageState.Animating;

        _bossCutin.Show(state.bossEnemy.enemyData.characterId, state.bossEnemy.prepareBattleSerif);
        while (_bossCutin.IsPlaying)
        {
            yield return null;
        }
        
        _camera.ShakeLoop();
        SoundManager.Instance.PlayLoopSE(SeId.Seismic, 0);

        _allyController.TurnToEnemy(bossAvatar);
        _playerAvatar.Idle();
        _playerAvatar.TrunToPositon(bossAvatar.transform.position);

        yield return new WaitForSeconds(1.0f);
        SoundManager.Instance.StopLoopSE();
        _camera.ShakeStop();
        _camera.ZoomOut(0.5f);
        yield return new WaitForSeconds(0.5f);

        _camera.ZoomIn(true, 0.6f, 0.1f);
        bossAvatar.ResetDuelPosition();
        _playerAvatar.MoveToBoss(bossAvatar, 0.1f, true);
        _allyController.MoveToBoss(bossAvatar, 0.1f, true);
        yield return new WaitForSeconds(0.1f);
        _camera.ZoomOut(0.1f);
        
        state.isFightingBoss = true;
        bossAvatar.StartFighting();
        state.corpsStageState = CorpsState.CorpsStageState.None;
        ShieldManager.Instance.HideClearShield();
        if (onComplete != null)
        {
            onComplete();
        }
    }

    /// <summary>
    /// Called from RepeatCheck only in the None state. Switching to Animating keeps the next tick
    /// from starting a second refresh, and _isBossExpiredUpdating lets UpdateInfoFailure undo this
    /// if the request fails.
    /// </summary>
    public void CheckHaveBossExpired()
    {
        CorpsState state = CorpsLogic.GetState();
        CorpsBossAvatar bossAvatar = _enemyController.bossAvatar;

        if (state.hasBossNow && bossAvatar != null && bossAvatar.enemyData.IsExpired())
        {
            Debug.Log("boss expired");
            state.corpsStageState = CorpsState.CorpsStageState.Animating;

            _pollingTimer.Stop();
            actionController.StopAction();
            _isBossExpiredUpdating = true;
            // On success, the departure is played before returning to None, so polling and actions
            // resume only after the boss leaves.
            this.UpdateInfo(() =>
            {
                _isBossExpiredUpdating = false;
                CheckHaveBossLeft(()=>
                {
                    state.corpsStageState = CorpsState.CorpsStageState.None;

                    actionController.isStopped = false;
                    OnUpdateInfo();
                });
            }, true);
        }
        // Runs on every call, expired or not, so the boss timer display keeps ticking.
        if (_enemyController.bossAvatar != null)
        {
            _enemyController.bossAvatar.UpdateRemainTime();
        }
    }

    // ポーリングで見るとき
    public void CheckHaveBossLeft(CompleteDelegate onComplete = null)
    {
        StartCoroutine(CoBossLeave(onComplete));
    }

    /// <summary>
    /// The boss counts as gone when the server lists no boss or a boss whose id differs from the
    /// displayed avatar's. A missing avatar with a listed boss is not treated as a departure.
    /// </summary>
    IEnumerator CoBossLeave(CompleteDelegate onComplete)
    {
        CorpsState state = CorpsLogic.GetState();
        bool isPlaying = false;
        if (state.hasBossNow)
        {
            if (state.bossEnemy == null || (_enemyController.bossAvatar != null && state.bossEnemy.id != _enemyController.bossAvatar.enemyData.id))
            {
                state.hasBossNow = false;
                isPlaying = true;

                // An MVP recorded on the past raid means the boss was beaten: it runs away and the
                // MVP (the local player or an ally, by user id) is highlighted. Without one, the
                // boss simply leaves.
                bool gaveMvp = false;
                if (state.pastTeamCorpsRaid != null)
                {
                    gaveMvp = state.pastTeamCorpsRaid.mvpUserId.HasValue;
                }
                else
                {
                    Debug.LogWarning("no pastTeamCorpsRaid data, boss left");
                }
                if (gaveMvp)
                {
                    _enemyController.EnemyRunAway(_enemyController.bossAvatar, delegate ()
                    {
                        isPlaying = false;
                    });

                    long mvpId = state.pastTeamCorpsRaid.mvpUserId.Value;
                    if (mvpId == MyUserData.Instance.id)
                    {
                        _playerAvatar.ShowMVP();
                    }
                    else
                    {
                        _allyController.ShowMVP(mvpId);
                    }
                    // Cleared here so the check below sees that no boss avatar remains and resets
                    // the stage.
                    _enemyController.bossAvatar = null;
                }
                else
                {
                    _enemyController.BossLeave(delegate ()
                    {
                        isPlaying = false;
                    });
                }
            }
        }
        while (isPlaying) yield return 0;

        // hasBossNow may have just been cleared, so this switches back to the normal track.
        PlayBGM();

        // The stage is reset only after a real boss fight has ended with no boss avatar left;
        // otherwise onComplete runs once the departure finishes.
        if (state.isFightingBoss && _enemyController.bossAvatar == null)
        {
            state.isFightingBoss = false;
            isPlaying = true;
            StartCoroutine(CoStageRest(delegate()
            {
                isPlaying = false;
            }));
        }
        while (isPlaying) yield return 0;

        if (onComplete != null)
        {
            onComplete();
        }
    }

    // ボスが倒された・逃げた時、猛攻などの演出が終わった後に
    // ドロップアイテムのアニメーションが終わるのを待ってから開始するように変更
    IEnumerator CoStageRest(CompleteDelegate onComplete)
    {
        CorpsState state = CorpsLogic.GetState();

        ShieldManager.Instance.DisplayClearShield();
        state.corpsStageState = CorpsState.CorpsStageState.Animating;

        // ドロップアイテムアニメーションの終了
        float startTime = Time.realtimeSinceStartup;
        while (_enemyController.isDropItemPlaying)
        {
            // 5秒経っても終わらない場合はRESETする
            if (Time.realtimeSinceStartup - startTime > 5.0f)
            {
                Debug.LogError("Drop item animation is not been reset");
                _enemyController.isDropItemPlaying = false;
                break;
            }
            yield return 0;
        }

        _camera.Reset(0.5f);
        yield return new WaitForSeconds(0.5f);
        _playerAvatar.ReturnStartPoint();
        yield return StartCoroutine(_allyController.CoReturnStartPoint());
        yield return new WaitForSeconds(1.0f);

        state.corpsStageState = CorpsState.CorpsStageState.None;
        ShieldManager.Instance.HideClearShield();
        if (onComplete != null)
        {
            onComplete();
        }
    }

    /// <summary>
    /// Ignored unless the stage is None. The first tap on an enemy only selects it and walks the
    /// player over. A second tap on the selected enemy, or on the enemy at the player's current
    /// position, starts an attack.
    /// </summary>
    private void OnTapEnemy(CorpsEnemyAvatar enemyAvatar)
    {
        Debug.Log("On Tap Enemy");
        CorpsState state = CorpsLogic.GetState();
        if (state.corpsStageState != CorpsState.CorpsStageState.None)
        {
            return;
        }

        bool selectedWhenTap = false;
        // Read before the selection changes below, because SelectTarget would otherwise make every
        // tap look like a repeat tap.
        if(enemyAvatar.isSeleted || _playerAvatar.enemyPositionIndex == enemyAvatar.avatarPosition.index)
        {
            selectedWhenTap = true;
        }

        if (selectedEnemyId != enemyAvatar.enemyData.id &&
            _enemyController.enemyAvatars.ContainsKey(selectedEnemyId))
        {
            CorpsEnemyAvatar previousEnemy = enemyController.enemyAvatars[selectedEnemyId];
            previousEnemy.ClearTarget();
        }
        enemyAvatar.SelectTarget();
        selectedEnemyId = enemyAvatar.enemyData.id;

        _playerAvatar.MoveToEnemy(enemyAvatar, null);

        // The tapped enemy may already be gone on the server side; the selection is then dropped
        // so no attack starts on it.
        if (!state.HaveEnemy(enemyAvatar.enemyData.id))
        {
            _playerAvatar.attackingEnemy = null;
            selectedEnemyId = -1;
            return;
        }

        if (selectedWhenTap)
        {
            if (MyUserData.Instance.physical < state.needPhysical)
            {
                if (onRecoveryPhysical != null)
                {
                    onRecoveryPhysical();
                }
                return;
            }

            // The attack is locked in before the board opens: polling and the RepeatCheck loop
            // stop so that no refresh changes the state during the minigame.
            state.corpsStageState = CorpsState.CorpsStageState.Animating;
            actionController.StopAction();
            _pollingTimer.Stop();
            CancelInvoke("RepeatCheck");
            PlayExplanationBoard(StartMinigame);
        }
    }

    /// <summary>
    /// Expects _playerAvatar.attackingEnemy to be set; its data becomes the target stored in
    /// corpsInfo before the server prepare call.
    /// </summary>
    private void StartMinigame()
    {
        CorpsState state = CorpsLogic.GetState();
        state.corpsInfo.teamCorpsRaidEnemy = _playerAvatar.attackingEnemy.enemyData;
        CorpsLogic.PrepareStart(DoStartMinigame, HandleError);
    }

    /// <summary>
    /// Gaming is saved to the resume data so that StartShow can restart the minigame after a
    /// resume. On a restart the pauses and shield from the first start are still in effect, so they
    /// are skipped.
    /// </summary>
    private void DoStartMinigame()
    {
        CorpsState state = CorpsLogic.GetState();
        state.corpsStageState = CorpsState.CorpsStageState.Gaming;
        state.SaveResumeData();
        if(!state.restartMinigame)
        {
            _enemyController.Pause();
            _allyController.Pause();
            _uiController.Pause();
            _uiController.ShowAlphaShield();
        }
        _uiController.UpdatePhysical();
        CorpsLogic.StartMinigame(OnMinigameComplete);
    }

    /// <summary>
    /// A restart request skips the result handling and runs StartMinigame again one frame later.
    /// Otherwise the attacked avatar takes its post-battle life and a refresh with loading leads to
    /// AfterMinigameComplete.
    /// </summary>
    public void OnMinigameComplete()
    {
        CorpsState state = CorpsLogic.GetState();
        state.corpsStageState = CorpsState.CorpsStageState.Animating;
        _uiController.UpdateChanceAmuletAmount();

        if (state.restartMinigame)
        {
            StartCoroutine(RestartMinigame());
            return;
        }

        PlayBGM();

        _uiController.HideAlphaShield();
        CorpsEnemyAvatar enemyAvatar = _playerAvatar.attackingEnemy;
        if (enemyAvatar != null)
        {
            enemyAvatar.enemyData = state.corpsInfo.afterTeamCorpsRaidEnemy;
            enemyAvatar.UpdateLife(enemyAvatar.enemyData.remainLife);
        }
        else
        {
            Debug.LogError("enemy avatar is null in player action");
        }

        UpdateInfo(AfterMinigameComplete, true);
    }

    private IEnumerator RestartMinigame()
    {
        yield return 0;
        StartMinigame();
    }

    private void AfterMinigameComplete()
    {
        StartCoroutine(CoAfterMinigameComplete());
    }

    /// <summary>
    /// A target missing from the refreshed enemy list was defeated or has left: a normal enemy runs
    /// away and a boss goes through the departure path. The stage is still Animating when StartShow
    /// runs, so StartShow goes back to idle and restarts polling.
    /// </summary>
    IEnumerator CoAfterMinigameComplete()
    {
        CorpsState state = CorpsLogic.GetState();
        CorpsEnemyAvatar enemyAvatar = _playerAvatar.attackingEnemy;
        if (enemyAvatar == null)
        {
            Debug.LogError("enemy avatar is null in player action");
            _allyController.Resume();
            _enemyController.Resume();
            StartShow();
            yield break;
        }

        long enemyId = enemyAvatar.enemyData.id;

        _playerAvatar.Idle();
        bool isPlaying = false;
        // The lookup matches by id in the list filled by the refresh that just finished.
        TeamCorpsRaidEnemyData enemyData = state.corpsEnemies.Find((TeamCorpsRaidEnemyData e) => { return e.id == enemyId; });
        if (enemyData != null)
        {
            enemyAvatar.UpdateLife(enemyData.remainLife, true);
        }
        else
        {
            isPlaying = true;
            if (!enemyAvatar.enemyData.IsBoss())
            {
                _enemyController.EnemyRunAway(enemyAvatar, delegate ()
                {
                    isPlaying = false;
                });
            }
            else
            {
                CheckHaveBossLeft(delegate ()
                {
                    isPlaying = false;
                });
            }
        }
        while (isPlaying) yield return 0;

        _enemyController.Resume();
        _allyController.Resume();
        actionController.isStopped = false;
        yield return 0;
        StartShow();
    }

    /// <summary>
    /// The minigame explanation is shown once per event, and it is marked read as soon as it opens.
    /// When it was already read, onComplete runs straight away. state.eventId must hold a value.
    /// </summary>
    private void PlayExplanationBoard(ExplanationBoardScene.CompleteDelegate onComplete)
    {
        CorpsState state = CorpsLogic.GetState();
        int eventId = state.eventId.Value;
        TutorialManager.Explanation type = TutorialManager.Explanation.MinigameCorps;
        bool isRead = TutorialManager.Instance.HasReadExplanation(eventId, type);

        if (!isRead)
        {
            ExplanationBoardScene.SceneParam param = new ExplanationBoardScene.SceneParam(type, onComplete);
            ExplanationBoardScene.Open(param);
            TutorialManager.Instance.ReadExplanation(eventId, type);
        }
        else
        {
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }

    /// <summary>
    /// Generic error handling is used only for errors that CheckError did not handle.
    /// </summary>
    private void HandleError(Metadata meta)
    {
        if (!CheckError(meta))
        {
            SystemMessageManager.Instance.HandleError(meta);
        }
    }

    /// <summary>
    /// Returns true when the error was handled. A missing error returns false. A boss-expired or
    /// enemy-destroyed error ends the attack the same way a finished minigame does; other errors go
    /// to CorpsLogic.CheckError.
    /// </summary>
    public bool CheckError(Metadata meta)
    {
        if (meta.error == null)
        {
            return false;
        }

        switch (meta.error.errorId)
        {
            case ErrorData.ErrorId.CorpsBossExpired:
            case ErrorData.ErrorId.CorpsEnemyDestroyed:
                
                CorpsState state = CorpsLogic.GetState();
                state.corpsStageState = CorpsState.CorpsStageState.Animating;

                _pollingTimer.Stop();

                // During a restart the flag is cleared first. The dialog's Ok then calls
                // OnMinigameComplete, which now takes the normal result path instead of restarting
                // again.
                if (state.restartMinigame)
                {
                    state.restartMinigame = false;
                    SystemMessageManager.Instance.OpenDialog("", meta.message, SystemMessageManager.DialogButtonType.Ok, OnMinigameComplete);
                }
                else
                {
                    UpdateInfo(AfterMinigameComplete, true);
                }
                break;

            default:
                return CorpsLogic.CheckError(meta);
        }
        return true;
    }

    /// <summary>
    /// Picks the boss track whenever state.hasBossNow is set, so callers invoke it again after that
    /// flag changes.
    /// </summary>
    public void PlayBGM()
    {
        CorpsState state = CorpsLogic.GetState();
        BgmId bgmId = (state.hasBossNow) ? BgmId.CorpsBoss : BgmId.Corps;
        SoundManager.Instance.PlayBGM(bgmId);
    }

    /// <summary>
    /// Stops the RepeatCheck loop along with the base cleanup, so no ticks run against a torn-down
    /// scene.
    /// </summary>
    public override void Format()
    {
        base.Format();
        CancelInvoke("RepeatCheck");
    }
}
