/*
 * Plays one batter hit. The avatar type chosen in the inspector starts in its swing-wait pose and
 * switches to swing-ready. The Animation component then plays the throw clip. Once that clip ends,
 * the spark, onomatopoeia, line effect, hit sound and panel shake all start in the same frame as
 * the batting clip. All effects are hidden during setup. Half a second after impact the line
 * effect and onomatopoeia are hidden again, while the spark particles stay active.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// コマ101
/// </summary>
public class ComaAnime101 : ComaAnimeBase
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
        PlayAnimation(_avatar, PlayerAvatarAnimation.AnimationName.SwingWait, NpcAvatarAnimation.AnimationName.SwingWait);

        _onomatopeMotion.gameObject.SetActive(false);
        _sparkParticle.gameObject.SetActive(false);
        _lineEffect.gameObject.SetActive(false);

        // The Animation on this same GameObject. CoPlay plays its clips by name, so this component
        // must hold both the throw clip and the batting clip.
        _animation = GetComponent<Animation>();
    }

    protected override IEnumerator CoPlay()
    {
        PlayAnimation(_avatar, PlayerAvatarAnimation.AnimationName.SwingReady, NpcAvatarAnimation.AnimationName.SwingReady);
        yield return new WaitForSeconds(0.2f);

        _animation.Play("ComaAnime101BallThrow");
        // Polls once per frame until the throw clip stops. Only after that are the impact effects
        // turned on.
        while (_animation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        _sparkParticle.gameObject.SetActive(true);
        _onomatopeMotion.gameObject.SetActive(true);
        _onomatopeMotion.Setup();
        _onomatopeMotion.Shake(40, null);
        _curveTrail.Clear();

        _animation.Play("ComaAnime101BallBatting");
        SoundManager.Instance.PlaySE(SeId.GameBatterHit);
        Shake(null);
        _lineEffect.gameObject.SetActive(true);
        // Only the line effect and onomatopoeia are switched off after this wait. The spark
        // particles are left active.
        yield return new WaitForSeconds(0.5f);
        _lineEffect.gameObject.SetActive(false);
        _onomatopeMotion.gameObject.SetActive(false);

        yield return base.CoPlay();
    }

    /// <summary>
    /// CoPlay never plays the Swing animation, so this is the only place in the class that does.
    /// The class itself has no call to this method.
    /// </summary>
    private void AnimationEventSwing()
    {
        PlayAnimation(_avatar, PlayerAvatarAnimation.AnimationName.Swing, NpcAvatarAnimation.AnimationName.Swing);
    }
}
