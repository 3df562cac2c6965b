/*
 * Base for battle avatars. It moves the transform with linear HOTween tweens whose time is
 * distance divided by speed in parent-local space, and picks one of four facings from the move
 * vector. It also runs an optional random "wait action" timer while the avatar is idle. Setup must
 * run first, because it caches the transform and position that every move reads and registers
 * Release for scene changes. Subclasses supply clips through the empty virtual hooks and free
 * pooled objects in ReleasePoolingObject, while Update derives z from the local position.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Beltelio;

public class CorpsAvatar : Beltelio.Scene.BaseScript {
    public delegate void CompleteDelegate();

    /// <summary>
    /// Speed in units per second, so a distance of 200 takes 200/400 = 0.5s.
    /// </summary>
    private const float _movingSpeed = 400f;

    public bool isMoving { get; set; }

    protected virtual float movingSpeed {
        get {
            return _movingSpeed;
        }
    }

    protected BaseAvatarAnimation _baseAvatarAnimation;

    [SerializeField]
    protected Transform _avatarContainer;

    protected Transform _cacheTransform;

    private bool _isWaitActionPlaying;

    [System.NonSerialized]
    public CorpsAvatarPosition avatarPosition;

    /// <summary>
    /// Removing before adding keeps exactly one registration when a pooled avatar is set up again.
    /// </summary>
    protected void Setup(CorpsAvatarPosition avatarPosition)
    {
        SceneManager.Instance.RemoveOnStartChangeScene(Release);
        SceneManager.Instance.AddOnStartChangeScene(Release);

        _cacheTransform = transform;
        this.avatarPosition = avatarPosition;
        _cacheTransform.position = avatarPosition.transform.position;
        _cacheTransform.localScale = avatarPosition.transform.localScale;
        isMoving = false;
    }

    /// <summary>
    /// A lower target gives a Front facing and a higher or equal one gives Back; a current x
    /// greater than the target's gives Left. For example, moving from (100,50) to (0,0) gives
    /// FrontLeft. Without an animation the call returns and onComplete never fires.
    /// </summary>
    public void MoveToTarget(Vector3 targetPosition, CompleteDelegate onComplete = null, float? time = null)
    {
        if (_baseAvatarAnimation == null) {
            Debug.LogWarning("_baseAvatarAnimation is null");
            return;
        }

        isMoving = true;

        StopRandomWaitAction();
        Run();
        if (_cacheTransform.position.y > targetPosition.y) {
            _baseAvatarAnimation.direction = _cacheTransform.position.x > targetPosition.x ? BaseAvatarAnimation.Direction.FrontLeft : BaseAvatarAnimation.Direction.FrontRight;
        } else {
            _baseAvatarAnimation.direction = _cacheTransform.position.x > targetPosition.x ? BaseAvatarAnimation.Direction.BackLeft : BaseAvatarAnimation.Direction.BackRight;
        }

        // Vector2 compares only x and y, so the z written by Update does not lengthen the trip.
        var distance = Vector2.Distance(_cacheTransform.localPosition, _cacheTransform.parent.InverseTransformPoint(targetPosition));
        var tweenTime = distance / movingSpeed;
        if (time.HasValue) {
            tweenTime = time.Value;
        }

        // Killing first means a new move replaces any running tween instead of fighting it.
        HOTween.Kill(_cacheTransform);
        HOTween.To(_cacheTransform, tweenTime, new TweenParms().
            Prop("position", targetPosition).
            Ease(EaseType.Linear).
            OnComplete(() => {
                isMoving = false;
                if (onComplete != null) {
                    onComplete();
                }
            })
        );
    }

    /// <summary>
    /// Activates the object even when there is no animation, and then completes at once.
    /// </summary>
    public virtual void Enter(CompleteDelegate onComplete = null)
    {
        gameObject.SetActive(true);

        if (_baseAvatarAnimation == null) {
            if (onComplete != null) {
                onComplete();
            }
            return;
        }

        // Entering always faces front, choosing left or right by the position's x.
        _baseAvatarAnimation.direction = _cacheTransform.position.x > avatarPosition.transform.position.x ? BaseAvatarAnimation.Direction.FrontLeft : BaseAvatarAnimation.Direction.FrontRight;
        Run();
        var distance = Vector2.Distance(_cacheTransform.localPosition, _cacheTransform.parent.InverseTransformPoint(avatarPosition.transform.position));
        var tweenTime = distance / movingSpeed;

        HOTween.Kill(_cacheTransform);
        HOTween.To(_cacheTransform, tweenTime, new TweenParms().
            Prop("position", avatarPosition.transform.position).
            Ease(EaseType.Linear).
            OnComplete(() => {
                if (onComplete != null) {
                    onComplete();
                }
            })
        );
    }

    /// <summary>
    /// Keeps the current front or back facing and only flips left or right toward the gate.
    /// </summary>
    public virtual void Leave(CompleteDelegate onComplete = null)
    {
        if (_baseAvatarAnimation == null) {
            if (onComplete != null) {
                onComplete();
            }
            return;
        }

        StopRandomWaitAction();

        if (_baseAvatarAnimation.direction == BaseAvatarAnimation.Direction.FrontLeft
            || _baseAvatarAnimation.direction == BaseAvatarAnimation.Direction.FrontRight)
        {
            _baseAvatarAnimation.direction = _cacheTransform.position.x > avatarPosition.gatePoint.position.x ? BaseAvatarAnimation.Direction.FrontLeft : BaseAvatarAnimation.Direction.FrontRight;
        } else {
            _baseAvatarAnimation.direction = _cacheTransform.position.x > avatarPosition.gatePoint.position.x ? BaseAvatarAnimation.Direction.BackLeft : BaseAvatarAnimation.Direction.BackRight;
        }
        Run();

        // The avatar keeps its current y and runs horizontally to the gate's x, with z forced to
        // 0.
        var targetPosition = new Vector3(avatarPosition.gatePoint.position.x, _cacheTransform.position.y, 0);
        var distance = Vector2.Distance(_cacheTransform.localPosition, _cacheTransform.parent.InverseTransformPoint(targetPosition));
        var time = distance / movingSpeed;

        HOTween.Kill(_cacheTransform);
        HOTween.To(_cacheTransform, time, new TweenParms().
            Prop("position", targetPosition).
            Ease(EaseType.Linear).
            OnComplete(() => {
                if (onComplete != null) {
                    onComplete();
                }
            })
        );
    }

    /// <summary>
    /// The object is pooled and hidden only outside a scene change and while an animation exists.
    /// The field is always cleared, so later null checks stop subclass actions and a second call
    /// does no pooling.
    /// </summary>
    public virtual void Release()
    {
        SceneManager.Instance.RemoveOnStartChangeScene(Release);
        
        if (!SceneManager.Instance.isChanging && _baseAvatarAnimation != null) {
            _baseAvatarAnimation.Release();
            gameObject.SetActive(false);
            ReleasePoolingObject();
        }

        StopRandomWaitAction();
        StopCoroutine("CoJump");
        _baseAvatarAnimation = null;
    }

    protected virtual void ReleasePoolingObject()
    {

    }

    public virtual void Idle()
    {
        if (_baseAvatarAnimation == null) {
            Debug.LogWarning("_baseAvatarAnimation is null");
            return;
        }

        IdleAnimation();
        isMoving = false;
    }

    protected virtual void IdleAnimation()
    {
    }

    protected virtual void Run()
    {
    }

    public virtual void Reset()
    {
        Idle();
    }

    public virtual void JumpAnimation()
    {
    }

    /// <summary>
    /// Uses the same facing rule as MoveToTarget but does not move.
    /// </summary>
    public void TrunToPositon(Vector3 targetPosition)
    {
        if (_cacheTransform.position.y > targetPosition.y) {
            _baseAvatarAnimation.direction = _cacheTransform.position.x > targetPosition.x ? BaseAvatarAnimation.Direction.FrontLeft : BaseAvatarAnimation.Direction.FrontRight;
        } else {
            _baseAvatarAnimation.direction = _cacheTransform.position.x > targetPosition.x ? BaseAvatarAnimation.Direction.BackLeft : BaseAvatarAnimation.Direction.BackRight;
        }
    }

    public void Jump()
    {
        StartCoroutine("CoJump");
    }

    /// <summary>
    /// Stops early if another clip started, detected by a change in lastAnimationName, so it never
    /// overrides it. Otherwise it returns to the stand clip when the jump clip ends.
    /// </summary>
    private IEnumerator CoJump()
    {
        if (_baseAvatarAnimation == null) {
            yield break;
        }

        JumpAnimation();

        var lastAnimationName = _baseAvatarAnimation.lastAnimationName;
        while (_baseAvatarAnimation.isPlaying) {
            if (lastAnimationName != _baseAvatarAnimation.lastAnimationName) {
                yield break;
            }
            yield return 0;
        }
        IdleAnimation();
    }

    /// <summary>
    /// The first check comes after 2–7s. CheckRandomWaitAction then reschedules itself every 4–9s
    /// until StopRandomWaitAction cancels it. Subclasses can veto this through
    /// CanPlayRandomWaitAction.
    /// </summary>
    public void PlayRandomWaitAction()
    {
        var time = UnityEngine.Random.Range(2f, 7f);

        _isWaitActionPlaying = false;
        CancelInvoke("CheckRandomWaitAction");
        if (CanPlayRandomWaitAction()) {
            Invoke("CheckRandomWaitAction", time);
        }
    }

    public void StopRandomWaitAction()
    {
        _isWaitActionPlaying = false;
        CancelInvoke("CheckRandomWaitAction");
        StopCoroutine("PlayWaitAction");
    }

    private void CheckRandomWaitAction()
    {
        float time = UnityEngine.Random.Range(4f, 9f);

        // A check is skipped while moving or while a wait action is already playing, but it still
        // reschedules.
        if (!_isWaitActionPlaying && !isMoving) {
            StartCoroutine("PlayWaitAction");
        }

        Invoke("CheckRandomWaitAction", time);
    }

    /// <summary>
    /// The flag stays set while the cheer clip plays, and is cleared if another clip interrupts or
    /// when the clip ends.
    /// </summary>
    private IEnumerator PlayWaitAction()
    {
        if (_baseAvatarAnimation == null) {
            yield break;
        }

        _isWaitActionPlaying = true;

        WaitActionAnimation();

        var lastAnimationName = _baseAvatarAnimation.lastAnimationName;
        while (_baseAvatarAnimation.isPlaying) {
            if (lastAnimationName != _baseAvatarAnimation.lastAnimationName) {
                _isWaitActionPlaying = false;
                yield break;
            }

            yield return 0;
        }

        _isWaitActionPlaying = false;
        IdleAnimation();
    }

    public virtual void WaitActionAnimation()
    {
    }

    public virtual bool CanPlayRandomWaitAction()
    {
        return true;
    }

    public void Pause()
    {
        StopRandomWaitAction();
    }

    /// <summary>
    /// z is y + x/1000. For example, local (200,50) gives z = 50.2, so with equal y a larger x gets
    /// a slightly larger z.
    /// </summary>
    public void Update()
    {
        var pos = transform.localPosition.y + transform.localPosition.x / 1000;
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, pos);
    }

    /// <summary>
    /// Stops the wait timer and any jump when the script is formatted.
    /// </summary>
    protected virtual void FormatAnimation()
    {
        StopRandomWaitAction();
        StopCoroutine("CoJump");
    }

    public override void Format()
    {
        base.Format();

        FormatAnimation();
    }
}
