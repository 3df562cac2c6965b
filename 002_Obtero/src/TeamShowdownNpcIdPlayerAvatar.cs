/*
 * Drives an NPC rival avatar in team showdown. It borrows an NpcAvatarAnimation from the pool,
 * parents it under the avatar container, and moves the avatar's transform with HOTween tweens
 * while switching animations. SetUp must run first: it loads the animation, derives the gate-based
 * points used by Enter, and sets the dark shadow particles' render target. Enter, Ready and Leave
 * each tween the transform toward a point, then idle or call back. Random pitching runs from a
 * once-per-second poll that starts a coroutine. Most animation calls are guarded by a null check,
 * because Release hands the animation back to the pool and drops the reference.
 */
using System.Collections;
using Holoville.HOTween;
using Obtero.Common;
using Obtero.Models;
using Obtero.Models.Data;
using UnityEngine;
using Color = UnityEngine.Color;

public class TeamShowdownNpcIdPlayerAvatar : TeamShowdownRivalAvatar
{
    /// <summary>
    /// Units per second for the final run in CoEnter; the duration is distance divided by this, so
    /// a 500-unit gap takes 0.5 seconds.
    /// </summary>
    private const float Speed = 1000;

    /// <summary>
    /// Offset added to the gate's local position to get the point CoEnter shuttles to; a gate at
    /// (200, 0, 0) gives (-700, 0, 0).
    /// </summary>
    private static readonly Vector3 ScreenLeftOutPosition = new Vector3(-900, 0, 0);
    /// <summary>
    /// Holds the dark shadow particle system; SetUp ties its render order to the slot's depth
    /// widget.
    /// </summary>
    [SerializeField] private RenderQueueAdjuster _darkShadowEffect;

    private Vector3 _initPosition;
    private Vector3 _returnPosition;
    /// <summary>
    /// Idle pose used by Idle and DelayCheer, fixed to the team showdown stand.
    /// </summary>
    private NpcAvatarAnimation.AnimationName _npcIdleAnimationName { get { return NpcAvatarAnimation.AnimationName.TeamShowdownStand; } }

    private NpcAvatarAnimation _npcAvatarAnimation;
    private ParticleSystem _darkShadow;
    /// <summary>
    /// The CoReady enumerator currently running, kept so a new Ready call can stop it; CoReady
    /// clears it once its move finishes.
    /// </summary>
    private IEnumerator _coReady;

    /// <summary>
    /// Fetches the particle system from the serialized effect on first use and caches it.
    /// </summary>
    private ParticleSystem darkShadow
    {
        get
        {
            return _darkShadow ?? (_darkShadow = _darkShadowEffect.GetComponent<ParticleSystem>());
        }
    }

    /// <summary>
    /// Reports not playing when no animation is held, so the wait loop in CoPlayPitching ends at
    /// once after Release.
    /// </summary>
    protected override bool isAnimationPlaying
    {
        get
        {
            if (!CanContinuePlayAction()) return false;

            return _npcAvatarAnimation != null && _npcAvatarAnimation.isPlaying;
        }
    }

    /// <summary>
    /// The player argument is not used; the NPC data builds the animation before the gate positions
    /// are read.
    /// </summary>
    public override void SetUp(ShowdownOpponentData player, ShowdownNpcOpponentData npcIdPlayer, TeamShowdownAvatarPosition avatarPosition, TeamShowdownController battleController)
    {
        Setup(battleController, avatarPosition);
        UpdateNpcIdPlayer(npcIdPlayer, false);

        _initPosition = avatarPosition.gatePoint.localPosition;
        // The return point is in the same local space as the gate, so CoMove can tween between the
        // two points with localPosition.
        _returnPosition = _initPosition + ScreenLeftOutPosition;

        _darkShadowEffect.targetWidget = avatarPosition.avatarDepth;

        PlayParticalEffect();
    }

    /// <summary>
    /// Activates the object even when there is nothing to animate, and reports completion at once
    /// in that case.
    /// </summary>
    public override void Enter(CompleteDelegate onComplete = null)
    {
        gameObject.SetActive(true);

        if (_npcAvatarAnimation == null)
        {
            if (onComplete != null)
                onComplete();
            return;
        }

        // Stops any tween still moving this transform so it does not compete with the entry
        // tweens.
        HOTween.Kill(_cacheTransform);

        if (_npcAvatarAnimation == null)
        {
            if (onComplete != null)
                onComplete();
            return;
        }

        // Faces left when the avatar is right of its slot in world space, otherwise right.
        _npcAvatarAnimation.direction = _cacheTransform.position.x > avatarPosition.transform.position.x ? BaseAvatarAnimation.Direction.FrontLeft : BaseAvatarAnimation.Direction.FrontRight;
        _npcAvatarAnimation.Play(NpcAvatarAnimation.AnimationName.Run);

        StartCoroutine(CoEnter(onComplete));
    }

    /// <summary>
    /// Hides the shadow, then shuttles between the offscreen point and the gate four times at 0.5
    /// seconds each, waiting for each Move to finish. It then runs straight to the slot at Speed,
    /// idles and restarts the shadow.
    /// </summary>
    private IEnumerator CoEnter(CompleteDelegate onComplete)
    {
        HideLevelEffect();

        yield return Move(0.5f, _returnPosition, avatarPosition.transform.localScale);
        yield return Move(0.5f, _initPosition, avatarPosition.transform.localScale);
        yield return Move(0.5f, _returnPosition, avatarPosition.transform.localScale);
        yield return Move(0.5f, _initPosition, avatarPosition.transform.localScale);

        // Distance is measured in the parent's local space, where Speed applies; 750 local units
        // gives a 0.75-second tween.
        var distance = Vector3.Distance(_cacheTransform.localPosition, _cacheTransform.parent.InverseTransformPoint(avatarPosition.transform.position));
        float Duration = distance / Speed;

        _npcAvatarAnimation.direction = _cacheTransform.position.x > avatarPosition.transform.position.x ? BaseAvatarAnimation.Direction.FrontLeft : BaseAvatarAnimation.Direction.FrontRight;
        var tweener = HOTween.To(_cacheTransform, Duration, new TweenParms()
            .Prop("position", avatarPosition.transform.position)
            .Prop("localScale", avatarPosition.transform.localScale)
            .Ease(EaseType.Linear));

        // Polls once per frame until the world-position tween reports complete.
        while (!tweener.isComplete)
            yield return new WaitForEndOfFrame();

        _npcAvatarAnimation.ClearReplaceMateial();
        Idle();

        PlayParticalEffect();

        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// Only stores the NPC data; unlike SetUp it does not rebuild the animation.
    /// </summary>
    public override void SetData(ShowdownOpponentData player, ShowdownNpcOpponentData npc)
    {
        npcPlayerData = npc;
    }

    public override void Ready(CompleteDelegate onComplete = null)
    {
        // Ends a CoReady already running, along with its move tween.
        if (_coReady != null)
        {
            StopCoroutine(_coReady);
            HOTween.Kill(_cacheTransform);
        }
        _coReady = CoReady(onComplete);
        StartCoroutine(_coReady);
    }

    private IEnumerator CoReady(CompleteDelegate onComplete)
    {
        // Ends without calling onComplete during a scene change or when no animation is loaded.
        if (SceneManager.Instance.isChanging || _npcAvatarAnimation == null)
            yield break;

        // Requires avatarPosition to be a TeamShowdownRivalAvatarPosition, or the cast throws.
        var playPosition = ((TeamShowdownRivalAvatarPosition)avatarPosition).playPosition;

        // Skips the run when the avatar already sits exactly at the play position and scale.
        if (_cacheTransform.position != playPosition.position || _cacheTransform.localScale != playPosition.localScale)
        {
            _npcAvatarAnimation.Play(NpcAvatarAnimation.AnimationName.Run);
            _npcAvatarAnimation.direction = _cacheTransform.position.x > playPosition.position.x ? BaseAvatarAnimation.Direction.FrontLeft : BaseAvatarAnimation.Direction.FrontRight;

            var targetPosition = _cacheTransform.parent.InverseTransformPoint(playPosition.position);
            var distance = (_cacheTransform.localPosition - targetPosition).magnitude;
            // Time is local distance over _movingSpeed; the wait below reuses this time instead of
            // polling the tween.
            var time = distance / _movingSpeed;
            HOTween.To(_cacheTransform, time, new TweenParms()
                .Prop("position", playPosition.position)
                .Prop("localScale", playPosition.localScale));

            yield return new WaitForSeconds(time);
        }

        // Cleared before Idle so a later Ready call does not try to stop a coroutine that has
        // already finished.
        _coReady = null;
        Idle();

        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// Shows Stand, then after a random delay DelayCheer returns the avatar to the idle pose;
    /// isTeamwork is not used.
    /// </summary>
    public override void PlayCheer(bool isTeamwork)
    {
        if (_npcAvatarAnimation != null)
            _npcAvatarAnimation.Play(NpcAvatarAnimation.AnimationName.Stand);

        // The delay is drawn between 0.7 seconds and the slot index.
        var time = UnityEngine.Random.Range(0.7f, avatarPosition.index);
        Invoke("DelayCheer", time);
    }

    void DelayCheer()
    {
        if (_npcAvatarAnimation != null)
            _npcAvatarAnimation.Play(_npcIdleAnimationName);
    }

    /// <summary>
    /// Shows the ready-wait pose unless a routine is already playing, schedules the first routine 2
    /// to 4 seconds out, and polls once per second. The earlier poll is cancelled first, so only
    /// one poll runs.
    /// </summary>
    public override void PlayRandomPitching(bool isTeamwork)
    {
        if (!_isPlayingPitching && _npcAvatarAnimation != null)
            _npcAvatarAnimation.Play(NpcAvatarAnimation.AnimationName.PitchingReadyWait);
        _nextRandomPitching = Time.realtimeSinceStartup + UnityEngine.Random.Range(2.0f, 4.0f);
        CancelInvoke("CheckRandomPitching");
        InvokeRepeating("CheckRandomPitching", 1.0f, 1.0f);
    }

    /// <summary>
    /// Stops the poll and any routine in progress and clears the flag, so the next
    /// PlayRandomPitching starts fresh.
    /// </summary>
    public override void StopRandomPitching()
    {
        CancelInvoke("CheckRandomPitching");
        if (_coPitching != null)
        {
            StopCoroutine(_coPitching);
            _coPitching = null;
        }
        _isPlayingPitching = false;
    }

    /// <summary>
    /// Runs each second and starts a routine only when the scheduled time has passed and none is
    /// playing. It sets the next time 4 to 7 seconds later: at 10.0 with a draw of 5.5, the next
    /// routine starts on the first check at or after 15.5.
    /// </summary>
    void CheckRandomPitching()
    {
        if (Time.realtimeSinceStartup < _nextRandomPitching)
            return;

        if (_isPlayingPitching)
            return;

        _nextRandomPitching = Time.realtimeSinceStartup + UnityEngine.Random.Range(4.0f, 7.0f);
        _coPitching = CoPlayPitching();
        StartCoroutine(_coPitching);
    }

    /// <summary>
    /// Plays the pitcher routine, waits frame by frame until it stops, then returns to the
    /// ready-wait pose.
    /// </summary>
    IEnumerator CoPlayPitching()
    {
        if (!CanContinuePlayAction())
            yield break;

        _isPlayingPitching = true;
        if (_npcAvatarAnimation != null)
            _npcAvatarAnimation.Play(NpcAvatarAnimation.AnimationName.PitcherRoutine);

        while (isAnimationPlaying)
            yield return 0;

        if (_npcAvatarAnimation != null)
            _npcAvatarAnimation.Play(NpcAvatarAnimation.AnimationName.PitchingReadyWait);
        _isPlayingPitching = false;
    }

    /// <summary>
    /// Returns the started coroutine so CoEnter can yield on it until the tween ends.
    /// </summary>
    private Coroutine Move(float duration, Vector3 targetPosition, Vector3 targetScale)
    {
        return StartCoroutine(CoMove(duration, targetPosition, targetScale));
    }

    private System.Collections.IEnumerator CoMove(float duration, Vector3 targetPosition, Vector3 targetScale)
    {
        // Compares local x, matching the localPosition tween below.
        _npcAvatarAnimation.direction = _cacheTransform.localPosition.x > targetPosition.x ? BaseAvatarAnimation.Direction.FrontLeft : BaseAvatarAnimation.Direction.FrontRight;

        var tweener = HOTween.To(_cacheTransform, duration, new TweenParms()
            .Prop("localPosition", targetPosition)
            .Prop("localScale", targetScale)
            .Ease(EaseType.Linear));
        while (!tweener.isComplete)
            yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Level and flag are ignored; any call restarts the dark shadow particles.
    /// </summary>
    public override void PlayLevelEffect(int level, bool isLevelUp = true)
    {
        PlayParticalEffect();
    }

    public override void HideLevelEffect()
    {
        base.HideLevelEffect();
        darkShadow.gameObject.SetActive(false);
    }

    /// <summary>
    /// After the base hide, stops pitching, resets the position and shows the idle pose.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        StopRandomPitching();

        ResetPosition();
        Idle();
    }

    public override void Pause()
    {
        base.Pause();
        if (_npcAvatarAnimation != null)
        {
            _npcAvatarAnimation.StopAutoWink();
            _npcAvatarAnimation.Pause();
        }

        // Freezes the shadow with emission off; Resume restarts it from a cleared state, so the
        // particles frozen here are discarded.
        darkShadow.Pause();
        var e = darkShadow.emission;
        e.enabled = false;
    }

    public override void Resume()
    {
        base.Resume();
        if (_npcAvatarAnimation != null)
        {
            _npcAvatarAnimation.Resume();
            _npcAvatarAnimation.StartAutoWink();
        }

        PlayParticalEffect();
    }

    public override void Reset()
    {
        base.Reset();
        Idle();
    }

    /// <summary>
    /// Returns the animation to the pool except during a scene change, but drops the reference in
    /// both cases, so later calls see null.
    /// </summary>
    public override void Release()
    {
        base.Release();

        if (!SceneManager.Instance.isChanging && _npcAvatarAnimation != null)
        {
            _npcAvatarAnimation.Release();
            PoolingManager.Instance.ReleasePoolingObject(_npcAvatarAnimation);
        }
        _npcAvatarAnimation = null;

        npcPlayerData = null;
    }

    public override void Format()
    {
        base.Format();
        StopRandomPitching();
    }

    /// <summary>
    /// Logs and returns when no animation is loaded; with resetDirection set, faces the slot's
    /// direction before playing the idle pose.
    /// </summary>
    public override void Idle(bool resetDirection = true)
    {
        if (_npcAvatarAnimation == null)
        {
            Debug.LogWarning("_npcAvatarAnimation is null");
            return;
        }

        if (resetDirection)
            _npcAvatarAnimation.direction = avatarPosition.direction;
        _npcAvatarAnimation.Play(_npcIdleAnimationName);
    }

    protected override bool CanContinuePlayAction()
    {
        return _npcAvatarAnimation != null;
    }

    /// <summary>
    /// Runs back toward the gate facing away, at _movingSpeed over the local distance, and first
    /// kills any running tween on the transform.
    /// </summary>
    public override void Leave(CompleteDelegate onComplete = null)
    {
        if (_npcAvatarAnimation == null)
        {
            if (onComplete != null)
                onComplete();
            return;
        }

        // Back-left when the avatar is right of the gate in world space, otherwise back-right.
        _npcAvatarAnimation.direction = _cacheTransform.position.x > avatarPosition.gatePoint.position.x
                                                     ? BaseAvatarAnimation.Direction.BackLeft
                                                     : BaseAvatarAnimation.Direction.BackRight;
        _npcAvatarAnimation.Play(NpcAvatarAnimation.AnimationName.Run);

        var distance = Vector3.Distance(_cacheTransform.localPosition, _cacheTransform.parent.InverseTransformPoint(avatarPosition.gatePoint.position));
        var time = distance / _movingSpeed;

        HOTween.Kill(_cacheTransform);
        HOTween.To(_cacheTransform, time, new TweenParms()
            .Prop("position", avatarPosition.gatePoint.position)
            .Prop("localScale", avatarPosition.gatePoint.localScale)
            .Ease(EaseType.Linear)
            .OnComplete(delegate
            {
                if (onComplete != null)
                {
                    _npcAvatarAnimation.Release();
                    onComplete();
                }
            }));
    }

    /// <summary>
    /// Stores the data, builds animation data from it, and triggers the level effect; the level
    /// value does not change that effect.
    /// </summary>
    private void UpdateNpcIdPlayer(ShowdownNpcOpponentData player, bool isShowLevelUp = true)
    {
        npcPlayerData = player;
        var animationData = new NpcAvatarAnimationData(player);
        UpdateNpcAvatarAnimationData(animationData);
        PlayLevelEffect(npcPlayerData.showdownPlayerStatus.level, isShowLevelUp);
    }

    /// <summary>
    /// Takes an NpcAvatarAnimation from the pool only when none is held, parenting it to the
    /// container at unit scale and zero offset. Every call then loads the new data into it, so a
    /// later update reuses the held instance.
    /// </summary>
    private void UpdateNpcAvatarAnimationData(NpcAvatarAnimationData animationData)
    {
        if (_npcAvatarAnimation == null)
        {
            _npcAvatarAnimation = PoolingManager.Instance.GetPoolingObject<NpcAvatarAnimation>();
            _npcAvatarAnimation.transform.parent = _avatarContainer;
            _npcAvatarAnimation.transform.localScale = Vector3.one;
            _npcAvatarAnimation.transform.localPosition = Vector3.zero;
        }

        _npcAvatarAnimation.SetUp(animationData, null);
        // Keeps the animation's render order tied to the slot's depth widget, as SetUp does for
        // the shadow.
        _npcAvatarAnimation.renderQueueAdjuster.targetWidget = avatarPosition.avatarDepth;
    }

    /// <summary>
    /// Plays any named animation when one is loaded and does nothing otherwise.
    /// </summary>
    public void PlayNpc(NpcAvatarAnimation.AnimationName animationName)
    {
        if (_npcAvatarAnimation != null)
        {
            Debug.LogWarning("Playing Animation: " + animationName);
            _npcAvatarAnimation.Play(animationName);
        }
    }

    /// <summary>
    /// Activates the shadow, turns emission on, discards existing particles and plays from the
    /// start.
    /// </summary>
    private void PlayParticalEffect()
    {
        darkShadow.gameObject.SetActive(true);
        var e = darkShadow.emission;
        e.enabled = true;
        darkShadow.Clear();
        darkShadow.Play();
    }
}
