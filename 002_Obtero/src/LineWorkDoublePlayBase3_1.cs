/*
 * Produces a new defender line setting with one animation pattern of nine mover settings and the
 * catch on mover 1. Each mover is made with its offset and scale and appended in order 1 to 9.
 * Position numbers, animation names, directions and move durations are assigned afterwards, one
 * property group at a time. Those assignments alter the pattern's entries only if the attackerN
 * locals share identity with them, which a class type gives, and the pattern is attached to the
 * line setting last.
 */
using UnityEngine;
using static PlayerAvatarAnimation;

public class LineWorkDoublePlayBase3_1
{
	public static GameDefenderMoveController._lineSetting GetLineSetting()
	{
		var lineSetting = new GameDefenderMoveController._lineSetting();
		var animationPattern = new GameDefenderMoveController._animationPattern();
		// Equals attacker1's positionNumber, and attacker1 is the one mover given GoroCatchPose.
		animationPattern.catchAnimationNumber = 1;
		// Set to 0.5, against a longest moveDuration of 0.35, which belongs to attacker1.
		animationPattern.catchSoundShowTime = 0.5f;
		var attacker1 = new GameDefenderMoveController._moverSetting();
		// attacker1 is moved off the origin here to (-5, -12); movers 2, 7, 8 and 9 keep a zero
		// offset.
		attacker1.relativePosition = new Vector3(-5, -12, 0);
		attacker1.scale = new Vector3(0.44999695f, 0.44999695f, 0f);
		animationPattern.movers.Add(attacker1);
		var attacker2 = new GameDefenderMoveController._moverSetting();
		attacker2.relativePosition = new Vector3(0, 0, 0);
		attacker2.scale = new Vector3(0.5f, 0.5f, 0f);
		animationPattern.movers.Add(attacker2);
		var attacker3 = new GameDefenderMoveController._moverSetting();
		attacker3.relativePosition = new Vector3(54.7f, -73f, 0f);
		attacker3.scale = new Vector3(0.5f, 0.5f, 0f);
		animationPattern.movers.Add(attacker3);
		var attacker4 = new GameDefenderMoveController._moverSetting();
		attacker4.relativePosition = new Vector3(-18.15f, 11.65f, 0f);
		attacker4.scale = new Vector3(0.34999084f, 0.34999084f, 0f);
		animationPattern.movers.Add(attacker4);
		var attacker5 = new GameDefenderMoveController._moverSetting();
		attacker5.relativePosition = new Vector3(-54.8f, -31.2f, 0f);
		attacker5.scale = new Vector3(0.41075134f, 0.41075134f, 0f);
		animationPattern.movers.Add(attacker5);
		var attacker6 = new GameDefenderMoveController._moverSetting();
		// Every offset in this pattern keeps z at 0, and every scale keeps equal x and y.
		attacker6.relativePosition = new Vector3(39f, 13f, 0f);
		attacker6.scale = new Vector3(0.2999878f, 0.2999878f, 0f);
		animationPattern.movers.Add(attacker6);
		var attacker7 = new GameDefenderMoveController._moverSetting();
		attacker7.relativePosition = new Vector3(0f, 0f, 0f);
		attacker7.scale = new Vector3(0.27999878f, 0.27999878f, 0f);
		animationPattern.movers.Add(attacker7);
		var attacker8 = new GameDefenderMoveController._moverSetting();
		attacker8.relativePosition = new Vector3(0f, 0f, 0f);
		attacker8.scale = new Vector3(0.25f, 0.25f, 0f);
		animationPattern.movers.Add(attacker8);
		var attacker9 = new GameDefenderMoveController._moverSetting();
		attacker9.relativePosition = new Vector3(0, 0, 0);
		attacker9.scale = new Vector3(0.2999878f, 0.2999878f, 0);
		animationPattern.movers.Add(attacker9);
		// Position numbers follow Add order, the mover at index i holding number i + 1.
		attacker1.positionNumber = 1;
		attacker2.positionNumber = 2;
		attacker3.positionNumber = 3;
		attacker4.positionNumber = 4;
		attacker5.positionNumber = 5;
		attacker6.positionNumber = 6;
		attacker7.positionNumber = 7;
		attacker8.positionNumber = 8;
		attacker9.positionNumber = 9;
		// attacker1 takes GoroCatchPose and attacker2 DefenceStand; movers 3 to 9 use Crouth.
		attacker1.animationName = AnimationName.GoroCatchPose.ToString ();
		attacker2.animationName = AnimationName.DefenceStand.ToString ();
		attacker3.animationName = AnimationName.Crouth.ToString ();
		attacker4.animationName = AnimationName.Crouth.ToString ();
		attacker5.animationName = AnimationName.Crouth.ToString ();
		attacker6.animationName = AnimationName.Crouth.ToString ();
		attacker7.animationName = AnimationName.Crouth.ToString ();
		attacker8.animationName = AnimationName.Crouth.ToString ();
		attacker9.animationName = AnimationName.Crouth.ToString ();
		attacker1.direction = BaseAvatarAnimation.Direction.FrontLeft;
		// Only attacker2 faces BackRight.
		attacker2.direction = BaseAvatarAnimation.Direction.BackRight;
		attacker3.direction = BaseAvatarAnimation.Direction.FrontLeft;
		attacker4.direction = BaseAvatarAnimation.Direction.FrontLeft;
		attacker5.direction = BaseAvatarAnimation.Direction.FrontRight;
		attacker6.direction = BaseAvatarAnimation.Direction.FrontRight;
		attacker7.direction = BaseAvatarAnimation.Direction.FrontRight;
		attacker8.direction = BaseAvatarAnimation.Direction.FrontLeft;
		attacker9.direction = BaseAvatarAnimation.Direction.FrontLeft;
		// Durations run from 0.1 to 0.35; the GoroCatchPose mover, attacker1, has the longest.
		attacker1.moveDuration = 0.35f;
		attacker2.moveDuration = 0.1f;
		attacker3.moveDuration = 0.3f;
		attacker4.moveDuration = 0.2f;
		attacker5.moveDuration = 0.3f;
		attacker6.moveDuration = 0.2f;
		attacker7.moveDuration = 0.1f;
		attacker8.moveDuration = 0.1f;
		attacker9.moveDuration = 0.1f;
		// Adds the single pattern once every mover field is set.
		lineSetting.animationPattern.Add (animationPattern);
		return lineSetting;
	}
}
