/*
 * Groups the parts of the point-scored display. SetUp runs the base setup and fills each
 * AnimationPrefab slot. It then casts the animation each slot holds to its concrete type and links
 * the scorer animation to the background's characters object and to this object's MotionObject.
 */
using UnityEngine;

public class PointGetAnimation : BaseGameAnimation
{
	[SerializeField]
	private MotionObject _motionObject;

	[SerializeField]
	private AnimationPrefab _scorerAnimation;

	[SerializeField]
	private AnimationPrefab _defenderAnimation;

	[SerializeField]
	private AnimationPrefab _backgroundAnimation;

    public ScorerNumberAnimation scorerNumberAnimation
    {
        get;
        set;
    }

    public DefenderNumberAnimation defenderNumberAnimation
    {
        get;
        set;
    }

    public PointBackgroundAnimation pointBackgroundAnimation
    {
        get;
        set;
    }

    public override void SetUp(params object[] args)
    {
        base.SetUp(args);
        // as the prefab filled: each slot held its own animation
        GameAnimeController.Fill(_scorerAnimation, "ScorerNumberAnimation"); GameAnimeController.Fill(_defenderAnimation, "DefenderNumberAnimation"); GameAnimeController.Fill(_backgroundAnimation, "PointBackgroundAnimation");
        // A type mismatch makes these casts return null, and the wiring lines below then throw, so
        // each slot must hold the matching component.
        scorerNumberAnimation = _scorerAnimation.animation as ScorerNumberAnimation;
        defenderNumberAnimation = _defenderAnimation.animation as DefenderNumberAnimation;
        pointBackgroundAnimation = _backgroundAnimation.animation as PointBackgroundAnimation;
        // ScorerNumberAnimation shows these characters and shakes this MotionObject from its own
        // helper methods, so both must be set before it plays.
        scorerNumberAnimation.characters = pointBackgroundAnimation.characters;
        scorerNumberAnimation.pointgetall = _motionObject;
    }
}
