/*
 * Places a fishing avatar on a FishingAvatarPosition marker and drives its pooled player animation
 * and fishing pole. SetUp must run first: it stores the marker, copies its position and scale,
 * prepares the hidden fish and registers Release to run when a scene change starts.
 * UpdatePlayerAvatarAnimationData then takes a PlayerAvatarAnimation from the pool on first use
 * and hangs the pole and its tip point on the same bone. After that, Idle can pose the avatar and
 * mark it Idle. Release undoes the bone attachments, returns the animation to the pool outside
 * scene changes and sets the status to Disabled.
 */
using UnityEngine;
using Scene = Beltelio.Scene;
using Obtero.Models.Data;
using Holoville.HOTween;

public class FishingAvatar : Scene.BaseScript
{
    public enum Status
    {
        Disabled
        , Idle       // 釣ってない 糸を垂れていないどうか
        , Fishing    // 釣ってる 糸を垂れてるか
        , Entering   // 釣り開始処理中
        , Leaving    // 釣り終了処理中
    }

    /// <summary>
    /// Starts as Disabled, the enum's zero value; Idle sets it to Idle and Release sets it back to
    /// Disabled.
    /// </summary>
    protected Status _status;
    public Status status
    {
        get { return _status; }
    }

    /// <summary>
    /// Null until UpdatePlayerAvatarAnimationData takes one from the pool, and null again after
    /// Release; Idle only logs a warning while it is null.
    /// </summary>
    protected PlayerAvatarAnimation _playerAvatarAnimation;
    public PlayerAvatarAnimation playerAvatarAnimation
    {
        get { return _playerAvatarAnimation; }
    }

    [SerializeField]
    protected Transform _avatarContainer;
    [SerializeField]
    private Transform _avatarIntoContainer;


    // 魚のスクリプト
    [SerializeField]
    protected FishingFish _fish;

    [SerializeField]
    protected Transform _polePoint;

    [SerializeField]
    protected UISprite _pole;


    // お魚ポジション
    [System.NonSerialized]
    public FishingAvatarPosition avatarPosition;

    protected Transform _currentFishPoint;

    protected FishingController _fishingController;

    public delegate void OnChangeDelengate();
    protected OnChangeDelengate _onChange;
    public delegate void OnCompleteDelegate();
    protected OnCompleteDelegate _onComplete;

    // ポールの先のやじろべえ部分
    protected readonly Vector3 _poleStraightPosition = new Vector3 (-13f, 254f, 0);
    protected readonly Vector3 _poleCurvePosition = new Vector3 (-75, 180f, 0);

    // アサイン用
    public virtual void SetUp (FishingAvatarPosition avatarPosition, FishingController fishingController) {

        // Removing before adding keeps at most one registration of Release when SetUp runs more
        // than once, so a scene change calls it a single time.
        Beltelio.Singleton<SceneManager>.Instance.RemoveOnStartChangeScene(Release);
        Beltelio.Singleton<SceneManager>.Instance.AddOnStartChangeScene(Release);

        _fishingController = fishingController;

        this.avatarPosition = avatarPosition;
        transform.position = avatarPosition.transform.position;
        transform.localScale = avatarPosition.transform.localScale;

        _fish.InvisibleFish();
        _fish.Setup(avatarPosition.fishDepth, avatarPosition.sprashDepth);
        _fish.transform.position = avatarPosition.throwPoint.position;

        _pole.gameObject.SetActive( false );

        // One depth above the avatar widget draws the pole in front of it; an avatarDepth of 10
        // gives the pole 11.
        _pole.depth = avatarPosition.avatarDepth.depth + 1;
    }

    /// <summary>
    /// アバターアニメーションデータの更新
    /// Mastarは変更はなく通常の流れでプレイヤーが同じアーマーアバターの場合は発生しないが
    /// ボスモードではプレイヤー以外のアーマーを装着したアバターに変更する場合がある
    /// </summary>
    /// <param name="animationData">アバターアニメーションのデータ</param>
    protected void UpdatePlayerAvatarAnimationData (PlayerAvatarAnimationData animationData) {
        // Only the first call fetches from the pool and attaches the pole tip point and the pole
        // sprite to the ItemL bone; later calls reuse that object.
        if (_playerAvatarAnimation == null) {
            _playerAvatarAnimation = Beltelio.Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation> ();
            _playerAvatarAnimation.transform.parent = _avatarIntoContainer;
            _playerAvatarAnimation.transform.localScale = Vector3.one;
            _playerAvatarAnimation.transform.localPosition = Vector3.zero;
            _playerAvatarAnimation.AttachObjectToBone ("ItemL", _polePoint.gameObject);
            _playerAvatarAnimation.AttachObjectToBone ("ItemL", _pole.gameObject, true);
        }

        _playerAvatarAnimation.renderQueueAdjuster.targetWidget = avatarPosition.avatarDepth;

        // New data, or data that does not compare equal, rebuilds the animation; equal data leaves
        // the running animation alone.
        if (_playerAvatarAnimation.data == null || !_playerAvatarAnimation.data.Equals (animationData)) {
            _playerAvatarAnimation.SetUp (animationData, null);
        }
    }

    //
    // 待機
    //

    protected virtual void Idle(bool isFront = true, bool resetDirection = true) {

        if (_playerAvatarAnimation == null) {
            Debug.LogWarning ("_playerAvatarAnimation is null");
            return;
        }

        // ポールのセットアップ

        _pole.gameObject.SetActive(true);

        // 顔表示
        if (isFront) {
            _pole.spriteName = "pole_straight_ngui";
            _pole.MakePixelPerfect ();
            if (resetDirection) {
                _playerAvatarAnimation.direction = avatarPosition.direction;
            }

            // Any pose other than Stand, including Sit, plays the sitting animation.
            switch (avatarPosition.pose) {
            case FishingAvatarPosition.IdlePose.Stand:
                _playerAvatarAnimation.Play( PlayerAvatarAnimation.AnimationName.FishingStand );
                break;
            case FishingAvatarPosition.IdlePose.Sit:
            default:
                _playerAvatarAnimation.Play( PlayerAvatarAnimation.AnimationName.FishingSit );
                break;
            }
        }
        // 顔がない感じ
        else {
            // Facing away hides the pole sprite and instead moves the tip point to the curved
            // position on the bone while the hit loop plays.
            _pole.gameObject.SetActive(false);

            _playerAvatarAnimation.direction = BaseAvatarAnimation.Direction.BackLeft;
            _playerAvatarAnimation.AttachObjectToBonePosition (_poleCurvePosition, _polePoint.gameObject);

            _playerAvatarAnimation.Play( PlayerAvatarAnimation.AnimationName.FishingHitLoop );
        }

        _status = Status.Idle;
    }

    //
    // 釣る
    //

    public virtual void Fish(UserFishingLargeData userFishing, OnChangeDelengate onChange = null, OnCompleteDelegate onComplete = null) {
        // The base version only keeps the callbacks and ignores userFishing; Release clears them.
        _onChange = onChange;
        _onComplete = onComplete;
    }

    public virtual void Reset() {
    }

    //
    // 解放
    //
    public virtual void Release() {

        Beltelio.Singleton<SceneManager>.Instance.RemoveOnStartChangeScene(Release);

        if (_playerAvatarAnimation != null) {
            // Detaching and reparenting to this avatar keeps the pole parts here rather than under
            // a pooled object's bone.
            _playerAvatarAnimation.DetachObjectToBone (_polePoint.gameObject);
            _playerAvatarAnimation.DetachObjectToBone (_pole.gameObject);
        }
        _polePoint.transform.parent = transform;
        _pole.transform.parent = transform;
        _pole.gameObject.SetActive (false);

        // During a scene change the animation is neither released nor returned to the pool, but
        // the reference is still dropped below.
        if (!Beltelio.Singleton<SceneManager>.Instance.isChanging && _playerAvatarAnimation != null) {
            _playerAvatarAnimation.Release ();
            Beltelio.Singleton<PoolingManager>.Instance.ReleasePoolingObject<PlayerAvatarAnimation>(_playerAvatarAnimation);
        }

        _status = Status.Disabled;
        _playerAvatarAnimation = null;
        _fishingController = null;

        _onChange = null;
        _onComplete = null;
    }
}
