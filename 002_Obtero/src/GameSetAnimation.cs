/*
 * Plays a timed "game set" cut-in. SetUp places the umpire avatar and resets the animated parts to
 * their start pose. Play stores a completion callback and starts CoPlayAnimation, which opens the
 * viewport and frame, zooms the background and umpire, shakes both bases, and shows the text,
 * onomatope and line effect with a cheer voice. It then fades in a white cover before calling
 * back. SetUp must run before Play, because the coroutine uses the umpire avatar that SetUp
 * creates.
 */
using DG.Tweening;
using Holoville.HOTween;
using Beltelio;
using UnityEngine;

public class GameSetAnimation : SpeedScaleAnimation
{
    [SerializeField]
    protected GameObject _umpireContainer;

    [SerializeField]
    protected UIWidget _umpireDepthTarget;

    [SerializeField]
    protected MobAvatarAnimation _mobAvatarPrefab;

    [SerializeField]
    protected GameObject _onomatope;

    [SerializeField]
    protected GameObject _LineEffect;

    [SerializeField]
    protected GameObject _text;

    [SerializeField]
    protected GameObject _bg;

    [SerializeField]
    protected ColorObject _white;

    [SerializeField]
    private MotionObject _base;

    [SerializeField]
    private MotionObject _frontBase;

    [SerializeField]
    private Transform _viewportTop;

    [SerializeField]
    private Transform _viewportBottom;

    [SerializeField]
    private Transform _frameTop;

    [SerializeField]
    private Transform _frameBottom;

    private BaseGameAnimation.OnBaseGameAnimationComplete _callback;

    private MobAvatarAnimation _umpireAvatar;

    /// <summary>
    /// Duration of the viewport and frame opening tweens; the coroutine's first fixed wait is also
    /// 0.08 s, so changing this value alone puts the two out of step.
    /// </summary>
    private float _openTime = 0.08f;

    /// <summary>
    /// Tweens only localPosition, so the target's rotation and scale are left as they are.
    /// </summary>
    private void Move(Transform target, float duration, Vector3 targetPosition, EaseType easetype)
    {
        HOTween.To(target, duration, new TweenParms().Prop("localPosition", targetPosition).Ease(easetype));
    }

    public override void Awake()
    {
        base.Awake();
        // as the prefab file filled: the text carried its Animation
        if (_text.GetComponent<Animation>() == null) _text.AddComponent<Animation>();
    }

    public override void SetUp(params object[] args)
    {
        base.SetUp(args);

        // The avatar is fetched and parented only on the first SetUp; later calls reuse the same
        // instance and just reset its pose.
        if (_umpireAvatar == null)
        {
            _umpireAvatar = IntoContainer<MobAvatarAnimation>(GetMobAvatar(_mobAvatarPrefab), _umpireContainer, _umpireDepthTarget);
        }

        _umpireContainer.SetActive(true);
        _umpireAvatar.direction = BaseAvatarAnimation.Direction.FrontLeft;
        _umpireAvatar.Play(MobAvatarAnimation.AnimationName.PlateUmpireCallFourBallStay);

        // Start pose for the umpire; CoPlayAnimation tweens it to y -200 and then y -235, and
        // scales it to 1.05 and then 2, so these values are reset for each run.
        _umpireContainer.transform.localPosition = new Vector3(-15, -165, 0);
        _umpireContainer.transform.localScale = new Vector3(1, 1, 1);

        _bg.transform.localScale = new Vector3(1, 1, 1);

        _onomatope.SetActive(false);
        _LineEffect.SetActive(false);
        _text.SetActive(false);
        _white.gameObject.SetActive(false);

        // The onomatope starts far below, at y -1155, and later slides up to y -15; alpha 0 keeps
        // the white cover invisible until its fade.
        _onomatope.transform.localPosition = new Vector3(0, -1155, 0);
        _white.alpha = 0;

        // Viewports and frames start closed at y 0 and open to +165 and -165, a 330-unit gap; only
        // y is reset for the viewports, so their x and z are kept.
        _viewportTop.localPosition = new Vector3(_viewportTop.localPosition.x, 0, _viewportTop.localPosition.z);
        _viewportBottom.localPosition = new Vector3(_viewportBottom.localPosition.x, 0, _viewportBottom.localPosition.z);
        _frameTop.localPosition = Vector3.zero;
        _frameBottom.localPosition = Vector3.zero;
    }

    public void Play(BaseGameAnimation.OnBaseGameAnimationComplete callback = null)
    {
        _callback = callback;
        StartCoroutine(CoPlayAnimation());
    }

    public System.Collections.IEnumerator CoPlayAnimation()
    {
        // Waits one frame before any tween starts.
        yield return null;

        var topTarget = new Vector3(0f, 165f, 0f);
        var bottomTarget = new Vector3(0f, -165f, 0f);
        var viewportTopTarget = new Vector3(_viewportTop.localPosition.x, 165f, _viewportTop.localPosition.z);
        var viewportBottomTarget = new Vector3(_viewportBottom.localPosition.x, -165f, _viewportBottom.localPosition.z);

        // ビューポートの変形
        Move(_viewportTop.transform, _openTime, viewportTopTarget, EaseType.EaseOutCubic);
        Move(_viewportBottom.transform, _openTime, viewportBottomTarget, EaseType.EaseOutCubic);

        // 枠表示
        Move(_frameTop.transform, _openTime, topTarget, EaseType.EaseOutCubic);
        Move(_frameBottom.transform, _openTime, bottomTarget, EaseType.EaseOutCubic);

        // The whole run takes one frame plus 0.08 + 0.25 + 0.05 + 0.1 + 0.1 + 1 + 0.6 = 2.18 s
        // before the callback.
        yield return new WaitForSeconds(0.08f);

        // アバター表示
        _umpireAvatar.Play(MobAvatarAnimation.AnimationName.PlateUmpireCallOut);

        HOTween.To(_bg.transform, 0.25f, new TweenParms().Prop("localScale", new Vector3(1.05f, 1.05f, 1)).Ease(EaseType.Linear));
        HOTween.To(_umpireContainer.transform, 0.25f, new TweenParms().Prop("localPosition", new Vector3(-15, -200, 0)).Ease(EaseType.Linear));
        HOTween.To(_umpireContainer.transform, 0.25f, new TweenParms().Prop("localScale", new Vector3(1.05f, 1.05f, 1)).Ease(EaseType.Linear));
        yield return new WaitForSeconds(0.25f);

        HOTween.To(_bg.transform, 0.06f, new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f, 1)).Ease(EaseType.EaseOutBack));
        HOTween.To(_umpireContainer.transform, 0.06f, new TweenParms().Prop("localPosition", new Vector3(-15, -235, 0)).Ease(EaseType.EaseOutCubic));
        HOTween.To(_umpireContainer.transform, 0.06f, new TweenParms().Prop("localScale", new Vector3(2, 2, 1)).Ease(EaseType.EaseOutCubic));
        // Waits 0.05 s against 0.06 s tweens, so the shake and text begin about 0.01 s before the
        // zoom ends.
        yield return new WaitForSeconds(0.05f);

        _base.Shake(5f, null, 0.1f);
        _frontBase.Shake(5f, null, 0.1f);
        _text.SetActive(true);
        _text.GetComponent<Animation>().Play();

        yield return new WaitForSeconds(0.1f);
        _onomatope.SetActive(true);
        // Slides up from y -1155, where SetUp placed it.
        HOTween.To(_onomatope.transform, 0.1f, new TweenParms().Prop("localPosition", new Vector3(0f, -15, 0f)).Ease(EaseType.EaseOutCubic));

        yield return new WaitForSeconds(0.1f);
        _LineEffect.SetActive(true);

        Singleton<SoundManager>.Instance.PlayVoice(VoiceId.GameCheerGreat, 1.0f);

        yield return new WaitForSeconds(1f);

        _white.gameObject.SetActive(true);
        _white.ChangeAlpha(1, 0.6f, null, EaseType.Linear);

        yield return new WaitForSeconds(0.6f);

        // The callback runs at most once per Play and is cleared after use.
        if (_callback != null)
        {
            _callback();
            _callback = null;
        }

        _umpireAvatar.ReleaseBoneAnimation();
    }

    protected MobAvatarAnimation GetMobAvatar(MobAvatarAnimation mobAvatarPrefab)
    {
        // The first call registers a pool of 2 MobAvatarAnimation objects built from the prefab;
        // every call then takes one object from that pool.
        if (!Singleton<PoolingManager>.Instance.IsPooling<MobAvatarAnimation>())
        {
            Singleton<PoolingManager>.Instance.AddPoolingObject<MobAvatarAnimation>(mobAvatarPrefab, 2, PoolingManager.ShortageBehaviour.Add, true);
        }
        var avatar = Singleton<PoolingManager>.Instance.GetPoolingObject<MobAvatarAnimation>();

        return avatar;
    }

    /// <summary>
    /// 引数のオブジェクトを指定コンテナーに入れて、Transform周りをリセットする
    /// </summary>
    /// <returns>The into container.</returns>
    /// <param name="obj">Object.</param>
    /// <param name="container">Container.</param>
    protected T IntoContainer<T>(object obj, GameObject container, UIWidget targetDepth) where T : BaseAvatarAnimation
    {
        // The cast throws InvalidCastException when obj is not a T.
        var avatarAnimation = (T)obj;
        avatarAnimation.transform.parent = container.transform;
        avatarAnimation.transform.localPosition = Vector3.zero;
        avatarAnimation.transform.localScale = Vector3.one;
        // The given widget becomes the target of the avatar's render queue adjuster.
        avatarAnimation.renderQueueAdjuster.targetWidget = targetDepth;

        return avatarAnimation;
    }
}
