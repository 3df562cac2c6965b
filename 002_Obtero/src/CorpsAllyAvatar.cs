/*
 * Drives one ally figure in a corps battle. Setup places it at a CorpsAvatarPosition, and from
 * there it runs in from the gate and out to it, walks to an enemy's duel spot, plays a two-stage
 * batting attack and pops up the points it earned. The status field decides which moves are
 * accepted. Enter takes only Idle or Leaving, and MoveToEnemy and MoveToBoss refuse Disabled and
 * Leaving. The animation object comes from a pool and lives in the base-class field, so most entry
 * points first check it for null. Release returns it, together with this avatar, to the pool.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Beltelio;
using Obtero.Models.Data;

public class CorpsAllyAvatar : CorpsAvatar {
    /// <summary>
    /// Idle is set by Idle(), Attacking on reaching an enemy, Playing while the attack coroutine
    /// runs, Entering and Leaving while a run tween is active, and Disabled by Release.
    /// </summary>
    public enum Status {
        Disabled,
        Idle,
        Attacking,
        Playing,
        Entering,
        Leaving
    }

    [SerializeField]
    private UILabel _name;

    [SerializeField]
    private Transform _nameRoot;

    [SerializeField]
    private NumberImage _gotBattlePoint;

    [SerializeField]
    private Transform _gotBattlePointRoot;

    [SerializeField]
    private Transform _mvpText;

    /// <summary>
    /// These are rest positions captured in Awake. The pop-up tweens start below them and ease back
    /// up to them, so they must be read before any tween moves the roots.
    /// </summary>
    private Vector3 _nameShowPosition;
    private Vector3 _mvpShowPosition;
    private Vector3 _gotBpShowPosition;

    public CorpsAllyData allyData { get; private set; }

    [System.NonSerialized]
    public Status status;

    [System.NonSerialized]
    public CorpsEnemyAvatar attackingEnemy;

    /// <summary>
    /// -1 means no enemy slot is held. MoveToEnemy compares this with the enemy's position index to
    /// skip a walk when the avatar is already there.
    /// </summary>
    [System.NonSerialized]
    public int enemyPositionIndex = -1;

    /// <summary>
    /// The setter writes the base field, so the base class's Idle, Leave and Release act on the
    /// same object. The getter casts that field back to the player type.
    /// </summary>
    protected PlayerAvatarAnimation _playerAvatarAnimation
    {
        get {
            if (_baseAvatarAnimation != null) {
                return (PlayerAvatarAnimation)_baseAvatarAnimation;
            }
            return null;
        }
        set {
            _baseAvatarAnimation = value;
        }
    }

    /// <summary>
    /// Yields -1 when there is no current target.
    /// </summary>
    public long attackingEnemyId
    {
        get {
            return attackingEnemy == null ? -1 : attackingEnemy.enemyData.id;
        }
    }

    /// <summary>
    /// Setup, PlayAttackAction and ReturnStartPoint reset this to 0. Nothing in this class
    /// increments it.
    /// </summary>
    public int IdleCount
    {
        get;
        set;
    }

    private UserCorpsActionData _userActionData;

    public override void Awake()
    {
        base.Awake();

        _gotBpShowPosition = _gotBattlePointRoot.localPosition;
        _mvpShowPosition = _mvpText.localPosition;
        _nameShowPosition = _nameRoot.localPosition;
    }

    /// <summary>
    /// Order matters here. Base Setup sets _cacheTransform and avatarPosition, which
    /// UpdatePlayerAvatarAnimationData reads for the depth widget. Reset then calls Idle, which
    /// needs the animation that UpdatePlayer created.
    /// </summary>
    public void Setup(CorpsAllyData player, CorpsAvatarPosition avatarPosition)
    {
        Setup(avatarPosition);
        enemyPositionIndex = -1;
        IdleCount = 0;
        UpdatePlayer(player);
        _name.text = player.name;

        Reset();
    }

    public void UpdatePlayer(CorpsAllyData player)
    {
        allyData = player;
        _name.text = player.name;
        // Always builds the Normal costume data.
        PlayerAvatarAnimationData animationData = PlayerAvatarAnimationData.Create(player, PlayerAvatarAnimationData.CostumeType.Normal);
        UpdatePlayerAvatarAnimationData(animationData);
    }

    /// <summary>
    /// On first use it takes an animation from the pool and parents it under the container at unit
    /// scale and zero offset; later calls reuse that object. SetUp runs only when the data is new
    /// or not equal, so an UpdatePlayer with equal data does not restart the animation.
    /// </summary>
    protected void UpdatePlayerAvatarAnimationData(PlayerAvatarAnimationData animationData)
    {
        if (_playerAvatarAnimation == null) {
            _playerAvatarAnimation = PoolingManager.Instance.GetPoolingObject<PlayerAvatarAnimation>();
            _playerAvatarAnimation.transform.parent = _avatarContainer;
            _playerAvatarAnimation.transform.localScale = Vector3.one;
            _playerAvatarAnimation.transform.localPosition = Vector3.zero;
        }

        // The depth widget is re-pointed on every call so that a new position updates the render
        // order.
        _playerAvatarAnimation.renderQueueAdjuster.targetWidget = avatarPosition.avatarDepth;

        if (_playerAvatarAnimation.data == null || !_playerAvatarAnimation.data.Equals(animationData)) {
            _playerAvatarAnimation.SetUp(animationData);
        }
    }

    /// <summary>
    /// From Idle the avatar snaps to the gate point, so the run starts there. From Leaving it kills
    /// the leave tween and runs back from wherever it stands. Any other status logs an error and
    /// returns without calling onComplete.
    /// </summary>
    public override void Enter(CompleteDelegate onComplete = null)
    {
        if (_playerAvatarAnimation == null) {
            Debug.LogWarning("_playerAvatarAnimation is null");
            if (onComplete != null) {
                onComplete();
            }
            return;
        }

        switch (status) {
        case Status.Idle:
            _cacheTransform.position = avatarPosition.gatePoint.position;
            break;
        case Status.Leaving:
            HOTween.Kill(_cacheTransform);
            break;
        default:
            Debug.LogError("invalid status for enter: " + status);
            return;
        }
        status = Status.Entering;
        // When the run ends, the avatar goes Idle facing its position's direction and only then
        // reports completion.
        base.Enter(() => {
            Idle(avatarPosition.direction);
            if (onComplete != null) {
                onComplete();
            }
        });
    }

    /// <summary>
    /// Idle and Attacking leave directly, and Entering first kills the enter tween. Any other
    /// status, meaning Disabled, Playing or Leaving, only logs and calls onComplete. With no
    /// animation the avatar is released at once and still completes.
    /// </summary>
    public override void Leave(CompleteDelegate onComplete = null)
    {
        enemyPositionIndex = -1;
        bool completeDelegateIsCalled = false;
        switch (status) {
        case Status.Idle:
        case Status.Attacking:
            break;
        case Status.Entering:
            HOTween.Kill(_cacheTransform);
            break;
        default:
            Debug.Log("invalid status for leave: " + status);
            completeDelegateIsCalled = true;
            break;
        }

        if (_playerAvatarAnimation == null) {
            Debug.LogWarning("_playerAvatarAnimation is null");
            Release();
            completeDelegateIsCalled = true;
        }

        if (completeDelegateIsCalled) {
            if (onComplete != null) {
                onComplete();
            }
            return;
        }

        status = Status.Leaving;
        // Status is checked again on arrival. If Enter ran during the leave, the status is
        // Entering, so the avatar is not released, but onComplete still fires.
        base.Leave(() => {
            if (status == Status.Leaving) {
                Release();
            }
            if (onComplete != null) {
                onComplete();
            }
        });
    }

    /// <summary>
    /// Clears the target and restarts the random wait timer before the base plays the stand clip.
    /// </summary>
    public override void Idle()
    {
        status = Status.Idle;
        attackingEnemy = null;

        PlayRandomWaitAction();
        base.Idle();
    }

    /// <summary>
    /// Sets the facing first so that the stand clip plays in that direction.
    /// </summary>
    public void Idle(BaseAvatarAnimation.Direction direction)
    {
        if (_playerAvatarAnimation != null) {
            _playerAvatarAnimation.direction = direction;
        }
        Idle();
    }

    protected override void IdleAnimation()
    {
        Play(PlayerAvatarAnimation.AnimationName.Stand);
    }

    protected override void Run()
    {
        Play(PlayerAvatarAnimation.AnimationName.Run);
    }

    public override void JumpAnimation()
    {
        Play(PlayerAvatarAnimation.AnimationName.Bounce);
    }

    public override void WaitActionAnimation()
    {
        Play(PlayerAvatarAnimation.AnimationName.Cheer);
    }

    /// <summary>
    /// Returns both the animation and this avatar to their pools. Base Release calls it only when
    /// no scene change is under way and an animation exists.
    /// </summary>
    protected override void ReleasePoolingObject()
    {
        PoolingManager.Instance.ReleasePoolingObject<PlayerAvatarAnimation>(_playerAvatarAnimation);
        PoolingManager.Instance.ReleasePoolingObject<CorpsAllyAvatar>(this);
    }

    public void Play(PlayerAvatarAnimation.AnimationName animationName)
    {
        if (_playerAvatarAnimation != null) {
            _playerAvatarAnimation.Play(animationName);
        }
    }

    /// <summary>
    /// Back-facing directions (BackLeft, BackRight) use the summary batting clips, and all others
    /// use the swing clips. Each loop yields a frame until the clip stops or the animation is
    /// released.
    /// </summary>
    private IEnumerator CoPlayBattingReady()
    {
        if (_playerAvatarAnimation.direction == BaseAvatarAnimation.Direction.BackLeft || _playerAvatarAnimation.direction == BaseAvatarAnimation.Direction.BackRight) {
            _playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.BattingSummaryReady);
            while (_playerAvatarAnimation != null && _playerAvatarAnimation.isPlaying) {
                yield return 0;
            }
        } else {
            _playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.SwingReady);
            while (_playerAvatarAnimation != null && _playerAvatarAnimation.isPlaying) {
                yield return 0;
            }
        }
    }
    private IEnumerator CoPlayBattingAfter()
    {
        if (_playerAvatarAnimation.direction == BaseAvatarAnimation.Direction.BackLeft || _playerAvatarAnimation.direction == BaseAvatarAnimation.Direction.BackRight) {
            _playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.BattingSummary);
            while (_playerAvatarAnimation != null && _playerAvatarAnimation.isPlaying) {
                yield return 0;
            }
            _playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.BattingSummaryAfter);
            while (_playerAvatarAnimation != null && _playerAvatarAnimation.isPlaying) {
                yield return 0;
            }
        } else {
            _playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.Swing);
            while (_playerAvatarAnimation != null && _playerAvatarAnimation.isPlaying) {
                yield return 0;
            }
            _playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.SwingAfter);
            while (_playerAvatarAnimation != null && _playerAvatarAnimation.isPlaying) {
                yield return 0;
            }
        }
    }

    /// <summary>
    /// Restarting by string name means a second call cancels an attack in progress and starts over.
    /// A string-based StopCoroutine stops only coroutines that were started by string.
    /// </summary>
    public void PlayAttackAction(UserCorpsActionData userAction)
    {
        IdleCount = 0;
        _userActionData = userAction;
        status = Status.Playing;
        StopRandomWaitAction();
        StopCoroutine("CoPlayAttackAction");
        StartCoroutine("CoPlayAttackAction");
    }

    private IEnumerator CoPlayAttackAction()
    {
        if (_playerAvatarAnimation == null) {
            yield break;
        }

        yield return StartCoroutine(CoPlayBattingReady());

        // The enemy's damage reaction lands between the ready phase and the follow-through phase.
        if (attackingEnemy != null) {
            attackingEnemy.PlayGetDamage();
        }

        yield return StartCoroutine(CoPlayBattingAfter());

        // The points label starts 50 units below its rest position, eases up over 0.3s with a
        // sound, and hides after 0.5s.
        if (_userActionData != null) {
            _gotBattlePoint.number = _userActionData.point;
            _gotBattlePointRoot.gameObject.SetActive(true);
            _gotBattlePointRoot.localPosition = _gotBpShowPosition - new Vector3(0, 50, 0);
            HOTween.To(_gotBattlePointRoot, 0.3f, new TweenParms().
                Prop("localPosition", _gotBpShowPosition).
                Ease(EaseType.EaseOutBack)
            );
            SoundManager.Instance.PlaySE(SeId.BpGet);

            yield return new WaitForSeconds(0.5f);
            _gotBattlePointRoot.gameObject.SetActive(false);
        }
        // Idle sets status back to Idle and clears attackingEnemy.
        Idle();
    }

    /// <summary>
    /// If the enemy's slot equals enemyPositionIndex and the avatar is not moving, it switches to
    /// Attacking in place. For example, indexes 2 and 2 mean no walk. Otherwise it records the new
    /// index and runs to the enemy's duel position, taking the duel direction on arrival.
    /// </summary>
    public void MoveToEnemy(CorpsEnemyAvatar enemy, CorpsAvatar.CompleteDelegate onComplete = null)
    {
        if (_playerAvatarAnimation == null) {
            Debug.LogWarning("_playerAvatarAnimation is null");
            if (onComplete != null) {
                onComplete();
            }
            return;
        }

        if (status == Status.Disabled || status == Status.Leaving) {
            if (onComplete != null) {
                onComplete();
            }
            return;
        }

        attackingEnemy = enemy;
        if (enemyPositionIndex == enemy.avatarPosition.index && !isMoving) {
            status = Status.Attacking;
            IdleAnimation();
            if (onComplete != null) {
                onComplete();
            }
            return;
        }
        enemyPositionIndex = enemy.avatarPosition.index;

        var duelPosition = enemy.GetDuelPosition();
        MoveToTarget(duelPosition.transform.position, () => {
            status = Status.Attacking;
            _playerAvatarAnimation.direction = duelPosition.direction;
            IdleAnimation();
            if (onComplete != null) {
                onComplete();
            }
        });
    }

    /// <summary>
    /// Clears the target and slot before the run, so an attack started during the walk sees no
    /// enemy.
    /// </summary>
    public void ReturnStartPoint(CorpsAvatar.CompleteDelegate onComplete = null)
    {
        attackingEnemy = null;
        enemyPositionIndex = -1;
        IdleCount = 0;
        MoveToTarget(avatarPosition.transform.position, () => {
            Idle(avatarPosition.direction);
            if (onComplete != null) {
                onComplete();
            }
        });
    }

    /// <summary>
    /// Unlike MoveToEnemy, there is no callback, and time overrides the speed-based duration. With
    /// useAnimation false the avatar teleports instead.
    /// </summary>
    public void MoveToBoss(CorpsEnemyAvatar enemy, float time, bool useAnimation = true)
    {
        if (_playerAvatarAnimation == null) {
            Debug.LogWarning("_playerAvatarAnimation is null");
            return;
        }

        if (status == Status.Disabled || status == Status.Leaving) {
            return;
        }

        attackingEnemy = enemy;
        enemyPositionIndex = enemy.avatarPosition.index;

        var duelPosition = enemy.GetDuelPosition();
        if (useAnimation) {
            MoveToTarget(duelPosition.transform.position, () => {
                Idle(duelPosition.direction);
                // The target is set again after Idle, because Idle clears attackingEnemy.
                attackingEnemy = enemy;
            }, time);
        } else {
            _cacheTransform.position = duelPosition.transform.position;
            Idle(duelPosition.direction);
            attackingEnemy = enemy;
        }
    }

    public void ShowMVP()
    {
        StartCoroutine(CoShowMVP());
    }

    /// <summary>
    /// Waits 0.4s, slides the MVP text up from 70 units below over 0.3s, and hides it after 2s.
    /// </summary>
    private IEnumerator CoShowMVP()
    {
        yield return new WaitForSeconds(0.4f);

        _mvpText.gameObject.SetActive(true);
        _mvpText.localPosition = _mvpShowPosition - new Vector3(0, 70, 0);
        HOTween.To(_mvpText, 0.3f, new TweenParms().
            Prop("localPosition", _mvpShowPosition).
            Ease(EaseType.EaseOutBack)
        );

        yield return new WaitForSeconds(2f);

        _mvpText.gameObject.SetActive(false);
    }

    private void ShowName()
    {
        StopCoroutine("CoShowName");
        StartCoroutine("CoShowName");
    }

    /// <summary>
    /// The name uses normal scale during a boss fight and 1.6x otherwise. It slides up from 80
    /// units below and hides after 2s.
    /// </summary>
    private IEnumerator CoShowName()
    {
        var state = CorpsLogic.GetState();
        if (state.isFightingBoss) {
            _nameRoot.transform.localScale = Vector3.one;
        } else {
            _nameRoot.transform.localScale = Vector3.one * 1.6f;
        }
        _nameRoot.gameObject.SetActive(true);

        _nameRoot.localPosition = _nameShowPosition - new Vector3(0, 80, 0);
        HOTween.To(_nameRoot, 0.3f, new TweenParms().
            Prop("localPosition", _nameShowPosition).
            Ease(EaseType.EaseOutBack)
        );

        yield return new WaitForSeconds(2f);

        _nameRoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// The base Reset plays Idle, and then the points label is hidden.
    /// </summary>
    public override void Reset()
    {
        base.Reset();

        _gotBattlePointRoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// The base release runs first and may pool the object. Afterwards remaining tweens are killed
    /// and status becomes Disabled, so later MoveToEnemy, MoveToBoss and Leave calls are refused.
    /// </summary>
    public override void Release()
    {
        base.Release();

        HOTween.Kill(_cacheTransform);
        status = Status.Disabled;
    }
}
