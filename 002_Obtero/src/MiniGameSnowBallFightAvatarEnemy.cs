/*
 * Runs one enemy figure in the snowball fight: it takes a pooled NPC avatar, moves its container
 * up and down with tweens, and tracks how far its leap, wait and hide phases have gone. CoLeapUp,
 * Wait and CoHide each set _motionState and start a linear tween on the matching progress field.
 * GetPointRate and GetCutinResult turn that state and progress into a point on a 0 to 2 scale and
 * compare it with thresholds from MiniGameSnowBallFightResultDefinition. Hit, HitCombo,
 * HitComplete and MissHide are empty hooks for subclasses.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio;

public class MiniGameSnowBallFightAvatarEnemy : Beltelio.Scene.BaseScript
{
  /// <summary>
  /// Picks the animation at leap time and makes servants always score Miss unless a target check is
  /// asked for.
  /// </summary>
  [HideInInspector]
  public EnemyType enemyType;

  [SerializeField]
  protected Transform _container;
  [SerializeField]
  private NpcAvatarAnimation _npcAvatarPrefab;

  /// <summary>
  /// Kept so CoHide can run its progress tween over the same duration as the last leap.
  /// </summary>
  private float _leapUpTime = 0f;
  protected readonly Vector3 _readyPosition = new Vector3(0f, 50f, 0f);
  /// <summary>
  /// The container rises 150 units during a leap.
  /// </summary>
  protected readonly Vector3 _leapUpPosition = new Vector3(0f, 150f, 0f);

  protected Holoville.HOTween.Tweener _tweener;
  private Holoville.HOTween.Tweener _progressTweener;
  /// <summary>
  /// This holds the first enum value, LeapUp, until Setup sets it to Hide.
  /// </summary>
  private MotionState _motionState;

  protected NpcAvatarAnimation _avatar;
  public NpcAvatarAnimation avatar { get { return _avatar; } }

  /// <summary>
  /// These are public because Progress tweens them by field name.
  /// </summary>
  [HideInInspector]
  public float leapUpProgress = 0f;
  [HideInInspector]
  public float waitProgress = 0f;
  [HideInInspector]
  public float hideProgress = 0f;
  protected MiniGameSnowBallFightResultDefinition.Motion _motionType;
  protected bool _isPlaying = false;
  public bool isPlaying { get { return _isPlaying; } }

  public virtual void Setup( int charaId, UIWidget depthTarget )
  {
    // The avatar is built only once, and later Setup calls just reset the state to Hide.
    if( _avatar == null )
    {
      if( !Singleton<PoolingManager>.Instance.IsPooling<NpcAvatarAnimation>() )
      {
        // On first need the prefab is registered with the pool, starting at one object.
        Singleton<PoolingManager>.Instance.AddPoolingObject<NpcAvatarAnimation>( _npcAvatarPrefab, 1, PoolingManager.ShortageBehaviour.Add );
      }
      _avatar = Singleton<PoolingManager>.Instance.GetPoolingObject<NpcAvatarAnimation>();
      _avatar.transform.parent = _container;
      _avatar.transform.localPosition = Vector3.zero;
      _avatar.transform.localScale = Vector3.one;

      _avatar.renderQueueAdjuster.targetWidget = depthTarget;

      var avatarData = new Obtero.Models.Data.NpcAvatarAnimationData( charaId, BaseAvatarAnimation.Figure.Normal, true, Obtero.Models.Data.NpcAvatarAnimationData.CostumeType.Normal );

      _avatar.SetUp( avatarData );
      _avatar.Play( PlayerAvatarAnimation.AnimationName.Stand.ToString(), BaseAvatarAnimation.Direction.BackRight );
      _avatar.renderQueueAdjuster.ignoreFormat = true;
    }

    _motionState = MotionState.Hide;
  }

  public System.Collections.IEnumerator CoLeapUp( float time, MiniGameSnowBallFightResultDefinition.Motion motion )
  {
    _isPlaying = true;
    _motionState = MotionState.LeapUp;
    _leapUpTime = time;
    leapUpProgress = 0f;
    _motionType = motion;

    switch( enemyType )
    {
      case EnemyType.Rival:
        avatar.Play( NpcAvatarAnimation.AnimationName.SetPosition, BaseAvatarAnimation.Direction.FrontLeft );
        break;
      case EnemyType.Servant:
        break;
    }

    // Progress only reaches 0.9, so a point scored during the leap stays between 0 and 0.9.
    Progress( 0.9f, _leapUpTime, "leapUpProgress" );

    yield return StartCoroutine( CoMotion( _leapUpTime, _leapUpPosition, Holoville.HOTween.EaseType.EaseOutBack ));
    // isPlaying stays true for the whole rise and is cleared when the position tween completes.
    _isPlaying = false;
  }

  public void Wait( float time, MiniGameSnowBallFightResultDefinition.Motion motion )
  {
    _motionState = MotionState.Wait;
    waitProgress = 0f;
    StartCoroutine( CoWait( time, motion ) );
  }

  protected virtual System.Collections.IEnumerator CoWait( float time, MiniGameSnowBallFightResultDefinition.Motion motion )
  {
    _isPlaying = true;
    // waitProgress runs from 0 to 1, so the scored point runs from 1 to 2 during the wait.
    Progress( 1f, time, "waitProgress" );
    
    yield return new WaitForSeconds( time );
    
    _isPlaying = false;
  }

  public System.Collections.IEnumerator CoHide()
  {
    _motionState = MotionState.Hide;
    // hideProgress starts at 1 and falls to 0 over the last leap time while the container drops in
    // 0.1 s. Scoring ignores hideProgress and treats Hide as 2.
    hideProgress = 1f;

    Progress( 0.0f, _leapUpTime, "hideProgress" );

    yield return StartCoroutine( CoMotion( 0.1f, UnityEngine.Vector3.zero, Holoville.HOTween.EaseType.EaseInCubic ) );
  }

  public virtual void Hit( MiniGameCutin.ResultType resultType )
  {
  }

  public virtual void HitCombo( bool isLast )
  {
  }

  public virtual void HitComplete()
  {
  }

  public virtual void MissHide()
  {
  }

  protected void Progress( float progress, float time, string progressType )
  {
    // Killing the previous tween means only one progress field moves at a time, and the field it
    // was moving keeps its partial value.
    if( _progressTweener != null ) _progressTweener.Kill();

    // HOTween sets the member named by progressType, so the string must exactly match one of the
    // public progress fields.
    _progressTweener = Holoville.HOTween.HOTween.To( this, time, new Holoville.HOTween.TweenParms()
    .Prop( progressType, progress )
    .Ease( Holoville.HOTween.EaseType.Linear )
    );
  }

  protected System.Collections.IEnumerator CoMotion( float time, Vector3 position, Holoville.HOTween.EaseType easetype )
  {
    if( _tweener != null ) _tweener.Kill();
    _tweener = Holoville.HOTween.HOTween.To( _container, time, new Holoville.HOTween.TweenParms()
    .Prop( "localPosition", position )
    .Ease( easetype )
    );

    // The loop polls once per frame until the position tween completes.
    while( _tweener.isComplete == false )
    {
      yield return new WaitForEndOfFrame();
    }
  }

  public float GetPointRate()
  {
    float point;
    // Example: halfway through a wait, waitProgress is 0.5, so the point is 1.5.
    switch( _motionState )
    {
      case MotionState.LeapUp:
        point = leapUpProgress;
        break;
      case MotionState.Wait:
        point = 1.0f + waitProgress;
        break;
      case MotionState.Hide:
        point = 2.0f;
        break;
      default:
        point = 2.0f;
        break;
    }

    float rate;
    // The bands are checked from the top down, which needs good < excellent < miss. A point at or
    // above the miss point gives 0.5, and each lower band scales to 0–1 within itself.
    if( point >= MiniGameSnowBallFightResultDefinition.GetMissPoint() )
    {
      rate = 0.5f;
    }
    else if( point >= MiniGameSnowBallFightResultDefinition.GetExcellentPoint() )
    {
      var max = MiniGameSnowBallFightResultDefinition.GetMissPoint() - MiniGameSnowBallFightResultDefinition.GetExcellentPoint(); ;
      var now = point - MiniGameSnowBallFightResultDefinition.GetExcellentPoint();
      rate = now / max;
    }
    else if( point >= MiniGameSnowBallFightResultDefinition.GetGoodPoint() )
    {
      var max = MiniGameSnowBallFightResultDefinition.GetExcellentPoint() - MiniGameSnowBallFightResultDefinition.GetGoodPoint();
      var now = point - MiniGameSnowBallFightResultDefinition.GetGoodPoint();
      rate = now / max;
    }
    else
    {
      // Below the good point the rate is the point's fraction of the good point.
      var max = MiniGameSnowBallFightResultDefinition.GetGoodPoint();
      var now = point;
      rate = now / max;
    }

    return rate;
  }
  public MiniGameCutin.ResultType GetCutinResult(bool isTargetCheck=false)
  {
    float point;
    switch( _motionState )
    {
      case MotionState.LeapUp:
        point = leapUpProgress;
        break;
      case MotionState.Wait:
        point = 1.0f + waitProgress;
        break;
      case MotionState.Hide:
        point = 2.0f;
        break;
      default:
        point = 2.0f;
        break;
    }

    // The servant check comes before the thresholds, so a servant misses at any progress.
    if( enemyType == EnemyType.Servant && !isTargetCheck )
    {
      return MiniGameCutin.ResultType.Miss;
    }

    if( point >= MiniGameSnowBallFightResultDefinition.GetMissPoint() )
    {
      return MiniGameCutin.ResultType.Miss;
    }
    else if( point >= MiniGameSnowBallFightResultDefinition.GetExcellentPoint() )
    {
      return MiniGameCutin.ResultType.Excellent;
    }
    else if( point >= MiniGameSnowBallFightResultDefinition.GetGoodPoint() )
    {
      return MiniGameCutin.ResultType.Good;
    }

    // A point below the good point also counts as a Miss.
    return MiniGameCutin.ResultType.Miss;
  }

	//---------------------------------------
  // 情報取得
  //---------------------------------------
  public Vector3 GetContainerPosition()
  {
    return _container.transform.position;
  }

  public Transform GetContainerTransform()
  {
    return _container;
  }

  public enum EnemyType
  {
    Rival,
    Servant,
  }

  public enum MotionState
  {
    LeapUp,
    Wait,
    Hide,
  }

  public virtual void Reset()
  {
    // The position tween is killed here but the progress tween is not. _avatar is used without a
    // check, so Setup must have run first.
    StopAllCoroutines();

    if( _tweener != null ) _tweener.Kill();

    // Zeroing the avatar undoes the left shift that ThrowRival adds.
    _avatar.transform.localPosition = Vector3.zero;
    _container.localPosition = Vector3.zero;
    _container.localRotation = Quaternion.Euler( Vector3.zero );
  }
}
