using Holoville.HOTween;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Obtero.Models.Data;

/// <summary>
/// ガチャ初回演出制御スクリプト
/// </summary>
public class GachaFirstAnimation : Beltelio.Scene.BaseScript
{
    /// <summary> 演出中に表示対象にするアバター本体 </summary>
    [SerializeField] private GameObject _avatarContainer;

    /// <summary>
    /// アバターの移動対象のターゲット
    /// </summary>
    [SerializeField]
    private Transform _avatarTarget;

    /// <summary>
    /// アバターのdepth調整用ターゲット
    /// </summary>
    [SerializeField]
    private UIWidget _avatarDepthTarget;

    /// <summary>
    /// アバターのプレファブ
    /// </summary>
    [SerializeField]
    private PlayerAvatarAnimation _avatarPrefab;

    [SerializeField] private Transform _sweatTarget;

    [SerializeField] private GachaWheelAnimation _wheelAnimation;

    [SerializeField] private MobCrowd _crowd;

    [SerializeField] private SweatObject _sweatPrefab;
    [SerializeField] private GameObject _notice;
    [SerializeField] private GachaDrawAnimation _drawAnimationController;
    [SerializeField] private GameObject _skipColliderObj;

    private SweatObject _sweat;

    private float _sweatScale = 2.0f;
    private Vector3 _sweatTargetLeftPosition = new Vector3(0.0f, -250, 0.0f);
    private Vector3 _sweatTargetRightPosition = new Vector3(0.0f, -250, 0.0f);

    /// <summary> ドラッグ後の画面切り替え完了通知のデリゲート </summary>
    public delegate void OnCompleteDelegate(bool isHigh, bool isRight);

    private bool _isFix;
    private bool _isHighSpeed;
    private bool _isRight;
    
    private PlayerAvatarAnimation _avatar;
    /// <summary>
    /// 表示対象アバターコンテナの Transformキャッシュ
    /// </summary>
    private Transform _avatarContainerTransform;
    /// <summary>
    /// アバターコンテナのデフォルトポジションのキャッシュ
    /// </summary>
    private Vector3 _defaultAvatarPosition;

    private OnCompleteDelegate _onCompleteCallback;

    public override void Awake()
    {
        base.Awake();
        // The scene file's avatar container carried a legacy Animation.
        if (_avatarContainer.GetComponent<Animation>() == null) _avatarContainer.AddComponent<Animation>();
        // Caches the default position in Awake so each Setup can put the container back after the
        // tween moved it.
        _avatarContainerTransform = _avatarContainer.transform;
        _defaultAvatarPosition = _avatarContainerTransform.localPosition;
    }

    public void Setup(PlayerAvatarAnimation player, OnCompleteDelegate onCompleteCallback, List<GachaOddsData> oddsList)
    {
        _onCompleteCallback = onCompleteCallback;
        this._avatar = player;

        // The sweat object is cloned once and kept across setups.
        if (_sweat == null)
        {
            this._sweat = Beltelio.Util.ObjectUtil.CloneGameObject(_sweatPrefab);
        }
        _sweat.gameObject.SetActive(false);

        this._avatar.Play(PlayerAvatarAnimation.AnimationName.Stand);
        this._avatar.direction = BaseAvatarAnimation.Direction.BackRight;

        _isFix = false;
        _isHighSpeed = false;
        _skipColliderObj.SetActive(true);

        // The wheel cannot be spun until CoPlayAnimation turns its collider on after the jump.
        _wheelAnimation.GetComponent<Collider>().enabled = false;
        // The first callback closes the wheel input and starts the hand-over to the next stage;
        // the others only swap the avatar pose and the sweat.
        _wheelAnimation.Setup(delegate (bool isHigh, bool isRight)
            {
                    this._isHighSpeed = isHigh;
                    this._isRight = isRight;
                    this._sweat.gameObject.SetActive(true);
                    this._avatarContainer.GetComponent<Animation>().Stop();
                    this._wheelAnimation.GetComponent<Collider>().enabled = false;
                    this._avatar.Play(PlayerAvatarAnimation.AnimationName.GachaRotation);
                    _notice.gameObject.SetActive(false);
                    StartCoroutine(CoWaitTransition());
            },
            delegate ()
            {
                this._sweat.gameObject.SetActive(false);
                this._avatarContainer.GetComponent<Animation>().Play();
                this._avatar.Play(PlayerAvatarAnimation.AnimationName.GachaRotation);
                _notice.gameObject.SetActive(false);
            },
            delegate ()
            {
                this._sweat.gameObject.SetActive(true);
                this._avatarContainer.GetComponent<Animation>().Stop();
                this._avatar.Play(PlayerAvatarAnimation.AnimationName.GachaMove);
                _notice.gameObject.SetActive(false);
            },
            delegate ()
            {
            },
            oddsList);

        ItemSetting();
    }

    private void ItemSetting()
    {
        // アバター周りの初期化
        this._avatar.transform.parent = this._avatarContainerTransform;
        this._avatar.transform.localPosition = Vector3.zero;
        this._avatar.transform.localScale = Vector3.one * 1.5f;
        this._avatar.transform.localRotation = Quaternion.Euler(Vector3.zero);
        // depth調整用のターゲットを設定して、アバターのdepthを変動させる
        this._avatar.renderQueueAdjuster.targetWidget = this._avatarDepthTarget;

        // 汗の初期化
        this._sweat.transform.parent = this.transform;
        // A negative x scale mirrors the sweat for the right-facing pose; LateUpdate flips the
        // sign when the side changes.
        this._sweat.transform.localScale = new Vector3(-this._sweatScale, this._sweatScale, this._sweatScale);
        this._sweatTarget.transform.localPosition = _sweatTargetLeftPosition;

        this._sweat.transform.position = this._sweatTarget.transform.position;
        this._sweat.depth = 40;
        this._sweat.gameObject.SetActive(false);

        // アバターのコンテナを初期化
        this._avatarContainerTransform.localPosition = this._defaultAvatarPosition;
        this._avatarContainerTransform.localRotation = Quaternion.Euler(Vector3.zero);

        this._avatarContainer.GetComponent<Animation>().Stop();

        _notice.gameObject.SetActive(false);

        // Undoes the zoom that CoWaitTransition applies, so a second draw starts at normal size.
        this.transform.localScale = Vector3.one;
        this.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// アニメーションを再生
    /// </summary>
    public void Play()
    {
        StartCoroutine(CoPlayAnimation());
    }

    private IEnumerator CoPlayAnimation()
    {
        _crowd.Play();

        _avatar.Play(PlayerAvatarAnimation.AnimationName.Stand);
        _avatar.direction = BaseAvatarAnimation.Direction.BackRight;
        yield return new WaitForSeconds(0.5f);
        _avatar.Play(PlayerAvatarAnimation.AnimationName.GachaJumpReady);
        yield return new WaitForSeconds(0.3f);

        // アバターを移動する

        _skipColliderObj.SetActive(false);
        // アバターの移動
        HOTween.To(this._avatarContainerTransform, 0.3f, new TweenParms()
            .Prop("position", this._avatarTarget.position)
            .Ease(EaseType.EaseOutCubic)
            .OnComplete(() =>
            {
            // From here on LateUpdate pins the avatar to the wheel target every frame.
            this._isFix = true;
            }));

        _avatar.Play(PlayerAvatarAnimation.AnimationName.GachaJump);
        yield return new WaitForSeconds(0.3f);
        _avatar.Play(PlayerAvatarAnimation.AnimationName.GachaJumpCatch);
        yield return new WaitForSeconds(0.3f);

        _sweat.gameObject.SetActive(true);
        _wheelAnimation.Tilt();
        
        _avatar.Play(PlayerAvatarAnimation.AnimationName.GachaMove);
        _notice.gameObject.SetActive(true);
        // The collider is switched on last so the wheel can only be spun once the avatar is
        // holding it.
        this._wheelAnimation.GetComponent<Collider>().enabled = true;
    }

    private IEnumerator CoWaitTransition()
    {
        yield return new WaitForSeconds(0.7f);

        // The zoom must finish before the callback, so the next stage starts from the zoomed
        // frame.
        Tweener tween = HOTween.To(this.transform, 0.2f, new TweenParms()
            .Prop("localScale", Vector3.one * 1.5f)
            .Prop("localPosition", new Vector3(150, 200, 0))
            .Ease(EaseType.EaseInBack)
        );
        // Polls every frame instead of an OnComplete callback so the wait stays in this coroutine.
        while (!tween.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        //コールバック関数
        if (_onCompleteCallback != null)
        {
            _onCompleteCallback(_isHighSpeed, _isRight);
        }
    }

    private void LateUpdate()
    {
        if (this._isFix)
        {
            if (_isHighSpeed)
            {
                // On a high-speed spin the avatar turns with the wheel, flipped by 180 degrees so
                // it hangs off the rim.
                Vector3 euler = _wheelAnimation.container.transform.eulerAngles;
                Vector3 eulerNew = new Vector3(0f, 0f, euler.z + 180f);
                this._avatarContainerTransform.localRotation = Quaternion.Euler(eulerNew);
            }

            // The direction is only set when the side changes, so the pose and sweat are not reset
            // every frame.
            if (this._avatarContainerTransform.localPosition.x > 0.0f &&
                this._avatar.direction != BaseAvatarAnimation.Direction.BackLeft)
            {
                this._avatar.direction = BaseAvatarAnimation.Direction.BackLeft;
                this._sweat.transform.localScale = new Vector3(this._sweatScale, this._sweatScale, this._sweatScale);
                this._sweatTarget.transform.localPosition = _sweatTargetRightPosition;
            }
            else if (this._avatarContainerTransform.localPosition.x <= 0.0f &&
                this._avatar.direction != BaseAvatarAnimation.Direction.BackRight)
            {
                this._avatar.direction = BaseAvatarAnimation.Direction.BackRight;
                this._sweat.transform.localScale = new Vector3(-this._sweatScale, this._sweatScale, this._sweatScale);
                this._sweat.transform.localPosition = Vector3.zero;
                this._sweatTarget.transform.localPosition = _sweatTargetLeftPosition;
            }

            // Runs in LateUpdate so the avatar follows the wheel after it has moved this frame.
            this._avatarContainerTransform.position = this._avatarTarget.transform.position;
            this._sweat.transform.position = this._sweatTarget.transform.position;
        }
    }
}
