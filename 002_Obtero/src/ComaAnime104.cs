/*
 * Plays a strikeout. A batter of the inspector-chosen avatar type faces front-left, and a mob
 * catcher waits in its own container. After 0.4 seconds the batter readies, and 0.2 seconds later
 * the throw clip runs. When the clip ends, the air burst plays, the catcher switches to its
 * good-catch pose, the catcher container shakes lightly and the onomatopoeia shakes in.
 * AnimationEventSwing plays the swing together with the struck-out sound. The batting helpers
 * CustomCurveTrail and spark are not used here. The line effect and onomatopoeia are hidden again
 * half a second after the catch.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// コマ104
/// </summary>
public class ComaAnime104 : ComaAnimeBase
{
    [SerializeField]
    private ComaAnimeBase.AvatarType _avatarType = ComaAnimeBase.AvatarType.None;

    [SerializeField]
    private UISprite _depthTarget;

    [SerializeField]
    private GameObject _batterContainer;

    [SerializeField]
    private GameObject _catcherContainer;

    [SerializeField]
    private MotionObject _onomatopeMotion;

    [SerializeField]
    private CustomCurveTrail _curveTrail;

    [SerializeField]
    private AirBurstEffect _airBurst;

    [SerializeField]
    private GameObject _lineEffect;

    private BaseAvatarAnimation _batterAvatar;
    private MobAvatarAnimation _catcherAvatar;
    private Animation _animation;

    public override void SetUp()
    {
        base.SetUp();

        _batterAvatar = GetAvatar(_avatarType, Obtero.Const.FieldingPositionType.Fielder, 1);
        SetAvatarContainer(_batterAvatar, _depthTarget, _batterContainer.transform);
        _batterAvatar.direction = BaseAvatarAnimation.Direction.FrontLeft;
        PlayAnimation(_batterAvatar, PlayerAvatarAnimation.AnimationName.SwingWait, NpcAvatarAnimation.AnimationName.SwingWait);

        // The explicit cast requires GetMobAvatar to return a MobAvatarAnimation. Any other
        // reference type throws InvalidCastException here.
        _catcherAvatar = (MobAvatarAnimation)GetMobAvatar();
        // The catcher is attached by hand instead of through SetAvatarContainer, as the batter is.
        // After assigning transform.parent, the local position and scale are reset so that it sits
        // at the container's origin at unit size.
        _catcherAvatar.renderQueueAdjuster.targetWidget = _depthTarget;
        _catcherAvatar.transform.parent = _catcherContainer.transform;
        _catcherAvatar.Play(MobAvatarAnimation.AnimationName.CatcherWait);
        _catcherAvatar.transform.localPosition = Vector3.zero;
        _catcherAvatar.transform.localScale = Vector3.one;

        _onomatopeMotion.gameObject.SetActive(false);
        // The air burst stays inactive until the catch, when CoPlay switches it on and calls Play
        // on it.
        _airBurst.gameObject.SetActive(false);
        _lineEffect.gameObject.SetActive(false);

        _animation = GetComponent<Animation>();
    }

    protected override IEnumerator CoPlay()
    {
        yield return new WaitForSeconds(0.4f);
        PlayAnimation(_batterAvatar, PlayerAvatarAnimation.AnimationName.SwingReady, NpcAvatarAnimation.AnimationName.SwingReady);
        yield return new WaitForSeconds(0.2f);

        _animation.Play("ComaAnime104BallThrow");
        while (_animation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        _airBurst.gameObject.SetActive(true);
        _airBurst.Play();
        _catcherAvatar.Play(MobAvatarAnimation.AnimationName.CatcherCatchGood);
        // The catcher container must carry its own MotionObject. Its shake strength of 10 is much
        // weaker than the onomatopoeia's 40, so the catcher area jolts only slightly.
        _catcherContainer.gameObject.GetComponent<MotionObject>().Setup();
        _catcherContainer.gameObject.GetComponent<MotionObject>().Shake(10, null);
        _onomatopeMotion.gameObject.SetActive(true);
        _onomatopeMotion.Setup();
        _onomatopeMotion.Shake(40, null);

        _lineEffect.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        _lineEffect.gameObject.SetActive(false);
        _onomatopeMotion.gameObject.SetActive(false);

        yield return base.CoPlay();
    }

    /// <summary>
    /// This is the only code in the class that plays the Swing animation and the struck-out sound,
    /// and CoPlay never calls it. Because the sound is tied to this call, it plays at the moment of
    /// the swing, not at the catch.
    /// </summary>
    private void AnimationEventSwing()
    {
        PlayAnimation(_batterAvatar, PlayerAvatarAnimation.AnimationName.Swing, NpcAvatarAnimation.AnimationName.Swing);
        SoundManager.Instance.PlaySE(SeId.GameBatterStruckOut);
    }
}
