/*
 * Builds a new defender line setting holding one animation pattern of nine mover settings, with
 * the catch assigned to mover 3. Movers are created with offset and scale and added to the pattern
 * in order 1 to 9. Their position numbers, animation names, directions and move durations are then
 * filled in by separate passes. Those later passes reach the pattern's entries only because each
 * attackerN variable refers to the object the list received, which holds when the mover setting
 * type is a class.
 */
using UnityEngine;
using static PlayerAvatarAnimation;

public class LineWorkDoublePlayBase2_3
{
	public static GameDefenderMoveController._lineSetting GetLineSetting()
	{
		var lineSetting = new GameDefenderMoveController._lineSetting();
		var animationPattern = new GameDefenderMoveController._animationPattern();
		// In this pattern the catch number equals attacker3's positionNumber, and attacker3 is the
		// only mover given GoroCatchPose.
		animationPattern.catchAnimationNumber = 3;
		// At 0.5 this exceeds every moveDuration set below; the largest, 0.35, belongs to
		// attacker3.
		animationPattern.catchSoundShowTime = 0.5f;
		var attacker1 = new GameDefenderMoveController._moverSetting();
		// Movers 1, 2, 7 and 8 keep a zero offset, and every scale here has equal x and y with a z
		// of 0.
		attacker1.relativePosition = new Vector3(0f, 0f, 0f);
		attacker1.scale = new Vector3(0.44999695f, 0.44999695f, 0f);
		animationPattern.movers.Add(attacker1);
		var attacker2 = new GameDefenderMoveController._moverSetting();
		attacker2.relativePosition = new Vector3(0f, 0f, 0f);
		attacker2.scale = new Vector3(0.5f, 0.5f, 0f);
		animationPattern.movers.Add(attacker2);
		var attacker3 = new GameDefenderMoveController._moverSetting();
		attacker3.relativePosition = new Vector3(-10.1f, -5.5f, 0f);
		attacker3.scale = new Vector3(0.5f, 0.5f, 0f);
		animationPattern.movers.Add(attacker3);
		var attacker4 = new GameDefenderMoveController._moverSetting();
		attacker4.relativePosition = new Vector3(-18.15f, 11.65f, 0f);
		attacker4.scale = new Vector3(0.34999084f, 0.34999084f, 0f);
		animationPattern.movers.Add(attacker4);
		var attacker5 = new GameDefenderMoveController._moverSetting();
		attacker5.relativePosition = new Vector3(-53.85f, -13.7f, 0f);
		attacker5.scale = new Vector3(0.3999939f, 0.3999939f, 0f);
		animationPattern.movers.Add(attacker5);
		var attacker6 = new GameDefenderMoveController._moverSetting();
		// attacker6 is the only mover in this pattern whose offset has a non-zero z, 15.
		attacker6.relativePosition = new Vector3(90f, 13f, 15f);
		attacker6.scale = new Vector3(0.31f, 0.31f, 0f);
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
		attacker9.relativePosition = new Vector3(29.75f, -61.55f, 0f);
		attacker9.scale = new Vector3(0.34999084f, 0.34999084f, 0f);
		animationPattern.movers.Add(attacker9);
		// Numbers follow the order of Add, so a mover's list index plus one equals its
		// positionNumber.
		attacker1.positionNumber = 1;
		attacker2.positionNumber = 2;
		attacker3.positionNumber = 3;
		attacker4.positionNumber = 4;
		attacker5.positionNumber = 5;
		attacker6.positionNumber = 6;
		attacker7.positionNumber = 7;
		attacker8.positionNumber = 8;
		attacker9.positionNumber = 9;
		// Enum ToString yields the member name, so animationName holds a string such as Crouth;
		// only attacker2 and attacker3 use anything else.
		attacker1.animationName = AnimationName.Crouth.ToString ();
		attacker2.animationName = AnimationName.DefenceStand.ToString ();
		attacker3.animationName = AnimationName.GoroCatchPose.ToString ();
		attacker4.animationName = AnimationName.Crouth.ToString ();
		attacker5.animationName = AnimationName.Crouth.ToString ();
		attacker6.animationName = AnimationName.Crouth.ToString ();
		attacker7.animationName = AnimationName.Crouth.ToString ();
		attacker8.animationName = AnimationName.Crouth.ToString ();
		attacker9.animationName = AnimationName.Crouth.ToString ();
		attacker1.direction = BaseAvatarAnimation.Direction.FrontLeft;
		// attacker2 alone faces BackRight; the rest face FrontLeft or FrontRight.
		attacker2.direction = BaseAvatarAnimation.Direction.BackRight;
		attacker3.direction = BaseAvatarAnimation.Direction.FrontLeft;
		attacker4.direction = BaseAvatarAnimation.Direction.FrontLeft;
		attacker5.direction = BaseAvatarAnimation.Direction.FrontRight;
		attacker6.direction = BaseAvatarAnimation.Direction.FrontRight;
		attacker7.direction = BaseAvatarAnimation.Direction.FrontRight;
		attacker8.direction = BaseAvatarAnimation.Direction.FrontLeft;
		attacker9.direction = BaseAvatarAnimation.Direction.FrontLeft;
		attacker1.moveDuration = 0.1f;
		attacker2.moveDuration = 0.1f;
		attacker3.moveDuration = 0.35f;
		attacker4.moveDuration = 0.3f;
		attacker5.moveDuration = 0.2f;
		attacker6.moveDuration = 0.2f;
		attacker7.moveDuration = 0.1f;
		attacker8.moveDuration = 0.1f;
		attacker9.moveDuration = 0.3f;
		// The pattern is attached only at the end, after every mover field is set, and it is the
		// one pattern this method adds.
		lineSetting.animationPattern.Add (animationPattern);
		return lineSetting;
	}
}
