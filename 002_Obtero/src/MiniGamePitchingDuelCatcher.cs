/*
 * Places a catcher's mitt and plays its catch reactions in the pitching duel. MoveMit turns a
 * strike course into a mitt offset and a clip-name prefix, stores both, and plays the matching
 * "Position" clip. CatchBefore and CatchAfter reuse that stored pair for the catch clip, spark
 * placement and mitt coordinates. So MoveMit has to run first, or they work from the previous
 * pitch's course. SetPosition picks which mitt point (left or right) those coordinates are read
 * from, and Reset restores the parent transform captured in Awake.
 */
using Beltelio;
using Beltelio.Scene;
using Obtero;
using Holoville.HOTween;
using UnityEngine;
using UnityEngine.Serialization;

public class MiniGamePitchingDuelCatcher : BaseScript
{
	/// <summary>
	/// MoveMit maps each course to its own offset and clip prefix; any value outside these six
	/// falls back to Center.
	/// </summary>
	public enum StrikeCourse
	{
		HighInside = 0,
		LowInside,
		HighOutside,
		LowOutside,
		Center,
		Low
	}

	[SerializeField]
	private UISprite _baseSprite;
	[SerializeField]
	private UISprite _mitSprite;
	[SerializeField]
	private UISprite _ballSprite;
	[SerializeField]
	private Transform _mitTransform;
	[SerializeField]
	private SparkEffect _spark;
	[SerializeField][FormerlySerializedAs("_mitPoint")]
	private Transform _rightMitPoint;
	[SerializeField]
	private Transform _leftMitPoint;
	[SerializeField][FormerlySerializedAs("_mitPointContainerTransform")]
	private Transform _rightMitPointContainerTransform;
	[SerializeField]
	private Transform _leftMitPointContainerTransform;
	[SerializeField]
	private ParticleSystem _fireCatchEffect;
	[SerializeField]
	private ParticleSystem _fireSparkEffect;
	[SerializeField]
	private Animation _catcherPositionAnimation;
	[SerializeField]
	private MiniGamePitchingSmokeEffect _smokeEffect;
	[SerializeField]
	private ParticleSystem _excellentSparkEffect;
	[SerializeField]
	private Transform _leftTransform;
	[SerializeField]
	private Transform _rightTransform;
	/// <summary>
	/// The active mitt point and its container, read by GetCatchBeforeMitPosition; Awake sets them
	/// to the right-hand pair and SetPosition swaps them.
	/// </summary>
	private Transform _mitPointContainerTransform;
	private Transform _mitPoint;
	#region Tween parametor
	private Tweener _tweener;
	#endregion
	/// <summary>
	/// Mitt offsets in this catcher's local space, one per course; CatchAfter moves the spark
	/// effects to the x and y of the chosen one.
	/// </summary>
	private readonly Vector3 _highInsidePosition = new Vector3( 35f, 0f, 0f );
	private readonly Vector3 _highOutsidePosition = new Vector3( -16f, -4f, 0f );
	private readonly Vector3 _lowInsidePosition = new Vector3( 35f, -53f, 0f );
	private readonly Vector3 _lowOutsidePosition = new Vector3( -16f, -53f, 0f );
	private readonly Vector3 _centerPosition = new Vector3( 8f, -28f, 0f );
	private readonly Vector3 _lowPosition = new Vector3( 8f, -53f, 0f );
	private readonly string _highInsideAnimationName = "CatcherDuelHighInside";
	private readonly string _highOutsideAnimationName = "CatcherDuelHigOutside";
	private readonly string _lowInsideAnimationName = "CatcherDuelLowInside";
	private readonly string _lowOutsideAnimationName = "CatcherDuelLowOutside";
	private readonly string _centerAnimationName = "CatcherDuelCenter";
	private readonly string _lowAnimationName = "CatcherDuelLow";
	private readonly string _positionAnimation = "Position";
	private readonly string _catchAnimation = "CatchAnimation";
	/// <summary>
	/// Prefix set by MoveMit; a suffix is appended to it, e.g. Center gives "CatcherDuelCenter" +
	/// "Position" = "CatcherDuelCenterPosition".
	/// </summary>
	private string _catcherPositionAnimationName;
	private Vector3 _catchMitPosition;
	/// <summary>
	/// Captured once in Awake from the parent; CatchAfter tweens toward an offset from these values
	/// and Reset snaps back to them, so repeated catches never drift.
	/// </summary>
	private Vector3 _defaultAvatarPosition;
	private Vector3 _defaultAvatarScale;
	
	
	public override void Awake()
	{
		base.Awake();
		// as the prefab held it: the mitt carried the Animation its catch plays on
		_mitTransform.gameObject.AddComponent<Animation>();
		
		_mitPoint = _rightMitPoint;
		_mitPointContainerTransform = _rightMitPointContainerTransform;
		_defaultAvatarPosition = transform.parent.localPosition;
		_defaultAvatarScale = transform.parent.localScale;
	}

	public void MoveMit( Obtero.Const.ThrowType throwType, StrikeCourse course )
	{
		switch( course )
		{
		case StrikeCourse.Center:
			_catchMitPosition = _centerPosition;
			_catcherPositionAnimationName = _centerAnimationName;
			break;
		case StrikeCourse.HighInside:
			_catchMitPosition = _highInsidePosition;
			_catcherPositionAnimationName = _highInsideAnimationName;
			break;
		case StrikeCourse.HighOutside:
			_catchMitPosition = _highOutsidePosition;
			_catcherPositionAnimationName = _highOutsideAnimationName;
			break;
		case StrikeCourse.Low:
			_catchMitPosition = _lowPosition;
			_catcherPositionAnimationName = _lowAnimationName;
			break;
		case StrikeCourse.LowInside:
			_catchMitPosition = _lowInsidePosition;
			_catcherPositionAnimationName = _lowInsideAnimationName;
			break;
		case StrikeCourse.LowOutside:
			_catchMitPosition = _lowOutsidePosition;
			_catcherPositionAnimationName = _lowOutsideAnimationName;
			break;
		default:
			_catchMitPosition = _centerPosition;
			_catcherPositionAnimationName = _centerAnimationName;
			break;
		}
		
		// For example, HighInside plays "CatcherDuelHighInsidePosition"; CatchBefore later plays
		// the same prefix with "CatchAnimation".
		_catcherPositionAnimation.Play( _catcherPositionAnimationName + _positionAnimation );
	}

	public void CatchBefore( MiniGameAnimationController.ActionResultType resultType )
	{
		// HitCenter and MissHit both mean the batter made contact, so the catch clip is skipped.
		if ( resultType != MiniGameAnimationController.ActionResultType.HitCenter &&
			 resultType != MiniGameAnimationController.ActionResultType.MissHit )
		{
			_catcherPositionAnimation.Play( _catcherPositionAnimationName + _catchAnimation );
		}
	}

	public void CatchAfter( MiniGameCutin.ResultType resultType, MiniGameAnimationController.ActionResultType actionType, bool isChanceTime )
	{
		// Contact only plays the hit sound; every other result is treated as a catch, with ball,
		// mitt clip and effects.
		if ( actionType == MiniGameAnimationController.ActionResultType.HitCenter || actionType == MiniGameAnimationController.ActionResultType.MissHit )
		{
			SoundManager.Instance.PlaySE( SeId.GameBatterHit );
		}
		else
		{
			SoundManager.Instance.PlaySE( SeId.GameDefenseCatchBig );
			// The ball in the mitt stays visible until Reset hides it.
			_ballSprite.gameObject.SetActive( true );
			_mitTransform.GetComponent<Animation>().Play( "PitchingCatcherMit" );
			if ( actionType == MiniGameAnimationController.ActionResultType.StrikeExcellent )
			{
				_smokeEffect.gameObject.SetActive( true );
				_smokeEffect.Play();
				// Only x and y follow the mitt offset; each effect keeps its own z so its draw
				// depth is unchanged.
				_excellentSparkEffect.transform.localPosition = new Vector3( _catchMitPosition.x, _catchMitPosition.y, _excellentSparkEffect.transform.localPosition.z );
				_excellentSparkEffect.Play();
			}
			else
			{
				_spark.transform.localPosition = new Vector3( _catchMitPosition.x, _catchMitPosition.y, _spark.transform.localPosition.z );
				_spark.Play();
			}
			// The fire effects need both chance time and a cut-in result other than Miss.
			if ( isChanceTime && resultType != MiniGameCutin.ResultType.Miss )
			{
				_fireCatchEffect.Play();
				_fireSparkEffect.Play();
			}
			// Over 0.4 s the parent moves to default + (-5, 3, 0) and shrinks to 95 %, e.g. scale
			// (1,1,1) becomes (0.95,0.95,0.95); the target comes from the stored defaults, not the
			// current values.
			HOTween.To( transform.parent, 0.4f, new TweenParms().Prop( "localPosition", _defaultAvatarPosition + new Vector3( -5f, 3f, 0f ) )
				.Prop( "localScale", _defaultAvatarScale * 0.95f )
				.Ease( EaseType.EaseOutCubic ) );
		}
	}

	public Vector3 GetCatchBeforeMitPosition( bool isAfter )
	{
		// Writes the last course offset into the active mitt point before reading it. With
		// isAfter, the result is that point's world position through its left or right container;
		// otherwise it is the offset taken through this catcher's own transform.
		_mitPoint.transform.localPosition = _catchMitPosition;
		if ( isAfter )
		{
			return _mitPointContainerTransform.transform.TransformPoint( _mitPoint.transform.localPosition );
		}
		return transform.TransformPoint( _catchMitPosition );
	}

	public void  Reset()
	{
		transform.parent.localPosition = _defaultAvatarPosition;
		transform.parent.localScale = _defaultAvatarScale;
		
		// Returns the catcher to the Center stance, whatever course was last used.
		_catcherPositionAnimation.Play( _centerAnimationName + _positionAnimation );

		_ballSprite.gameObject.SetActive( false );
	}

	public void SetPosition( bool isLeft )
	{
		// Swaps the mitt point pair along with the catcher's placement, so later mitt coordinates
		// come from the matching side.
		if ( isLeft )
		{
			_mitPoint = _leftMitPoint;
			_mitPointContainerTransform = _leftMitPointContainerTransform;
			transform.localPosition = _leftTransform.localPosition;
			transform.localScale = _leftTransform.localScale;
		}
		else
		{
			_mitPoint = _rightMitPoint;
			_mitPointContainerTransform = _rightMitPointContainerTransform;
			transform.localPosition = _rightTransform.localPosition;
			transform.localScale = _rightTransform.localScale;
		}
	}
}
