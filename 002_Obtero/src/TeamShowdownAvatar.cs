/*
 * Drives one avatar on the team showdown field: placing it at a slot, tweening it in and out, and
 * playing idle and batting animations and a level effect chosen by level thresholds. Setup must
 * come first, because it stores the controller and slot that nearly every method reads and
 * registers Release to run when a scene change starts. The player animation is borrowed from a
 * pool the first time animation data is applied and is handed back in Release. Until then, most
 * actions do nothing or call their callback at once. A level-up runs as a coroutine that plays the
 * effect, waits one second and then calls the caller's callback.
 */
using System;
using System.Collections;
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;
using UnityEngine;
using Obtero.Models.Data;

public class TeamShowdownAvatar : BaseScript
{
    public delegate void CompleteDelegate();

    /// <summary>
    /// Run speed for Enter and Leave, in parent-local units per second: a 600-unit run takes 600 /
    /// 300 = 2 seconds.
    /// </summary>
    protected const float _movingSpeed = 300f;

    /// <summary>
    /// Null until UpdatePlayerAvatarAnimationData first takes one from the pool, and null again
    /// after Release; most actions check it first.
    /// </summary>
    protected PlayerAvatarAnimation _playerAvatarAnimation;

    [SerializeField]
    protected Transform _avatarContainer;

    /// <summary>
    /// 配置座標
    /// </summary>
    [NonSerialized]
    public TeamShowdownAvatarPosition avatarPosition;

    protected TeamShowdownController _showdownController;
    protected Transform _cacheTransform;
    protected TeamShowdownAvatarLevelEffect _levelEffect;

    private Coroutine _coLevelUp;
    private CompleteDelegate _onLevelUpComplete;

    /// <summary>
    /// Ascending level thresholds: the index of the highest threshold not above the level becomes
    /// the effect level, and a level below the first threshold hides the effect.
    /// </summary>
    private readonly int[] _levelEffectRanges = { 0, 30, 60, 100 };

    protected virtual PlayerAvatarAnimation.AnimationName _idleAnimation
    {
        get
        {
            return PlayerAvatarAnimation.AnimationName.TeamShowdownStand;
        }
    }

    public void Setup(TeamShowdownController showdownController, TeamShowdownAvatarPosition avatarPosition)
    {
        _showdownController = showdownController;
        this.avatarPosition = avatarPosition;

        // Removing before adding keeps Release registered only once even when Setup runs again on
        // the same avatar.
        SceneManager.Instance.RemoveOnStartChangeScene(Release);
        SceneManager.Instance.AddOnStartChangeScene(Release);

        _cacheTransform = transform;
        // The avatar starts exactly at the slot, copying its world position and scale.
        _cacheTransform.position = avatarPosition.transform.position;
        _cacheTransform.localScale = avatarPosition.transform.localScale;

        gameObject.SetActive(true);
    }

    /// <summary>
    /// PlayerAvatarの再生データの更新
    /// </summary>
    /// <param name="animationData"></param>
    protected void UpdatePlayerAvatarAnimationData(PlayerAvatarAnimationData animationData)
    {
        if (_playerAvatarAnimation == null)
        {
            // Taken lazily from the pool and reset under the avatar container at unit scale and
            // zero offset.
            _playerAvatarAnimation = PoolingManager.Instance.GetPoolingObject<PlayerAvatarAnimation>();
            _playerAvatarAnimation.transform.parent = _avatarContainer;
            _playerAvatarAnimation.transform.localScale = Vector3.one;
            _playerAvatarAnimation.transform.localPosition = Vector3.zero;
        }
        // Reassigned on every call because Setup can change the slot, and with it the depth
        // widget.
        _playerAvatarAnimation.renderQueueAdjuster.targetWidget = avatarPosition.avatarDepth;

        // SetUp runs only when the data differs, so passing the same look again doesn't reload the
        // avatar.
        if (_playerAvatarAnimation.data == null || !_playerAvatarAnimation.data.Equals(animationData))
        {
            _playerAvatarAnimation.SetUp(animationData, null);
        }
    }

    /// <summary>
    /// レベルエフェクトの再生
    /// </summary>
    /// <param name="level"></param>
    /// <param name="isLevelUp"></param>
    public virtual void PlayLevelEffect(int level, bool isLevelUp = true)
    {
        // Negative levels hide any existing effect without creating one.
        if (level < _levelEffectRanges[0])
        {
            if (_levelEffect != null)
            {
                _levelEffect.Hide();
            }
            return;
        }

        if (_levelEffect == null)
        {
            _levelEffect = CloneLevelEffectObject();
        }

        // Scanning from the top finds the highest threshold reached. Level 45 fails 100 and 60,
        // then passes 30 at index 1. Since the level is at least 0 here, index 0 matches at worst.
        for (var i = _levelEffectRanges.Length - 1; i >= 0; --i)
        {
            if (level >= _levelEffectRanges[i])
            {
                // The threshold index is cast straight to the effect's Level enum, so that enum's
                // order has to follow the four ranges.
                var levelEffectLevel = (TeamShowdownAvatarLevelEffect.Level)i;
                _levelEffect.Play(levelEffectLevel, avatarPosition.direction, isLevelUp);
                return;
            }
        }
    }

    protected virtual TeamShowdownAvatarLevelEffect CloneLevelEffectObject()
    {
        // The clone is parented to the avatar container and placed at z = 1 in its local space.
        var levelEffect = ObjectUtil.CloneGameObject(_showdownController.avatarLevelEffectPrefab, _avatarContainer);
        levelEffect.transform.localPosition = new Vector3(0, 0, 1);
        return levelEffect;
    }

    /// <summary>
    /// LevelUpの処理
    /// </summary>
    /// <param name="newLevel"></param>
    /// <param name="onComplete"></param>
    /// <returns></returns>
    public Coroutine LevelUp(int newLevel, CompleteDelegate onComplete = null)
    {
        // The callback is overwritten before the old coroutine is stopped, so a level-up
        // interrupted by another never calls its own callback.
        _onLevelUpComplete = onComplete;

        if (_coLevelUp != null)
        {
            StopCoroutine(_coLevelUp);
        }
        // The returned Coroutine lets callers yield until the effect and its one-second hold are
        // done.
        _coLevelUp = StartCoroutine(CoLevelUp(newLevel));
        return _coLevelUp;
    }
    
    /// <summary>
    /// LevelUpの表示
    /// ここに演出時間の調整を入れる
    /// </summary>
    /// <param name="newLevel"></param>
    /// <returns></returns>
    protected IEnumerator CoLevelUp(int newLevel)
    {
        PlayLevelEffect(newLevel);
        // The wait uses scaled game time; the callback then fires once and is cleared.
        yield return new WaitForSeconds(1f);

        if (_onLevelUpComplete != null)
        {
            _onLevelUpComplete();
            _onLevelUpComplete = null;
        }
    }

    /// <summary>
    /// アニメーション再生
    /// </summary>
    /// <param name="animationName"></param>
    public void Play(PlayerAvatarAnimation.AnimationName animationName)
    {
        if (_playerAvatarAnimation != null)
        {
            _playerAvatarAnimation.Play(animationName);
        }
    }

    /// <summary>
    /// リセットする
    /// </summary>
    public virtual void Reset()
    {
        Idle();
    }

    /// <summary>
    /// Idle
    /// </summary>
    /// <param name="resetDirection"></param>
    public virtual void Idle(bool resetDirection = true)
    {
        if (_playerAvatarAnimation == null)
        {
            Debug.LogWarning("_playerAvatarAnimation is null");
            return;
        }

        if (resetDirection)
        {
            // With resetDirection false, the direction last set by Enter or Leave is kept.
            _playerAvatarAnimation.direction = avatarPosition.direction;
        }
        _playerAvatarAnimation.Play(_idleAnimation);
    }

    /// <summary>
    /// バトルシーン演出　1ターン目アクション
    /// </summary>
    public Coroutine PlayBattingFirst()
    {
        return StartCoroutine(CoPlayBattingFirst());
    }

    private IEnumerator CoPlayBattingFirst()
    {
        // CanContinuePlayAction is checked before each step and every frame because Release can
        // null the animation while this coroutine waits; the loops then end instead of touching
        // it.
        if (!CanContinuePlayAction()) yield break;

        _playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.BattingSummaryReady);
        while (CanContinuePlayAction() && _playerAvatarAnimation.isPlaying)
        {
            yield return 0;
        }

        if (!CanContinuePlayAction()) yield break;

        // The swing starts only after the ready pose has finished playing.
        _playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.BattingSummary);

        while (CanContinuePlayAction() && _playerAvatarAnimation.isPlaying)
        {
            yield return 0;
        }

        // The hit sound plays once the swing loop has ended.
        SoundManager.Instance.PlaySE(SeId.GameBatterHit, 0);
    }

    /// <summary>
    /// バトルシーン演出　2ターン目以降アクション
    /// </summary>
    public void PlayBattingAfter()
    {
        // Unlike PlayBattingFirst, this returns no Coroutine, so callers can't wait on it.
        StartCoroutine(CoPlayBattingAfter());
    }

    protected IEnumerator CoPlayBattingAfter()
    {
        if (!CanContinuePlayAction()) yield break;

        _playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.BattingSummaryAfter);
        while (CanContinuePlayAction() && _playerAvatarAnimation.isPlaying)
        {
            yield return 0;
        }
    }

    public virtual void Release()
    {
        SceneManager.Instance.RemoveOnStartChangeScene(Release);

        // During a scene change the animation is neither released nor returned to the pool; only
        // the reference is dropped below.
        if (!SceneManager.Instance.isChanging)
        {
            if (_playerAvatarAnimation != null)
            {
                _playerAvatarAnimation.Release();
                PoolingManager.Instance.ReleasePoolingObject<PlayerAvatarAnimation>(_playerAvatarAnimation);
            }
        }
        _playerAvatarAnimation = null;
        _showdownController = null;

        // Unity's overloaded null check treats a destroyed object as null, so it isn't touched.
        if (gameObject != null)
        {
            gameObject.SetActive(false);
        }
    }
    
    public virtual void Hide()
    {
        // Jumps instantly to the gate, the same point Leave runs to.
        _cacheTransform.position = avatarPosition.gatePoint.position;
    }

    /// <summary>
    /// 移動で入場
    /// </summary>
    /// <param name="onComplete"></param>
    public virtual void Enter(CompleteDelegate onComplete = null)
    {
        // The avatar is activated first so it shows even when there is no animation and the
        // callback fires at once.
        gameObject.SetActive(true);
        
        if (_playerAvatarAnimation == null)
        {
            if (onComplete != null)
            {
                onComplete();
            }
            return;
        }
        
        // Faces FrontLeft when starting to the right of the slot, FrontRight otherwise.
        _playerAvatarAnimation.direction = _cacheTransform.position.x > avatarPosition.transform.position.x ? BaseAvatarAnimation.Direction.FrontLeft : BaseAvatarAnimation.Direction.FrontRight;
        _playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.Run);

        // Distance is measured in the parent's local space, so the speed is in those units, while
        // the tween moves the world position.
        float _dis = Vector3.Distance(_cacheTransform.localPosition, _cacheTransform.parent.InverseTransformPoint(avatarPosition.transform.position));
        var _sec = _dis / _movingSpeed;

        // Killing earlier tweens on the transform stops an unfinished Enter or Leave from fighting
        // this one.
        HOTween.Kill(_cacheTransform);
        // A linear ease keeps the run speed constant, and scale is tweened to the slot's scale
        // too. The Run animation isn't stopped on arrival; the callback decides what plays next.
        HOTween.To(_cacheTransform, _sec, new TweenParms().
                    Prop("position", avatarPosition.transform.position).
                    Prop("localScale", avatarPosition.transform.localScale).
                    Ease(EaseType.Linear).OnComplete(() =>
        {
            if (onComplete != null)
            {
                onComplete();
            }
        }));

    }

    /// <summary>
    /// 移動で退場する
    /// </summary>
    /// <param name="onComplete"></param>
    public virtual void Leave(CompleteDelegate onComplete = null)
    {
        // Without an animation the callback runs at once and the avatar stays where it is.
        if (_playerAvatarAnimation == null)
        {
            if (onComplete != null)
            {
                onComplete();
            }
            return;
        }

        // Faces FrontRight when the avatar is to the right of the gate, FrontLeft otherwise.
        _playerAvatarAnimation.direction = _cacheTransform.position.x > avatarPosition.gatePoint.position.x ? BaseAvatarAnimation.Direction.FrontRight : BaseAvatarAnimation.Direction.FrontLeft;
        _playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.Run);

        // Same distance-over-speed timing as Enter, measured toward the gate.
        float _dis = Vector3.Distance(_cacheTransform.localPosition, _cacheTransform.parent.InverseTransformPoint(avatarPosition.gatePoint.position));
        var _sec = _dis / _movingSpeed;

        HOTween.Kill(_cacheTransform);
        HOTween.To(_cacheTransform, _sec, new TweenParms().
                    Prop("position", avatarPosition.gatePoint.position).
                    Prop("localScale", avatarPosition.gatePoint.localScale).
                    Ease(EaseType.Linear).OnComplete(() =>
        {
            if (onComplete != null)
            {
                onComplete();
            }
        }));
    }

    /// <summary>
    /// PlayerAvatarAnimationからのレスポンスが続けられるか
    /// </summary>
    /// <returns></returns>
    protected virtual bool CanContinuePlayAction()
    {
        // Subclasses can add conditions; the batting coroutines stop waiting as soon as this turns
        // false.
        return _playerAvatarAnimation != null;
    }

    /// <summary>
    /// アニメーション中確認
    /// </summary>
    protected virtual bool isAnimationPlaying
    {
        get
        {
            return CanContinuePlayAction() && _playerAvatarAnimation != null && _playerAvatarAnimation.isPlaying;
        }
    }

    /// <summary>
    /// レベルエフェクトを非表示に
    /// </summary>
    public virtual void HideLevelEffect()
    {
        if (_levelEffect != null)
        {
            _levelEffect.Hide();
        }
    }

    /// <summary>
    /// ポーズ
    /// </summary>
    public virtual void Pause()
    {
        if (_playerAvatarAnimation != null)
        {
            // The level effect is paused along with the avatar so both freeze together until
            // Resume.
            _playerAvatarAnimation.StandThenPause();
        }

        if (_levelEffect != null)
        {
            _levelEffect.Pause();
        }
    }

    /// <summary>
    /// 再開
    /// </summary>
    public virtual void Resume()
    {
        if (_playerAvatarAnimation != null)
        {
            _playerAvatarAnimation.Resume();
        }

        if (_levelEffect != null)
        {
            _levelEffect.Resume();
        }
    }

    public override void Format()
    {
        base.Format();
        // Dropping the handle and callback discards any pending level-up callback without calling
        // it.
        _coLevelUp = null;
        _onLevelUpComplete = null;
    }
}
