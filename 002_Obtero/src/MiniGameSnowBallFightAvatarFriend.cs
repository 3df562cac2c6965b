/*
 * Base for a friendly snowball-fight figure. Setup takes a player avatar from a pool, or gives it
 * back when passed no data, and parents it under _container. Hit shakes the figure through the
 * MotionObject and plays a hit clip on its Animation, waiting until the clip ends. Reset stops any
 * running hit and puts the avatar back into a squatting pose facing the side set in _direction.
 */
using UnityEngine;
using Beltelio;

// The avatar's prefab carried the MotionObject that shakes it and the Animation of its hit.
[RequireComponent(typeof(MotionObject), typeof(Animation))]
public class MiniGameSnowBallFightAvatarFriend : Beltelio.Scene.BaseScript
{
  [SerializeField]
  protected Direction _direction;
  [SerializeField]
  protected Transform _container;
  [SerializeField]
  private PlayerAvatarAnimation _playerPrefab;

  private PlayerAvatarAnimation.AnimationName _lastAnimationName;

  protected PlayerAvatarAnimation _avatar;
  public PlayerAvatarAnimation avatar { get { return _avatar; } }

  protected MotionObject _motion;

  public override void Awake()
  {
    base.Awake();
    // RequireComponent guarantees the MotionObject exists when this runs.
    _motion = this.gameObject.GetComponent<MotionObject>();
  }

  public virtual void Setup( Obtero.Models.Data.PlayerAvatarAnimationData avatarData, UIWidget depthTarget )
  {
    // Data with no avatar builds one; no data with an avatar releases it; any other mix changes
    // nothing.
    if( avatarData != null && _avatar == null )
    {
      if( !Singleton<PoolingManager>.Instance.IsPooling<PlayerAvatarAnimation>() )
      {
        Singleton<PoolingManager>.Instance.AddPoolingObject<PlayerAvatarAnimation>( _playerPrefab, 1, PoolingManager.ShortageBehaviour.Add );
      }
      _avatar = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
      _avatar.transform.parent = _container;
      _avatar.transform.localPosition = Vector3.zero;
      _avatar.transform.localScale = Vector3.one;

      _avatar.renderQueueAdjuster.targetWidget = depthTarget;

      _avatar.SetUp( avatarData );
      _avatar.Play( PlayerAvatarAnimation.AnimationName.Stand.ToString(), BaseAvatarAnimation.Direction.BackRight );
      _avatar.renderQueueAdjuster.ignoreFormat = true;

      // Reset runs last, so a new avatar starts out squatting rather than standing.
      Reset();
    }
    else if( _avatar != null && avatarData == null )
    {
      Singleton<PoolingManager>.Instance.ReleasePoolingObject<PlayerAvatarAnimation>( _avatar );
      _avatar = null;
    }
  }

  public virtual void Hit()
  {
    StartCoroutine( CoHit() );
  }

  protected virtual System.Collections.IEnumerator CoHit()
  {
    _motion.Setup();
    _motion.Shake(20f, null, 0.1f);
    // The avatar is set to standing before the hit clip plays on this object's Animation.
    avatar.Play(PlayerAvatarAnimation.AnimationName.Stand, BaseAvatarAnimation.Direction.BackRight);

    var animation = GetComponent<Animation>();
    switch(_direction)
    {
      case Direction.Left:
        animation.Play("SnowBallPlayerHitLeft");
        break;
      case Direction.Right:
        animation.Play("SnowBallPlayerHitLeft");
        break;
    }

    while( animation.isPlaying ) yield return new WaitForEndOfFrame();
  }

  public virtual void Reset()
  {
    // This stops a running CoHit.
    StopAllCoroutines();

    _container.localRotation = Quaternion.Euler( new Vector3( 0f, 0f, 0f ) );
    _container.localPosition = new Vector3( 0f, 0f, 0f );

    // The null guard allows Reset while no avatar is set up.
    if( _avatar != null )
    {
      switch( _direction )
      {
        case Direction.Left:
          _avatar.Play( PlayerAvatarAnimation.AnimationName.SquatHide, BaseAvatarAnimation.Direction.BackLeft );
          break;
        case Direction.Right:
          _avatar.Play( PlayerAvatarAnimation.AnimationName.SquatHide, BaseAvatarAnimation.Direction.BackRight );
          break;
      }
    }
  }

  public enum Direction
  {
    Left,
    Right,
  }
}
