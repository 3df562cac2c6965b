/*
 * Plays a batter hit like panel 101, but with a different pose chain. The avatar type chosen in
 * the inspector waits in a batter pose and switches to its over-action when play starts. After the
 * throw clip finishes, the follow-through pose starts together with the batting clip, spark,
 * onomatopoeia, panel shake and hit sound. Effects are hidden at setup. Half a second after impact
 * the line effect and onomatopoeia are hidden again, while the spark stays on.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// コマ102
/// </summary>
public class ComaAnime102 : ComaAnimeBase
{
    [SerializeField]
    private ComaAnimeBase.AvatarType _avatarType = ComaAnimeBase.AvatarType.None;

    [SerializeField]
    private UISprite _depthTarget;

    [SerializeField]
    private GameObject _avatarContainer;

    [SerializeField]
    private MotionObject _onomatopeMotion;

    [SerializeField]
    private CustomCurveTrail _curveTrail;

    [SerializeField]
    private ParticleSystem _sparkParticle;

    [SerializeField]
    private GameObject _lineEffect;

    private BaseAvatarAnimation _avatar;
    private Animation _animation;

    public override void SetUp()
    {
        base.SetUp();

        _avatar = GetAvatar(_avatarType, Obtero.Const.FieldingPositionType.Fielder, 1);
        SetAvatarContainer(_avatar, _depthTarget, _avatarContainer.transform);
        _avatar.direction = BaseAvatarAnimation.Direction.FrontRight;
        PlayAnimation(_avatar, PlayerAvatarAnimation.AnimationName.BatterPose, NpcAvatarAnimation.AnimationName.BatterPose);

        _onomatopeMotion.gameObject.SetActive(false);
        _sparkParticle.gameObject.SetActive(false);
        _lineEffect.gameObject.SetActive(false);

        // Its clips are played by name, so this component must contain both the ComaAnime102 throw
        // clip and the batting clip.
        _animation = GetComponent<Animation>();
    }

    protected override IEnumerator CoPlay()
    {
        PlayAnimation(_avatar, PlayerAvatarAnimation.AnimationName.BattingOverAction, NpcAvatarAnimation.AnimationName.BattingOverAction);
        yield return new WaitForSeconds(0.2f);

        _animation.Play("ComaAnime102BallThrow");
        // Waits one frame at a time until the throw clip is no longer playing, so the impact
        // happens right after the throw.
        while (_animation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        _sparkParticle.gameObject.SetActive(true);
        _onomatopeMotion.gameObject.SetActive(true);
        _onomatopeMotion.Setup();
        _onomatopeMotion.Shake(40, null);
        _curveTrail.Clear();

        _animation.Play("ComaAnime102BallBatting");
        // Unlike panel 101, the follow-through pose is started directly here, in the same frame as
        // the batting clip. It is not triggered from a separate method.
        PlayAnimation(_avatar, PlayerAvatarAnimation.AnimationName.BattingOverActionAfter, NpcAvatarAnimation.AnimationName.BattingOverActionAfter);
        Shake(null);
       	SoundManager.Instance.PlaySE(SeId.GameBatterHit);
        _lineEffect.gameObject.SetActive(true);
        // After this wait the line effect and onomatopoeia are hidden, but the spark particles
        // stay active.
        yield return new WaitForSeconds(0.5f);
        _lineEffect.gameObject.SetActive(false);
        _onomatopeMotion.gameObject.SetActive(false);

        yield return base.CoPlay();
    }

}
