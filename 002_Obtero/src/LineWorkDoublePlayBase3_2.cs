/*
 * Builds a new defender line setting with one animation pattern of nine movers, its catch number
 * set to 2. Mover 2 is given its own run animation name and a CrouchCatcher pose, and no mover
 * here uses GoroCatchPose. Movers are created with offset and scale and appended in order 1 to 9,
 * and position numbers, animation names, directions and move durations follow in grouped passes.
 * Those passes alter the pattern's entries only if each attackerN is the same object as its list
 * entry, as with a class type.
 */
using UnityEngine;
using static PlayerAvatarAnimation;

public class LineWorkDoublePlayBase3_2
{
	public static GameDefenderMoveController._lineSetting GetLineSetting()
	{
		var lineSetting = new GameDefenderMoveController._lineSetting();
		var animationPattern = new GameDefenderMoveController._animationPattern();
		// Equals attacker2's positionNumber; attacker2 is the mover set up with RunCatcher and
		// CrouchCatcher below.
		animationPattern.catchAnimationNumber = 2;
		// The same 0.5 as the move durations of movers 1 and 2, the longest in this pattern.
		animationPattern.catchSoundShowTime = 0.5f;
		var attacker1 = new GameDefenderMoveController._moverSetting();
		// attacker1 and attacker2 both start away from the origin, with attacker2's y of 139.4 the
		// highest offset here; movers 7, 8 and 9 stay at zero.
		attacker1.relativePosition = new Vector3(-8.05f, -72.9f, 0f);
		attacker1.scale = new Vector3(0.45999146f, 0.45999146f, 0f);
		animationPattern.movers.Add(attacker1);
		var attacker2 = new GameDefenderMoveController._moverSetting();
		attacker2.relativePosition = new Vector3(78.1f, 139.4f, 0f);
		attacker2.scale = new Vector3(0.4850769f, 0.4850769f, 0f);
		animationPattern.movers.Add(attacker2);
		var attacker3 = new GameDefenderMoveController._moverSetting();
		attacker3.relativePosition = new Vector3(54.7f, -73, 0);
		attacker3.scale = new Vector3(0.5f, 0.5f, 0f);
		animationPattern.movers.Add(attacker3);
		var attacker4 = new GameDefenderMoveController._moverSetting();
		attacker4.relativePosition = new Vector3(-51.85f, 34.3f, 0f);
		attacker4.scale = new Vector3(0.2999878f, 0.2999878f, 0f);
		animationPattern.movers.Add(attacker4);
		var attacker5 = new GameDefenderMoveController._moverSetting();
		attacker5.relativePosition = new Vector3(-54.8f, -31.2f, 0f);
		attacker5.scale = new Vector3(0.41075134f, 0.41075134f, 0f);
		animationPattern.movers.Add(attacker5);
		var attacker6 = new GameDefenderMoveController._moverSetting();
		attacker6.relativePosition = new Vector3(-12.15f, -49.1f, 0f);
		attacker6.scale = new Vector3(0.39015198f, 0.39015198f, 0f);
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
		attacker9.relativePosition = new Vector3(0f, 0f, 0);
		attacker9.scale = new Vector3(0.2999878f, 0.2999878f, 0f);
		animationPattern.movers.Add(attacker9);
		// Position numbers match Add order, so the mover at index i carries i + 1.
		attacker1.positionNumber = 1;
		attacker2.positionNumber = 2;
		attacker3.positionNumber = 3;
		attacker4.positionNumber = 4;
		attacker5.positionNumber = 5;
		attacker6.positionNumber = 6;
		attacker7.positionNumber = 7;
		attacker8.positionNumber = 8;
		attacker9.positionNumber = 9;
		// Only attacker2 gets a runAnimationName in this pattern; the field is not set here on the
		// other movers.
		attacker2.runAnimationName = AnimationName.RunCatcher.ToString();
		attacker1.animationName = AnimationName.Crouth.ToString ();
		// attacker2 uses CrouchCatcher and the other eight use Crouth, so no mover in this pattern
		// is given GoroCatchPose.
		attacker2.animationName = AnimationName.CrouchCatcher.ToString ();
		attacker3.animationName = AnimationName.Crouth.ToString ();
		attacker4.animationName = AnimationName.Crouth.ToString ();
		attacker5.animationName = AnimationName.Crouth.ToString ();
		attacker6.animationName = AnimationName.Crouth.ToString ();
		attacker7.animationName = AnimationName.Crouth.ToString ();
		attacker8.animationName = AnimationName.Crouth.ToString ();
		attacker9.animationName = AnimationName.Crouth.ToString ();
		attacker1.direction = BaseAvatarAnimation.Direction.FrontLeft;
		// attacker2 is the sole BackRight mover.
		attacker2.direction = BaseAvatarAnimation.Direction.BackRight;
		attacker3.direction = BaseAvatarAnimation.Direction.FrontLeft;
		attacker4.direction = BaseAvatarAnimation.Direction.FrontLeft;
		attacker5.direction = BaseAvatarAnimation.Direction.FrontRight;
		attacker6.direction = BaseAvatarAnimation.Direction.FrontRight;
		attacker7.direction = BaseAvatarAnimation.Direction.FrontRight;
		attacker8.direction = BaseAvatarAnimation.Direction.FrontLeft;
		attacker9.direction = BaseAvatarAnimation.Direction.FrontLeft;
		// Movers 1 and 2 get 0.5, the longest durations here; the rest take 0.1 to 0.3.
		attacker1.moveDuration = 0.5f;
		attacker2.moveDuration = 0.5f;
		attacker3.moveDuration = 0.3f;
		attacker4.moveDuration = 0.2f;
		attacker5.moveDuration = 0.3f;
		attacker6.moveDuration = 0.2f;
		attacker7.moveDuration = 0.1f;
		attacker8.moveDuration = 0.1f;
		attacker9.moveDuration = 0.1f;
		// Attaches the finished pattern as the only one this method adds.
		lineSetting.animationPattern.Add (animationPattern);
		return lineSetting;
	}
}
