/*
 * Drives the on-screen actors of a snowball-fight mini game: the player, a rival, two servants,
 * optional raid teammates, a target marker and snow particles at three spots. Setup builds each
 * actor's avatar and picks a random starting spot. CoLeapUp and CoThrowReadyRival then move the
 * rival to the next spot, start that spot's particles, and run the rival's leap, wait and hide
 * coroutines. The rival last moved is held in _currentMotion, which the scoring properties, the
 * hit calls and the target all read, so HitEnemy and similar calls need a leap to have set it
 * first. Reset returns every actor to hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio;

public class MiniGameSnowBallFightAvatar : MiniGameAvatar
{
  /// <summary>
  /// The three depth widgets set draw order: the front one goes to the player, the middle one to
  /// teammates, and the back one to the rival and both servants.
  /// </summary>
  [SerializeField]
  private UIWidget _frontDepth;
  [SerializeField]
  private UIWidget _middleDepth;
  [SerializeField]
  private UIWidget _backDepth;
  [SerializeField]
  private MiniGameSnowBallFightAvatarRival _rivalMotion;
  [SerializeField]
  private List<MiniGameSnowBallFightAvatarServant> _servantMotions;
  [SerializeField]
  private MiniGameSnowBallFightAvatarPlayer _playerMotion;
  [SerializeField]
  private MiniGameChanceTimeEffect _chanceTimeEffect;
  [SerializeField]
  private MiniGameSnowBallFightTarget _targetObject;
  [SerializeField]
  private MiniGameSnowBallFightAvatarTeammateController _teammateController;
  [SerializeField]
  private MiniGameSnowBallFightAnotherBallController _anotherBall;
  /// <summary>
  /// Awake replaces whatever the inspector held with one Effect per spot.
  /// </summary>
  [SerializeField]
  private MiniGameSnowBallFightAvatar.Effect[] _snowEffects;

  /// <summary>
  /// The enemy whose leap progress is scored and hit; it is set on every leap and stays null until
  /// the first one.
  /// </summary>
  private MiniGameSnowBallFightAvatarEnemy _currentMotion;
  private Holoville.HOTween.Tweener _targetOutlineTweener;
  private Holoville.HOTween.Tweener _targetObjectTweener;

  /// <summary>
  /// An index into the spots, advanced by GetLocation and cast to a Location.
  /// </summary>
  private int _locationNum = 0;
  /// <summary>
  /// Local position of the rival at each spot. Its keys must match _scales, because
  /// GetEnemyLocationScale indexes both.
  /// </summary>
  private readonly Dictionary<MiniGameSnowBallFightResultDefinition.Location, Vector3> _locations = new Dictionary<MiniGameSnowBallFightResultDefinition.Location, Vector3>()
  {
    { MiniGameSnowBallFightResultDefinition.Location.Center, new Vector3( 17f,   7f, 1f)},
    { MiniGameSnowBallFightResultDefinition.Location.RightTop, new Vector3(192f, 44f, 1f)},
    { MiniGameSnowBallFightResultDefinition.Location.LeftTop, new Vector3(-175f, 45f, 1f)},
  };
  private readonly Dictionary<MiniGameSnowBallFightResultDefinition.Location, Vector3> _scales = new Dictionary<MiniGameSnowBallFightResultDefinition.Location, Vector3>()
  {
    { MiniGameSnowBallFightResultDefinition.Location.Center, new Vector3(0.80f, 0.80f, 1f)},
    { MiniGameSnowBallFightResultDefinition.Location.RightTop, new Vector3(0.75f, 0.75f, 1f)},
    { MiniGameSnowBallFightResultDefinition.Location.LeftTop, new Vector3(0.75f, 0.75f, 1f)},
  };

  /// <summary>
  /// The spot picked by the last GetLocation call, read by ThrowRival and the teammate combo.
  /// </summary>
  private MiniGameSnowBallFightResultDefinition.Location _location;
  public MiniGameSnowBallFightResultDefinition.Location location { get { return _location; } }

  public PlayerAvatarAnimation player { get { return _playerMotion.avatar; } }
  public NpcAvatarAnimation rival { get { return _rivalMotion.avatar; } }

  /// <summary>
  /// Before any leap these fall back to None and 0, so reading them early is harmless.
  /// </summary>
  public MiniGameCutin.ResultType resultType { get { return (_currentMotion != null) ? _currentMotion.GetCutinResult() : MiniGameCutin.ResultType.None; } }
  public float pointRate { get { return (_currentMotion != null) ? _currentMotion.GetPointRate() : 0f; } }

  public override void Awake()
  {
    base.Awake();
    // The scene file held the rival's two servants.
    _servantMotions.Add( MiniGameController.Own<MiniGameSnowBallFightAvatarServant>( null, transform ) );
    // Both servants must be in the list before SetDefaultPosition below, which indexes [0] and
    // [1].
    _servantMotions.Add( MiniGameController.Own<MiniGameSnowBallFightAvatarServant>( null, transform ) );
    // The scene file held a show and a slow snow effect at each of the three spots.
    _snowEffects = System.Array.ConvertAll( new[] { MiniGameSnowBallFightResultDefinition.Location.LeftTop, MiniGameSnowBallFightResultDefinition.Location.RightTop, MiniGameSnowBallFightResultDefinition.Location.Center },
      location => new Effect { location = location, showParticle = MiniGameController.Own<ParticleSystem>( null, transform ), slowParticle = MiniGameController.Own<ParticleSystem>( null, transform ) } );

    SetDefaultPosition(new Transform[]
        {
          _playerMotion.transform,
          _rivalMotion.transform,
          _servantMotions[0].transform,
          _servantMotions[1].transform,
        }
    );
  }

  public override void Setup( OnComplete onSetupComplete )
  {
    base.Setup( onSetupComplete );

    var state = MiniGameHelper.GetMiniGameState();
    Debug.LogWarning( "state: " + state.ToString() );

    var playerData = state.playerAvatarAnimationData;
    _playerMotion.Setup( playerData, _frontDepth );
    _rivalMotion.Setup( state.miniGame.characterId, _backDepth );
    _rivalMotion.enemyType = MiniGameSnowBallFightAvatarEnemy.EnemyType.Rival;

    // Teammates are set up only in a team multi-raid event.
    if( state.miniGame.eventMinigameType == Obtero.Const.EventMinigameType.TeamMultiRaid )
    {
      _teammateController.Setup( _middleDepth );
    }

    var teamInfo = Obtero.Service.RaidTeamServiceGenerated.New().GetState();
    // This needs at least two opponent avatar ids. Servants share the back depth with the rival.
    for( int i = 0; i < 2; ++i )
    {
      _servantMotions[i].Setup( teamInfo.opponentAvatarIds[i], _backDepth );
      _servantMotions[i].enemyType = MiniGameSnowBallFightAvatarEnemy.EnemyType.Servant;
    }

    // The integer Random.Range excludes its maximum, so this gives 0, 1 or 2, and the first
    // GetLocation starts from a random point.
    _locationNum = Random.Range( 0, _locations.Count );
  }

  public void StartShow()
  {
    _rivalMotion.gameObject.SetActive( true );
    // The rival's opening appearance uses the Normal motion with a fixed 0.2 s rise.
    StartCoroutine( _rivalMotion.CoLeapUp( 0.2f, MiniGameSnowBallFightResultDefinition.Motion.Normal ) );
  }

  public void StartHide()
  {
    StartCoroutine( _rivalMotion.CoHide() );
  }

  public System.Collections.IEnumerator CoLeapUp()
  {
    // The loop waits one interval from the definition, then moves the rival through several spots.
    yield return new WaitForSeconds(MiniGameSnowBallFightResultDefinition.GetInterval());

    for( int i = 0; i < Random.Range( 1, 5 ); ++i )
    {
      var location = GetLocation();
      // All particles are switched off first, so only the new spot's show particle runs.
      ReseetParticle();
      GetParticleByLocation( location ).gameObject.SetActive( true );
      GetParticleByLocation( location ).Play();
      yield return StartCoroutine( CoLeapUpMotion( location ) );
      // Each pass waits for the hide to finish before the next spot is chosen.
      yield return StartCoroutine( CoHideMotion() );
    }
  }

  public void HideRival()
  {
    StartCoroutine( _rivalMotion.CoHide() );
  }

  private System.Collections.IEnumerator CoLeapUpMotion( MiniGameSnowBallFightResultDefinition.Location location )
  {
    // Index 0 holds the position and index 1 the scale.
    var locationValues = GetEnemyLocationScale( location );
    // _currentMotion and the target's enemy are set before the leap starts, so scoring reads
    // during the rise refer to this rival.
    _currentMotion = _rivalMotion;
    _targetObject.currentEnemy = _currentMotion;

    _currentMotion.transform.localPosition = locationValues[0];
    _currentMotion.transform.localScale = locationValues[1];
    _currentMotion.gameObject.SetActive( true );
    _currentMotion.Reset();

    var leapupTime = MiniGameSnowBallFightResultDefinition.GetLeapUpTime();
    Singleton<SoundManager>.Instance.PlaySE( SeId.SlideTab );
    // The Over motion is used here, while the throw path lets the definition choose the motion.
    yield return StartCoroutine( _currentMotion.CoLeapUp( leapupTime, MiniGameSnowBallFightResultDefinition.Motion.Over ) );
  }

  private System.Collections.IEnumerator CoHideMotion()
  {
    yield return StartCoroutine( _currentMotion.CoHide() );
    // The rival is deactivated only after its hide tween has finished.
    _currentMotion.gameObject.SetActive( false );
  }

  private System.Collections.IEnumerator CoLeapUpThrowMotion( MiniGameSnowBallFightResultDefinition.Location location )
  {
    var locationValues = GetEnemyLocationScale( location );
    _rivalMotion.transform.localPosition = locationValues[0];
    _rivalMotion.transform.localScale = locationValues[1];
    _rivalMotion.gameObject.SetActive( true );
    _currentMotion.Reset();
    _currentMotion = _rivalMotion;
    _targetObject.currentEnemy = _currentMotion;

    // The definition chooses the motion, and the wait length below depends on that choice.
    var motion = MiniGameSnowBallFightResultDefinition.GetMotion();
    var leapupTime = MiniGameSnowBallFightResultDefinition.GetLeapUpTime();
    yield return StartCoroutine( _rivalMotion.CoLeapUp( leapupTime, motion ) );

    var waitTime = MiniGameSnowBallFightResultDefinition.GetWaitTimeByMotion( motion );      
    // Wait starts its own coroutine and returns at once. The loop polls isPlaying every frame
    // until CoWait clears it.
    _rivalMotion.Wait( waitTime, motion );
    while( _rivalMotion.isPlaying ) yield return new WaitForEndOfFrame();
  }

  /// <summary>
  /// Returns the first Effect that matches the spot, or null if none does. isSlow picks the slow
  /// particle over the show one.
  /// </summary>
  private ParticleSystem GetParticleByLocation( MiniGameSnowBallFightResultDefinition.Location location, bool isSlow = false )
  {
    foreach( var effect in _snowEffects )
    {
      if( effect.location == location )
      {
        return isSlow ? effect.slowParticle : effect.showParticle;
      }
    }

    return null;
  }

  private MiniGameSnowBallFightResultDefinition.Location GetLocation()
  {
    // With three spots this is Random.Range(1, 2), which is always 1. The index steps 0→1→2→0, so
    // the next spot always differs from the last.
    _locationNum += Random.Range( 1, _locations.Count - 1 );
    _locationNum = _locationNum % _locations.Count;
    // The index is cast straight to the enum, so the enum's underlying values must run from 0 to
    // Count-1.
    _location = ( MiniGameSnowBallFightResultDefinition.Location )_locationNum;
    return _location;
  }

  private List<Vector3> GetEnemyLocationScale( MiniGameSnowBallFightResultDefinition.Location location )
  {
    return new List<Vector3>() { _locations[location], _scales[location] };
  }

	//---------------------------------------
  // モーション
  //---------------------------------------
  public System.Collections.IEnumerator CoThrowReadyRival()
  {
    var location = GetLocation();

    ReseetParticle();
    // The throw path uses the slow particle, while CoLeapUp uses the show one.
    GetParticleByLocation( location, true ).gameObject.SetActive( true );
    GetParticleByLocation( location, true ).Play();

    Singleton<SoundManager>.Instance.PlaySE( SeId.SlideTab );
    yield return StartCoroutine( CoLeapUpThrowMotion( location ) );

    // The target appears only after the leap and the whole wait have ended.
    _targetObject.gameObject.SetActive( true );
  }

  public void ThrowRival()
  {
    // This uses the spot chosen by the last GetLocation call.
    switch( location )
    {
	  case MiniGameSnowBallFightResultDefinition.Location.LeftTop:
        // The 40-unit left shift adds up on each call. The enemy's Reset sets the avatar's local
        // position back to zero.
        _rivalMotion.avatar.transform.localPosition += new Vector3( -40f, 0f, 0f );
        _rivalMotion.avatar.Play( NpcAvatarAnimation.AnimationName.PitchingSummaryLeftArm, BaseAvatarAnimation.Direction.FrontRight );
        break;
      case MiniGameSnowBallFightResultDefinition.Location.Center:
	  case MiniGameSnowBallFightResultDefinition.Location.RightTop:
        _rivalMotion.avatar.Play( NpcAvatarAnimation.AnimationName.PitchingSummary, BaseAvatarAnimation.Direction.FrontLeft );
        break;
    }
  }

  //---------------------------------------
  // モーション
  //---------------------------------------
  public void ReadyPlayer()
  {
    // Puts the player and the teammates into the throw-ready pose together.
    _playerMotion.Ready();
    _teammateController.Ready();
  }

  public void ThrowPlayer()
  {
    _playerMotion.Throw();
  }

  public System.Collections.IEnumerator CoStartChanceTimePlayer()
  {
    yield return StartCoroutine( _playerMotion.CoStartChanceTime() );
  }

  public System.Collections.IEnumerator CoReadyChanceTimePlayer()
  {
    yield return StartCoroutine( _playerMotion.CoReadyChanceTime() );
  }


  //---------------------------------------
  // モーション
  //---------------------------------------
  public void HitEnemy( MiniGameCutin.ResultType resultType )
  {
    // This acts on _currentMotion, so it needs a leap first. The base enemy Hit does nothing, so
    // the visible effect comes from the enemy's subclass.
    _currentMotion.Hit( resultType );
  }

  public void MissHideEnemy()
  {
    _currentMotion.MissHide();
  }

  public void StopEnemy()
  {
    // StopEnemy and HideJustTime act on the rival directly, not on _currentMotion.
    _rivalMotion.Stop();
  }

  public void HideJustTime()
  {
    _rivalMotion.HideJustTime();
  }

 
  //---------------------------------------
  // モーション
  //---------------------------------------
  public void ThrowTeammateCombo( MiniGameCutin.ResultType resultType )
  {
    var teamInfo = Obtero.Service.RaidTeamServiceGenerated.New().GetState();
    _rivalMotion.SetResult( resultType );
    // Teammates throw only when the team's combo ratio is above 1.0. They get the current enemy's
    // HitCombo as their callback.
    if( teamInfo.comboRatio > 1.0f )
    {
      _teammateController.ThrowCombo( _location, _currentMotion.HitCombo );
    }
  }

  public void HitCompleteEnemy()
  {
    _currentMotion.HitComplete();
  }

  public void HitPlayer()
  {
    _playerMotion.Hit();
  }

  public void HitTeammate()
  {
  }

  public void Stop()
  {
    // This stops coroutines started through this component, including the rival's CoLeapUp and
    // CoHide. It does not stop coroutines the rival starts on itself, such as CoMotion and CoWait,
    // or tweens already running.
    StopAllCoroutines();
  }

  public void ThrowAnotherBall()
  {
    _anotherBall.Play();
  }

  public void ChangeSpeedAnotherBall( float speed )
  {
    _anotherBall.ChangeSpeed( speed );
  }

  public void StopAnotherBall()
  {
    _anotherBall.Stop();
  }

  public List<PlayerAvatarAnimation> GetAvatarList()
  {
    return _teammateController.GetAvatarList();
  }

  private void LockonTarget( float time )
  {
    // Parenting the target under the current enemy makes it follow the enemy. It sits 300 units
    // above at double scale.
    _targetObject.transform.parent = _currentMotion.transform;
    _targetObject.transform.localScale = new Vector3( 2f, 2f, 1f );
    _targetObject.transform.localPosition = new Vector3( 0f, 300f, 0f );
    _targetObject.LockOn( time );
  }

  public void StopTarget()
  {
    _targetObject.Stop();
  }

  public void HideTarget()
  {
    _targetObject.Hide();
    // Parenting back to this object keeps the target from moving or being deactivated along with
    // the enemy.
    _targetObject.transform.parent = this.transform;
  }

  private void ReseetParticle()
  {
    // Both particle kinds at every spot are turned off.
    foreach( var effect in _snowEffects )
    {
      effect.showParticle.gameObject.SetActive( false );
      effect.slowParticle.gameObject.SetActive( false );
    }
  }

  public override void Reset()
  {
    base.Reset();

    _playerMotion.Reset();
    _teammateController.Reset();
    _rivalMotion.Reset();
    // The rival and the servants stay hidden until the next StartShow or leap activates them.
    _rivalMotion.gameObject.SetActive( false );
    ReseetParticle();

    foreach( var servant in _servantMotions )
    {
      servant.Reset();
      servant.gameObject.SetActive( false );
    }
  }

  [System.Serializable]
  public class Effect
  {
    /// <summary>
    /// One entry per spot, holding the particle used when the rival appears and the one used on the
    /// throw path.
    /// </summary>
    public MiniGameSnowBallFightResultDefinition.Location location;
    public ParticleSystem showParticle;
    public ParticleSystem slowParticle;
  }

  public enum EnemyType
  {
    Rival,
    Servant,
  }
}
