/*
 * Plays a batter hit from a front-left view. The batter starts in a batter pose and changes to a
 * look pose when play begins. Once the throw clip has finished, the hit sound, spark, onomatopoeia
 * and line effect start, and the batting clip and panel shake start with them. No inspector field
 * selects the avatar type, so the batter always comes from the position-only GetAvatar overload.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// コマ103
/// </summary>
public class ComaAnime103 : ComaAnimeBase
{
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

        // Unlike panels 101 and 102, no avatar type or slot number is passed, only the fielder
        // position type.
        _avatar = GetAvatar(Obtero.Const.FieldingPositionType.Fielder);
        SetAvatarContainer(_avatar, _depthTarget, _avatarContainer.transform);
        _avatar.direction = BaseAvatarAnimation.Direction.FrontLeft;
        PlayAnimation(_avatar, PlayerAvatarAnimation.AnimationName.BatterPose, NpcAvatarAnimation.AnimationName.BatterPose);

        _onomatopeMotion.gameObject.SetActive(false);
        _sparkParticle.gameObject.SetActive(false);
        _lineEffect.gameObject.SetActive(false);

        _animation = GetComponent<Animation>();
    }

    protected override IEnumerator CoPlay()
    {
        PlayAnimation(_avatar, PlayerAvatarAnimation.AnimationName.BattingOverLook, NpcAvatarAnimation.AnimationName.BattingOverLook);
        yield return new WaitForSeconds(0.2f);

        _animation.Play("ComaAnime103BallThrow");
        while (_animation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        // The hit sound is played before the effects are enabled, while 101 and 102 play it beside
        // the batting clip. There is no yield in between, so they all still start in the same
        // frame.
        SoundManager.Instance.PlaySE(SeId.GameBatterHit);
        _sparkParticle.gameObject.SetActive(true);
        _onomatopeMotion.gameObject.SetActive(true);
        _onomatopeMotion.Setup();
        _onomatopeMotion.Shake(40, null);
        _curveTrail.Clear();

        _animation.Play("ComaAnime103BallBatting");
        Shake(null);
        _lineEffect.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        _lineEffect.gameObject.SetActive(false);
        // Only the line effect and onomatopoeia are turned off. The spark particles keep running
        // into the base sequence.
        _onomatopeMotion.gameObject.SetActive(false);

        yield return base.CoPlay();
    }
}
