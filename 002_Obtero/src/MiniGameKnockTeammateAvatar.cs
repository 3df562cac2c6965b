/*
 * Wraps one pooled player avatar for the knock minigame. SetUp takes the avatar from the pool on
 * first use, parents it here at the entrance point and applies the animation data. The Play
 * methods switch its animation, and Enter runs it from the entrance point to this object's
 * position. Format drops the reference, so the next SetUp fetches a fresh pooled avatar. Until
 * SetUp has run, the Play methods and Enter do nothing.
 */
using UnityEngine;
using Beltelio;
using Holoville.HOTween;
using Obtero.Models.Data;

public class MiniGameKnockTeammateAvatar : Beltelio.Scene.BaseScript
{
    [SerializeField] BaseAvatarAnimation.Direction _direction;
    [SerializeField] Transform _entrancePoint;

    [SerializeField] UIWidget _renderQueueTarget;
    PlayerAvatarAnimation _avatarAnimation;

    public void SetUp( PlayerAvatarAnimationData animationData )
    {
        if ( _avatarAnimation == null )
        {
            _avatarAnimation = PoolingManager.Instance.GetPoolingObject<PlayerAvatarAnimation>();
            _avatarAnimation.transform.parent = transform;
            _avatarAnimation.transform.localScale = Vector3.one;
            _avatarAnimation.transform.position = _entrancePoint.position;
            _avatarAnimation.renderQueueAdjuster.targetWidget = _renderQueueTarget;
        }
        _avatarAnimation.direction = _direction;
        _avatarAnimation.SetUp( animationData );
    }
    public override void Format()
    {
        _avatarAnimation = null;
        base.Format();
    }

    public void PlayStand()
    {
        if ( _avatarAnimation != null )
        {
            _avatarAnimation.Play( PlayerAvatarAnimation.AnimationName.Stand );
        }
    }
    public void PlayDepressed()
    {
        if ( _avatarAnimation != null )
        {
            _avatarAnimation.Play( PlayerAvatarAnimation.AnimationName.Tired );
        }
    }
    public void PlayJoy()
    {
        if ( _avatarAnimation != null )
        {
            _avatarAnimation.Play( PlayerAvatarAnimation.AnimationName.JoySingle );
        }
    }

    public void Enter()
    {
        if ( _avatarAnimation == null ) return;

        _avatarAnimation.transform.position = _entrancePoint.position;
        // Faces the runner toward this object: an entrance point with a larger x than this object
        // gives FrontLeft, otherwise FrontRight.
        _avatarAnimation.direction = 
            _entrancePoint.position.x > transform.position.x 
            ? BaseAvatarAnimation.Direction.FrontLeft : BaseAvatarAnimation.Direction.FrontRight;
        _avatarAnimation.Play( PlayerAvatarAnimation.AnimationName.Run );

        HOTween.To(
            _avatarAnimation.transform,
            0.3f,
            new TweenParms()
                .Prop( "position", transform.position )
                .Ease( EaseType.Linear )
                .OnComplete( () =>
                {
                    // Format may clear the reference during the 0.3 second tween, so it is checked
                    // again before the configured direction and standing pose are restored.
                    if ( _avatarAnimation != null ) 
                    {
                        _avatarAnimation.direction = _direction;
                        _avatarAnimation.Play( PlayerAvatarAnimation.AnimationName.Stand );
                    }
                }
            ));
    }
}
