/*
 * Constructs a new defender line setting with one animation pattern for catch number 5, made of
 * nine mover settings. The method first creates each mover with offset and scale and appends it.
 * Later passes then set position numbers 1 to 9, animation names, directions and move durations.
 * Those passes change what the pattern holds only when the attackerN locals and the list entries
 * are the same objects, which is the case for a class, and the finished pattern is appended to the
 * line setting just before return.
 */
using UnityEngine;
using static PlayerAvatarAnimation;

public class LineWorkDoublePlayBase2_5
{
	public static GameDefenderMoveController._lineSetting GetLineSetting()
	{
		var lineSetting = new GameDefenderMoveController._lineSetting();
		var animationPattern = new GameDefenderMoveController._animationPattern();
		// Equals attacker5's positionNumber, and attacker5 is the mover given GoroCatchPose here.
		animationPattern.catchAnimationNumber = 5;
		// Set to 0.5, above the largest moveDuration of 0.3 in this pattern.
		animationPattern.catchSoundShowTime = 0.5f;
		var attacker1 = new GameDefenderMoveController._moverSetting();
		attacker1.relativePosition = new Vector3(0, 0, 0);
		attacker1.scale = new Vector3(0.44999695f, 0.44999695f, 0f);
		animationPattern.movers.Add(attacker1);
		var attacker2 = new GameDefenderMoveController._moverSetting();
		attacker2.relativePosition = new Vector3(0, 0, 0);
		attacker2.scale = new Vector3(0.5f, 0.5f, 0f);
		animationPattern.movers.Add(attacker2);
		var attacker3 = new GameDefenderMoveController._moverSetting();
		attacker3.relativePosition = new Vector3(54.7f, -73, 0);
		attacker3.scale = new Vector3(0.5f, 0.5f, 0f);
		animationPattern.movers.Add(attacker3);
		var attacker4 = new GameDefenderMoveController._moverSetting();
		// attacker4 is the only mover placed at a positive y (48); movers 1, 2, 8 and 9 keep a
		// zero offset.
		attacker4.relativePosition = new Vector3(-68f, 48f, 0f);
		attacker4.scale = new Vector3(0.31f, 0.31f, 0f);
		animationPattern.movers.Add(attacker4);
		var attacker5 = new GameDefenderMoveController._moverSetting();
		attacker5.relativePosition = new Vector3(-21.25f, -52.6f, 0f);
		attacker5.scale = new Vector3(0.3999939f, 0.3999939f, 0f);
		animationPattern.movers.Add(attacker5);
		var attacker6 = new GameDefenderMoveController._moverSetting();
		attacker6.relativePosition = new Vector3(-93.35f, -7.05f, 0f);
		attacker6.scale = new Vector3(0.34999084f, 0.34999084f, 0f);
		animationPattern.movers.Add(attacker6);
		var attacker7 = new GameDefenderMoveController._moverSetting();
		attacker7.relativePosition = new Vector3(-24.3f, -26.95f, 0f);
		attacker7.scale = new Vector3(0.2999878f, 0.2999878f, 0f);
		animationPattern.movers.Add(attacker7);
		var attacker8 = new GameDefenderMoveController._moverSetting();
		attacker8.relativePosition = new Vector3(0f, 0f, 0f);
		attacker8.scale = new Vector3(0.25f, 0.25f, 0f);
		animationPattern.movers.Add(attacker8);
		var attacker9 = new GameDefenderMoveController._moverSetting();
		attacker9.relativePosition = new Vector3(0, 0, 0);
		// Written as 0.0f, the z of this scale is still zero like every other scale here.
		attacker9.scale = new Vector3(0.2999878f, 0.2999878f, 0.0f);
		animationPattern.movers.Add(attacker9);
		// positionNumber follows insertion order, so the mover at index i carries i + 1.
		attacker1.positionNumber = 1;
		attacker2.positionNumber = 2;
		attacker3.positionNumber = 3;
		attacker4.positionNumber = 4;
		attacker5.positionNumber = 5;
		attacker6.positionNumber = 6;
		attacker7.positionNumber = 7;
		attacker8.positionNumber = 8;
		attacker9.positionNumber = 9;
		attacker1.animationName = AnimationName.Crouth.ToString ();
		attacker2.animationName = AnimationName.DefenceStand.ToString ();
		attacker3.animationName = AnimationName.Crouth.ToString ();
		attacker4.animationName = AnimationName.Crouth.ToString ();
		// attacker5 is posed with GoroCatchPose and attacker2 with DefenceStand; the other seven
		// use Crouth.
		attacker5.animationName = AnimationName.GoroCatchPose.ToString ();
		attacker6.animationName = AnimationName.Crouth.ToString ();
		attacker7.animationName = AnimationName.Crouth.ToString ();
		attacker8.animationName = AnimationName.Crouth.ToString ();
		attacker9.animationName = AnimationName.Crouth.ToString ();
		attacker1.direction = BaseAvatarAnimation.Direction.FrontLeft;
		attacker2.direction = BaseAvatarAnimation.Direction.BackRight;
		attacker3.direction = BaseAvatarAnimation.Direction.FrontLeft;
		attacker4.direction = BaseAvatarAnimation.Direction.FrontLeft;
		attacker5.direction = BaseAvatarAnimation.Direction.FrontRight;
		// attacker6 faces FrontLeft in this pattern; attacker2 remains the only BackRight mover.
		attacker6.direction = BaseAvatarAnimation.Direction.FrontLeft;
		attacker7.direction = BaseAvatarAnimation.Direction.FrontRight;
		attacker8.direction = BaseAvatarAnimation.Direction.FrontLeft;
		attacker9.direction = BaseAvatarAnimation.Direction.FrontLeft;
		// Durations are 0.1, 0.2 or 0.3: movers 3 to 7 take 0.3, mover 8 takes 0.2, and movers 1,
		// 2 and 9 take 0.1.
		attacker1.moveDuration = 0.1f;
		attacker2.moveDuration = 0.1f;
		attacker3.moveDuration = 0.3f;
		attacker4.moveDuration = 0.3f;
		attacker5.moveDuration = 0.3f;
		attacker6.moveDuration = 0.3f;
		attacker7.moveDuration = 0.3f;
		attacker8.moveDuration = 0.2f;
		attacker9.moveDuration = 0.1f;
		// Adds this single pattern to the line setting once all mover fields are in place.
		lineSetting.animationPattern.Add (animationPattern);
		return lineSetting;
	}
}
